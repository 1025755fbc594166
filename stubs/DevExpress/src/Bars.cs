// Stand-in for DevExpress: DevExpress.Xpf.Bars types (bar manager, bars, bar items and their links, popup menu)
// as the program uses them, on WPF's ContentControl, ContextMenu and FrameworkContentElement.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Bars
{
    /// <summary>Hosts bars over its content (Child) and gives elements a context menu (DXContextMenu).</summary>
    [ContentProperty(nameof(Child))]
    public class BarManager : ContentControl
    {
        public static readonly DependencyProperty DXContextMenuProperty =
            DependencyProperty.RegisterAttached("DXContextMenu", typeof(PopupMenu), typeof(BarManager));

        public BarManager()
        {
            // Bars added here are kept but never drawn, because this stub shows only Child;
            // DevExpress's BarManager lays its bars out around the content.
            Bars = new ObservableCollection<Bar>();
        }

        public ObservableCollection<Bar> Bars { get; }

        public UIElement Child { get => Content as UIElement; set => Content = value; }

        public static PopupMenu GetDXContextMenu(DependencyObject element) => (PopupMenu)element.GetValue(DXContextMenuProperty);

        public static void SetDXContextMenu(DependencyObject element, PopupMenu value) => element.SetValue(DXContextMenuProperty, value);
    }

    [ContentProperty(nameof(Items))]
    public class Bar : FrameworkContentElement
    {
        public Bar()
        {
            Items = new ObservableCollection<BarItem>();
        }

        public ObservableCollection<BarItem> Items { get; }
    }

    /// <summary>Common base of the bar items: content, glyphs, a command and a click.</summary>
    public abstract class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(BarItem));
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(BarItem));
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(BarItem));
        public static readonly DependencyProperty GlyphProperty =
            DependencyProperty.Register(nameof(Glyph), typeof(ImageSource), typeof(BarItem));
        public static readonly DependencyProperty MediumGlyphProperty =
            DependencyProperty.Register(nameof(MediumGlyph), typeof(ImageSource), typeof(BarItem));
        public static readonly DependencyProperty LargeGlyphProperty =
            DependencyProperty.Register(nameof(LargeGlyph), typeof(ImageSource), typeof(BarItem));
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(BarItem), new PropertyMetadata(true));

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public ImageSource Glyph { get => (ImageSource)GetValue(GlyphProperty); set => SetValue(GlyphProperty, value); }
        public ImageSource MediumGlyph { get => (ImageSource)GetValue(MediumGlyphProperty); set => SetValue(MediumGlyphProperty, value); }
        public ImageSource LargeGlyph { get => (ImageSource)GetValue(LargeGlyphProperty); set => SetValue(LargeGlyphProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }


        public event ItemClickEventHandler ItemClick;

        /// <summary>A click on the item: ItemClick with the item, then its Command with its CommandParameter (when it can run).</summary>
        public void PerformClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
            if (Command?.CanExecute(CommandParameter) == true)
                Command.Execute(CommandParameter);
        }

        internal static readonly IValueConverter VisibleConverter = new BooleanToVisibilityConverter();

        /// <summary>How a bar item is drawn: a button with its content and tooltip, hidden while the item is; a click performs the item's click.</summary>
        internal static readonly DataTemplate ButtonTemplate = CreateButtonTemplate();

        private static DataTemplate CreateButtonTemplate()
        {
            // Every item gets the same plain button, whatever its kind. A check item neither shows
            // nor toggles IsChecked, a sub item does not open its Items, and no glyph is drawn.
            // DevExpress draws check items as toggles and sub items as drop-down menus.
            var button = new FrameworkElementFactory(typeof(Button));
            button.SetBinding(ContentControl.ContentProperty, new Binding(nameof(Content)));
            button.SetBinding(FrameworkElement.ToolTipProperty, new Binding(nameof(ToolTip)));
            button.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(IsVisible)) { Converter = VisibleConverter });
            button.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((sender, e) => ((sender as FrameworkElement)?.DataContext as BarItem)?.PerformClick()));
            return new DataTemplate { VisualTree = button };
        }

        /// <summary>A row of the bound list's items, each drawn through the template.</summary>
        internal static FrameworkElementFactory Row(BindingBase items, DataTemplate itemTemplate)
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var row = new FrameworkElementFactory(typeof(ItemsControl));
            row.SetBinding(ItemsControl.ItemsSourceProperty, items);
            row.SetValue(ItemsControl.ItemsPanelProperty, new ItemsPanelTemplate(panel));
            row.SetValue(ItemsControl.ItemTemplateProperty, itemTemplate);
            return row;
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(BarCheckItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    }

    [ContentProperty(nameof(Items))]
    public class BarSubItem : BarItem
    {
        public BarSubItem()
        {
            Items = new ObservableCollection<BarItem>();
        }

        public ObservableCollection<BarItem> Items { get; }
    }

    /// <summary>A link through which a bar item is shown in a bar or menu.</summary>
    public abstract class BarItemLinkBase : FrameworkContentElement
    {
        public abstract bool IsVisible { get; }
    }

    /// <summary>The link of one bar item; it is visible while its item is.</summary>
    public class BarItemLink : BarItemLinkBase
    {
        public BarItemLink(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }

        public override bool IsVisible => Item.IsVisible;
    }

    public class BarItemLinkCollection : ObservableCollection<BarItemLinkBase>
    {
        public BarItemLinkCollection() { }

        public BarItemLinkCollection(IEnumerable<BarItemLinkBase> links) : base(links) { }

        /// <summary>Adds a link to the given item and returns it.</summary>
        public BarItemLink Add(BarItem item)
        {
            var link = new BarItemLink(item);
            Add(link);
            return link;
        }
    }

    public class PopupMenu : ContextMenu
    {
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }
}
