/*
 * A WPF user control that exposes MaskType and Text as dependency properties and also raises
 * INotifyPropertyChanged when either is assigned through its CLR setter. The constructor makes the
 * control itself the data context of its Grid element, so bindings inside the grid read these two
 * properties.
 */
#pragma warning disable CS0169
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for MaskedEditBox.xaml
    /// </summary>
    public sealed partial class MaskedEditBox : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Any instance whose MaskType is never set reads "Alphanumeric".
        /// </summary>
        public static readonly DependencyProperty MaskTypeProperty =
            DependencyProperty.Register("MaskType", typeof(string), typeof(MaskedEditBox),
                new FrameworkPropertyMetadata("Alphanumeric"));

        /// <summary>
        /// No default is given, so Text reads null until assigned.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(MaskedEditBox),
                new FrameworkPropertyMetadata());

        public event PropertyChangedEventHandler PropertyChanged;

        public string MaskType
        {
            get { return (string)GetValue(MaskTypeProperty); }

            set
            {
                // Ordinal comparison means "abc" to "ABC" counts as a change, while assigning an
                // equal string raises no event.
                if (string.Equals(MaskType, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(MaskTypeProperty, value);
                OnPropertyChanged("MaskType");
            }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }

            set
            {
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged("Text");

            }
        }

        /// <summary>
        /// Raised only from the CLR setters; values written straight to the dependency properties
        /// with SetValue, as WPF bindings do, do not reach this event.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public MaskedEditBox()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns the Grid field.
            Grid.DataContext = this;
			
        }
    }
}
