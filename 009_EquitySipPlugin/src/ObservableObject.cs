/*
 * Base class for the plugin's bindable models, whose two RaisePropertyChangedEvent overloads raise
 * PropertyChanged by name or with prebuilt event args, and do nothing when no handler is attached.
 */
using System;
using System.ComponentModel;

namespace EquitySipPlugin
{
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChangedEvent(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        protected void RaisePropertyChangedEvent(PropertyChangedEventArgs eventArgs)
        {
            // The delegate is copied to a local, so the null check and the call use the same
            // handler list.
            PropertyChangedEventHandler eventHandler = PropertyChanged;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
    }
}
