/*
 * Lets view models tell bindings that a named property changed.
 */
using System.ComponentModel;

namespace UiMsg
{
    /// <summary>
    /// View-model base raising PropertyChanged by property name.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying to a local means an unsubscribe on another thread cannot null the handler
            // between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
