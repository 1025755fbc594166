using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using DevExpress.Xpf.PropertyGrid;

namespace SyreVex
{
    /// <summary>
    /// One property of a property-grid model as the user's choice of shown properties keeps it.
    /// </summary>
    public class PropertyItem : ObservableObject
    {
        private bool isPropertyEnabled = true;

        public string PropertyName { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// False hides the property in the grid.
        /// </summary>
        public bool IsPropertyEnabled
        {
            get => isPropertyEnabled;
            set => SetProperty(ref isPropertyEnabled, value);
        }
    }

    /// <summary>
    /// Base of the objects a UFT_PropGrid shows. A model names its properties once
    /// (SetProperties, with the key the user's choice is stored under in the host); the grid
    /// then sees only the properties the user keeps enabled.
    /// </summary>
    public class UFT_PropGridModel : ObservableObject, ICustomTypeDescriptor
    {
        private PropertyDescriptorCollection allProperties;

        /// <summary>
        /// The key of the user's choice in the host's property-grid store.
        /// </summary>
        public string PropGridKey { get; private set; }

        /// <summary>
        /// Every browsable property with whether it is shown.
        /// </summary>
        public ObservableCollection<PropertyItem> PropertyItems { get; private set; } = new ObservableCollection<PropertyItem>();

        /// <summary>
        /// Takes the model's properties and the user's stored choice for key (a property the
        /// store does not know is shown).
        /// </summary>
        protected void SetProperties(PropertyDescriptorCollection properties, string key = null)
        {
            allProperties = properties;
            PropGridKey = key;
            Dictionary<string, bool> stored = new Dictionary<string, bool>();
            ObservableCollection<PropertyItem> saved = string.IsNullOrEmpty(key) ? null : NorenControlsStore.UFT_Actions?.LoadFromPropertyGridStore(key);
            if (saved != null)
            {
                foreach (PropertyItem item in saved.Where(i => i?.PropertyName != null))
                    stored[item.PropertyName] = item.IsPropertyEnabled;
            }
            PropertyItems = new ObservableCollection<PropertyItem>(
                properties.Cast<PropertyDescriptor>().Where(p => p.IsBrowsable).Select(p => new PropertyItem
                {
                    PropertyName = p.Name,
                    DisplayName = p.DisplayName,
                    IsPropertyEnabled = !stored.TryGetValue(p.Name, out bool enabled) || enabled,
                }));
        }

        private PropertyDescriptorCollection VisibleProperties(PropertyDescriptorCollection properties)
        {
            if (allProperties == null)
                return properties;
            HashSet<string> hidden = new HashSet<string>(PropertyItems.Where(i => !i.IsPropertyEnabled).Select(i => i.PropertyName));
            return new PropertyDescriptorCollection(properties.Cast<PropertyDescriptor>().Where(p => !hidden.Contains(p.Name)).ToArray());
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes() => TypeDescriptor.GetAttributes(this, true);
        string ICustomTypeDescriptor.GetClassName() => TypeDescriptor.GetClassName(this, true);
        string ICustomTypeDescriptor.GetComponentName() => TypeDescriptor.GetComponentName(this, true);
        TypeConverter ICustomTypeDescriptor.GetConverter() => TypeDescriptor.GetConverter(this, true);
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() => TypeDescriptor.GetDefaultProperty(this, true);
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() => TypeDescriptor.GetEvents(this, true);
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() => VisibleProperties(TypeDescriptor.GetProperties(this, true));
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) => VisibleProperties(TypeDescriptor.GetProperties(this, attributes, true));
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) => this;
    }

    /// <summary>
    /// The property grid of the limits and profile windows.
    /// </summary>
    public class UFT_PropGrid : PropertyGridControl
    {
        /// <summary>
        /// Shows model; with enable, the grid's context menu offers the host's window for
        /// choosing the shown properties.
        /// </summary>
        public void SetPropColumnChooser(bool enable, UFT_PropGridModel model)
        {
            SelectedObject = model;
            if (!enable)
            {
                ContextMenu = null;
                return;
            }
            MenuItem choose = new MenuItem { Header = "Choose Properties..." };
            choose.Click += (s, e) => NorenControlsStore.UFT_Actions?.InvokePropertyColumnChooserWindow(this);
            ContextMenu menu = new ContextMenu();
            menu.Items.Add(choose);
            ContextMenu = menu;
        }

        /// <summary>
        /// Opens the host's window for choosing the shown properties, as the context menu entry
        /// does.
        /// </summary>
        public void InvokeColumnChooser()
        {
            NorenControlsStore.UFT_Actions?.InvokePropertyColumnChooserWindow(this);
        }

        /// <summary>
        /// Reads the shown object's properties again (after the choice of shown properties or
        /// the object's values changed).
        /// </summary>
        public void InvalidateData()
        {
            object shown = SelectedObject;
            SelectedObject = null;
            SelectedObject = shown;
        }
    }
}
