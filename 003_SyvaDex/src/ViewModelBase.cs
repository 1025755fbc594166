/*
 * Base for view models: a WPF DependencyObject that raises PropertyChanged. OnPropertyChanged
 * reads the event into a local first, so an unsubscribe between the check and the call cannot null
 * it.
 */
using System.ComponentModel;
using System.Windows;

namespace SyvaDex
{
    public abstract class ViewModelBase : DependencyObject, INotifyPropertyChanged
    {

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
