// Stand-in for DevExpress: DevExpress.Mvvm.UI and .UI.Interactivity types (converters, behaviors, key-to-command)
// as the program uses them.
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>Common base of the behaviors: a piece of logic attached to one element.</summary>
    public abstract class Behavior : Freezable
    {
        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject obj)
        {
            AssociatedObject = obj;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        public new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>The behaviors attached to one element.</summary>
    public class BehaviorCollection : ObservableCollection<Behavior>
    {
        private DependencyObject owner;

        internal void Attach(DependencyObject obj)
        {
            owner = obj;
            foreach (var b in this) b.Attach(obj);
        }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            if (owner != null) item.Attach(owner);
        }

        protected override void RemoveItem(int index)
        {
            if (owner != null) this[index].Detach();
            base.RemoveItem(index);
        }
    }

    public static class Interaction
    {
        public static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("BehaviorsInternal", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
                behaviors.Attach(obj);
            }
            return behaviors;
        }
    }
}

namespace DevExpress.Mvvm.UI
{
    using DevExpress.Mvvm.UI.Interactivity;

    /// <summary>Runs a command when a key gesture is pressed on the element it is attached to.</summary>
    public class KeyToCommand : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty KeyGestureProperty =
            DependencyProperty.Register(nameof(KeyGesture), typeof(KeyGesture), typeof(KeyToCommand));
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(KeyToCommand));
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(KeyToCommand));

        public KeyGesture KeyGesture { get => (KeyGesture)GetValue(KeyGestureProperty); set => SetValue(KeyGestureProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        protected override void OnAttached()
        {
            base.OnAttached();
            if (AssociatedObject != null) AssociatedObject.PreviewKeyDown += OnKeyDown;
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null) AssociatedObject.PreviewKeyDown -= OnKeyDown;
            base.OnDetaching();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (KeyGesture == null || Command == null || !KeyGesture.Matches(sender, e)) return;
            if (Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
                e.Handled = true;
            }
        }
    }

    /// <summary>true shows, false collapses (Inverse turns it round).</summary>
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public bool Inverse { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool b = value is bool v && v;
            // Hidden values always come back Collapsed here. DevExpress's converter also has a
            // HiddenInsteadOfCollapsed option, which this stub lacks.
            return b != Inverse ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool visible = value is Visibility v && v == Visibility.Visible;
            return visible != Inverse;
        }
    }

    /// <summary>Common base of the converters that turn event arguments into a command parameter.</summary>
    public abstract class EventArgsConverterBase<TArgs> : IEventArgsConverter
    {
        public object Convert(object sender, object args) => args is TArgs a ? Convert(sender, a) : null;

        protected abstract object Convert(object sender, TArgs args);
    }

    public interface IEventArgsConverter
    {
        object Convert(object sender, object args);
    }
}
