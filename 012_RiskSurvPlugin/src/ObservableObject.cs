/*
 * Base class that lets bound views learn when a property changes. Derived classes raise
 * PropertyChanged through either helper: one takes a property name, the other takes ready-made
 * event args. Both helpers do nothing when no handler is attached.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Threading;

namespace RiskSurvPlugin
{
    public class ObservableObject : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Protected Members

        protected void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }
        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // A delegate is immutable, so the local keeps the handler list read here even if the
            // field changes before the call below.
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, eventArgs);
            }
        }
        #endregion
    }
}
