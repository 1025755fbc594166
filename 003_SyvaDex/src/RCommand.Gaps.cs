using System;

namespace SyvaDex
{
    public sealed partial class RCommand<T>
    {
        /// <summary>A command bound to no rule name.</summary>
        public RCommand(Action<T> method) : this(null, method)
        {
        }

        /// <summary>Whether the user's rules allow the command (the dealer net positions' square-off menu).</summary>
        public bool CanExecute() => MayCommandExecute();
    }
}
