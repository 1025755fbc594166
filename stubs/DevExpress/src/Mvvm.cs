// Stand-in for DevExpress: DevExpress.Mvvm types (commands, data annotations) as the program uses them.
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    /// <summary>A command that calls the given action with the command parameter.</summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> execute) : this(execute, null) { }

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        bool ICommand.CanExecute(object parameter) => CanExecute(Convert(parameter));

        public virtual bool CanExecute(T parameter) => canExecute == null || canExecute(parameter);

        void ICommand.Execute(object parameter) => Execute(Convert(parameter));

        public virtual void Execute(T parameter) => execute?.Invoke(parameter);

        private static T Convert(object parameter)
        {
            if (parameter == null) return default;
            if (parameter is T t) return t;
            return (T)System.Convert.ChangeType(parameter, typeof(T));
        }
    }
}

namespace DevExpress.Mvvm.DataAnnotations
{
    /// <summary>Marks a numeric property with the display mask its editor uses.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumericMaskAttribute : Attribute
    {
        public string Mask { get; set; }
    }

    /// <summary>Marks a property that the property grid does not show.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public class HiddenAttribute : Attribute
    {
        public bool Hidden { get; set; } = true;
    }
}

namespace DevExpress.Mvvm.Native
{
    /// <summary>The sequence helpers the program calls.</summary>
    public static class LinqExtensions
    {
        /// <summary>Runs the action on each item, in order.</summary>
        public static void ForEach<T>(this System.Collections.Generic.IEnumerable<T> source, System.Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }
    }
}
