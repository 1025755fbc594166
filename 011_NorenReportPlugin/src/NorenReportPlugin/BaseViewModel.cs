using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NorenReportPlugin;

/// <summary>
/// Base class that raises PropertyChanged by name for WPF bindings.
/// </summary>
public class BaseViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// The name must match the property exactly, or the bindings will not refresh. Called from a
    /// property's setter without a name, it takes that property's name.
    /// </summary>
    public void OnPropertyChanged([CallerMemberName] string PropName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropName));
    }

    /// <summary>
    /// Stores value in field and raises PropertyChanged for the calling property, only when the
    /// value differs; returns whether it changed.
    /// </summary>
    protected bool Set<T>(ref T field, T value, [CallerMemberName] string PropName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
            return false;
        field = value;
        OnPropertyChanged(PropName);
        return true;
    }
}
