using System;
using System.Windows.Input;

namespace SyreVex
{
    /// <summary>
    /// A command that runs an action; it can always execute, and the command parameter is not
    /// passed on.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action execute;

        public RelayCommand(Action execute)
        {
            this.execute = execute;
        }

        /// <summary>
        /// Never raised, since CanExecute is always true.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute?.Invoke();
        }
    }
}
