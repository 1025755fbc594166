/*
 * Wraps a parameterless Action as an ICommand. CanExecute always returns true, Execute ignores its
 * parameter and runs the action, and CanExecuteChanged is never raised by this class.
 */
using System;
using System.Windows.Input;

namespace RiskSurvPlugin
{
    public class RelayCommand : ICommand
    {
        Action mAction;
        public RelayCommand(Action action)
        {
            mAction = action;
        }

        public event EventHandler CanExecuteChanged = (sender, e) => { };

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            mAction();
        }

    }
}
