// Stand-in for DevExpress: DevExpress.Xpf.Core types (collections, windows, panels, buttons, themes) as the program uses them.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    /// <summary>An ObservableCollection whose change notifications can be held back between BeginUpdate and EndUpdate;
    /// EndUpdate then raises one Reset.</summary>
    public class ObservableCollectionCore<T> : ObservableCollection<T>
    {
        private int updateLevel;
        private bool changedWhileLocked;

        public ObservableCollectionCore() { }

        public ObservableCollectionCore(IEnumerable<T> collection) : base(collection) { }

        /// <summary>Whether change notifications are being held back (between BeginUpdate and EndUpdate).</summary>
        public bool IsLockUpdate => updateLevel > 0;

        public void BeginUpdate() => updateLevel++;

        public void AddItems(IEnumerable<T> items)
        {
            foreach (T item in items) Add(item);
        }

        public void EndUpdate()
        {
            if (updateLevel == 0) return;
            if (--updateLevel == 0 && changedWhileLocked)
            {
                changedWhileLocked = false;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (updateLevel > 0) { changedWhileLocked = true; return; }
            base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (updateLevel > 0) { changedWhileLocked = true; return; }
            base.OnPropertyChanged(e);
        }
    }

    public class DXWindow : Window
    {
    }

    /// <summary>A themed background behind its content.</summary>
    public class BackgroundPanel : ContentControl
    {
    }
}

namespace DevExpress.Xpf.Core
{
    /// <summary>The themes known to the application, by name.</summary>
    public class Theme
    {
        private static readonly List<Theme> themes = new List<Theme>();

        public Theme(string name, string fullName, string category, Uri smallGlyph, Uri largeGlyph, Uri svgGlyph)
        {
            Name = name;
            FullName = fullName;
            Category = category;
        }

        public static IEnumerable<Theme> Themes => themes;

        public string Name { get; }
        public string FullName { get; }
        public string Category { get; }
        public string AssemblyName { get; set; }

        public static void RegisterTheme(Theme theme)
        {
            if (theme != null && !themes.Exists(t => t.Name == theme.Name)) themes.Add(theme);
        }

        /// <summary>Registers the palette variants of the built-in themes (the stand-in has none to add).</summary>
        public static void RegisterPredefinedPaletteThemes()
        {
        }
    }

    /// <summary>The name of the theme the whole application is shown in.</summary>
    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName { get; set; }
    }

    /// <summary>How a column's best width is measured.</summary>
    public enum BestFitMode
    {
        Default,
        AllRows,
        VisibleRows,
        Smart
    }

    public enum HeaderLocation
    {
        None,
        Left,
        Top,
        Right,
        Bottom
    }

    public delegate void TabControlSelectionChangedEventHandler(object sender, TabControlSelectionChangedEventArgs e);

    /// <summary>A tab control whose SelectionChanged tells the old and new tab index.</summary>
    public class DXTabControl : ItemsControl
    {
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(DXTabControl),
                new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((DXTabControl)d).SelectionChanged?.Invoke(d, new TabControlSelectionChangedEventArgs((int)e.OldValue, (int)e.NewValue))));

        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

        public event TabControlSelectionChangedEventHandler SelectionChanged;

        protected override bool IsItemItsOwnContainerOverride(object item) => item is DXTabItem;

        protected override DependencyObject GetContainerForItemOverride() => new DXTabItem();
    }

    public class DXTabItem : HeaderedContentControl
    {
    }

    public class TabControlSelectionChangedEventArgs : RoutedEventArgs
    {
        public TabControlSelectionChangedEventArgs(int oldSelectedIndex, int newSelectedIndex)
        {
            OldSelectedIndex = oldSelectedIndex;
            NewSelectedIndex = newSelectedIndex;
        }

        public int OldSelectedIndex { get; }
        public int NewSelectedIndex { get; }
    }

    /// <summary>Common base of the buttons that open a popup.</summary>
    public abstract class DropDownButtonBase : ContentControl
    {
        public static readonly DependencyProperty IsPopupOpenProperty =
            DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(DropDownButtonBase),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool IsPopupOpen { get => (bool)GetValue(IsPopupOpenProperty); set => SetValue(IsPopupOpenProperty, value); }
    }

    public class DropDownButton : DropDownButtonBase
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(System.Windows.Input.ICommand), typeof(DropDownButton));

        /// <summary>Runs when the button is clicked.</summary>
        public System.Windows.Input.ICommand Command { get => (System.Windows.Input.ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (Command != null && Command.CanExecute(null))
                Command.Execute(null);
        }
    }

    public class SplitButton : DropDownButtonBase
    {
    }

    /// <summary>A "please wait" panel with its content as the message.</summary>
    public class WaitIndicator : ContentControl
    {
        public static readonly DependencyProperty DeferedVisibilityProperty =
            DependencyProperty.Register(nameof(DeferedVisibility), typeof(bool), typeof(WaitIndicator));

        public bool DeferedVisibility { get => (bool)GetValue(DeferedVisibilityProperty); set => SetValue(DeferedVisibilityProperty, value); }
    }

    /// <summary>Shows its content, or a wait indicator while the content loads.</summary>
    public class LoadingDecorator : ContentControl
    {
    }
}

namespace DevExpress.Xpf.Core.Serialization
{
    /// <summary>The id under which an element's layout is saved and restored.</summary>
    public static class DXSerializer
    {
        public static readonly DependencyProperty SerializationIDProperty =
            DependencyProperty.RegisterAttached("SerializationID", typeof(string), typeof(DXSerializer));

        public static string GetSerializationID(DependencyObject obj) => (string)obj.GetValue(SerializationIDProperty);

        public static void SetSerializationID(DependencyObject obj, string value) => obj.SetValue(SerializationIDProperty, value);
    }
}
