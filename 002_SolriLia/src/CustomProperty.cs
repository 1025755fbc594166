/*
 * Wraps a single named value so it can be exposed through the PropertyDescriptor API.
 * CustomProperty holds the name, the value and the read-only and visible flags.
 * CustomPropertyDescriptor reads and writes that one object and ignores the component it is given.
 * Every descriptor built on the same CustomProperty therefore shares its value.
 */
#region Includes

using System;
using System.ComponentModel;

#endregion //End of Includes



namespace SolriLia
{
    #region CustomProperty Class

    /// <summary>
    /// Represents a custom property.
    /// </summary>
    public class CustomProperty
    {
        #region Class Variables

        private bool bReadOnly;			// readonly indication
        private object objValue;			// property value
        private string sName				// property name
            = string.Empty;
        private bool bVisible = true;	// visibility indication

        #endregion //End of Class Variables



       #region Class Constructor

        /// <summary>
        /// Constructs a custom proeprty.
        /// </summary>
        public CustomProperty(string sName, object value,
                bool bReadOnly, bool bVisible)
        {
            this.sName = sName;
            this.objValue = value;
            this.bReadOnly = bReadOnly;
            this.bVisible = bVisible;
        }

        #endregion //End of Class Constructor



        #region Class Properties
        /// <summary>
        /// The name and the read-only and visible flags are fixed at construction; only Value can
        /// change.
        /// </summary>
        public bool ReadOnly { get { return bReadOnly; } }
        public string Name { get { return sName; } }
        public bool Visible { get { return bVisible; } }
        public object Value
        {
            get { return objValue; }
            set { objValue = value; }
        }

        #endregion //End of Class Properties
    }

    #endregion //End of CustomProperty Class



    #region CustomPropertyDescriptor Class

    /// <summary>
    /// Represents the custom property descriptor.
    /// </summary>
    public class CustomPropertyDescriptor : PropertyDescriptor
    {
        #region Class Variables

        private CustomProperty	m_Property;		// property

        #endregion //End of Class Variables



        #region Class Constructor

        /// <summary>
        /// Constructs a custom property description.
        /// </summary>
        public CustomPropertyDescriptor(ref CustomProperty myProperty,
                Attribute[] attrs) : base(myProperty.Name, attrs) 
        {
            // Keeps a reference to the object, so values written through SetValue are seen by
            // every holder of this CustomProperty.
            m_Property = myProperty;
        }

        #endregion //End of Class Constructor



        #region Methods

        /// <summary>
        /// Reset is not supported: CanResetValue is false and ResetValue does nothing.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Returns null instead of a type; GetValue and SetValue don't use the component either.
        /// </summary>
        public override Type ComponentType
        {
            get { return null; }
        }

        public override object GetValue(object component)
        {
            return m_Property.Value;
        }

        /// <summary>
        /// Description and DisplayName both return the property name, and Category is empty.
        /// </summary>
        public override string Description { get { return m_Property.Name; } }
        public override string Category { get { return string.Empty; } }
        public override string DisplayName { get { return m_Property.Name; } }
        public override bool IsReadOnly { get { return m_Property.ReadOnly; } }

        public override void ResetValue(object component) { }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override void SetValue(object component, object value)
        {
            m_Property.Value = value;
        }

        /// <summary>
        /// Derived from the current value, so it changes if Value is replaced by one of another
        /// type. It throws NullReferenceException while Value is null.
        /// </summary>
        public override Type PropertyType { get { return m_Property.Value.GetType(); } }

        #endregion //End of Methods

    }

    #endregion //End of CustomPropertyDescriptor Class
}
