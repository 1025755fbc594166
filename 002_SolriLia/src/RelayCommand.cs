/*
 * Adapts a parameterless action to ICommand: CanExecute always returns true and Execute ignores
 * its parameter and calls the action.
 */
using System;
using System.Windows.Input;

namespace SolriLia;

public class RelayCommand : ICommand
{
    private Action _action;

    public RelayCommand(Action action)
    {
        _action = action;
    }

    public event EventHandler CanExecuteChanged = delegate { };

    public bool CanExecute(object parameter)
    {
        return true;
    }

    public void Execute(object parameter)
    {
        _action();
    }
}
