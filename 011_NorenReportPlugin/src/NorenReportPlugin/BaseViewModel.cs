using System.ComponentModel;

namespace NorenReportPlugin;

/// <summary>
/// Base class that raises PropertyChanged by name for WPF bindings.
/// </summary>
public class BaseViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// The name must match the property exactly, or the bindings will not refresh.
    /// </summary>
    public void OnPropertyChanged(string PropName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropName));
    }
}
