/*
 * Minimal INotifyPropertyChanged base whose event starts with an empty delegate, so
 * OnPropertyChanged can raise it with no null check.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EquitySipPlugin
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public void OnPropertyChanged(string PropName)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(PropName));
        }
    }
}
