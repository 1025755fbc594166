/*
 * Base for objects that notify bindings of property changes, either by property name or with
 * prebuilt event args; both methods do nothing when no handler is attached.
 */
using System.ComponentModel;

namespace NorenReportPlugin
{
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, args);
            }
        }

        protected void NotifyPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
