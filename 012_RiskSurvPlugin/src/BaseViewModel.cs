/*
 * Raises PropertyChanged for a named property; the event starts with an empty handler, so raising
 * it needs no null check.
 */
using System.ComponentModel;
using System.Windows;

namespace RiskSurvPlugin
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged = (x, y) => { };
        public void OnPropertyChanged(string PropName)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(PropName));
        }

    }
}
