/*
 * Base for the view models: a WPF DependencyObject with INotifyPropertyChanged, whose subclasses
 * call OnPropertyChanged with a property name.
 */
using System.ComponentModel;
using System.Windows;

namespace SolriLia
{
    public abstract class ViewModelBase : DependencyObject, INotifyPropertyChanged
    {
        #region events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region constructor
        protected ViewModelBase()
        {

        }
        #endregion

        #region protected members

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying to a local means a handler removed after the null check cannot make the call
            // fail.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
