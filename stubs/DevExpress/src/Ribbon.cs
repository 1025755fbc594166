// Stand-in for DevExpress: DevExpress.Xpf.Ribbon types (ribbon, pages, page groups) as the program uses them,
// on WPF's Control and FrameworkContentElement.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>
    /// A ribbon: its pages (Items), the items beside the page headers and the quick-access toolbar. It draws
    /// the page header items in a row, then one row per visible page: the caption, then the items of its
    /// groups as buttons (BarItem.PerformClick).
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class RibbonControl : Control
    {
        private static readonly ControlTemplate PagesTemplate = CreateTemplate();

        public RibbonControl()
        {
            Items = new ObservableCollection<RibbonPage>();
            PageHeaderItems = new ObservableCollection<BarItem>();
            ToolbarItemLinks = new BarItemLinkCollection();
            // This fixed template lists every visible page at once, each as its caption followed
            // by its buttons. DevExpress's RibbonControl instead shows its pages as tabs and
            // displays only the selected page's groups.
            Template = PagesTemplate;
        }

        private static ControlTemplate CreateTemplate()
        {
            var groups = BarItem.Row(new Binding(nameof(RibbonPage.Groups)),
                new DataTemplate { VisualTree = BarItem.Row(new Binding(nameof(RibbonPageGroup.Items)), BarItem.ButtonTemplate) });
            var caption = new FrameworkElementFactory(typeof(TextBlock));
            caption.SetBinding(TextBlock.TextProperty, new Binding(nameof(RibbonPage.Caption)));
            var page = new FrameworkElementFactory(typeof(StackPanel));
            page.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            page.SetBinding(VisibilityProperty, new Binding(nameof(RibbonPage.IsVisible)) { Converter = BarItem.VisibleConverter });
            page.AppendChild(caption);
            page.AppendChild(groups);
            var pages = new FrameworkElementFactory(typeof(ItemsControl));
            pages.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(Items)) { RelativeSource = RelativeSource.TemplatedParent });
            pages.SetValue(ItemsControl.ItemTemplateProperty, new DataTemplate { VisualTree = page });
            var ribbon = new FrameworkElementFactory(typeof(StackPanel));
            ribbon.AppendChild(BarItem.Row(new Binding(nameof(PageHeaderItems)) { RelativeSource = RelativeSource.TemplatedParent }, BarItem.ButtonTemplate));
            ribbon.AppendChild(pages);
            return new ControlTemplate(typeof(RibbonControl)) { VisualTree = ribbon };
        }

        public ObservableCollection<RibbonPage> Items { get; }
        public ObservableCollection<BarItem> PageHeaderItems { get; }
        public BarItemLinkCollection ToolbarItemLinks { get; }
    }

    [ContentProperty(nameof(Groups))]
    public class RibbonPage : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(object), typeof(RibbonPage));
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(RibbonPage), new PropertyMetadata(true));

        public RibbonPage()
        {
            Groups = new ObservableCollection<RibbonPageGroup>();
        }

        public object Caption { get => GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public ObservableCollection<RibbonPageGroup> Groups { get; }
    }

    [ContentProperty(nameof(Items))]
    public class RibbonPageGroup : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(object), typeof(RibbonPageGroup));

        public RibbonPageGroup()
        {
            Items = new ObservableCollection<BarItem>();
        }

        public object Caption { get => GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        public ObservableCollection<BarItem> Items { get; }

        /// <summary>The links of the group's items, in their order.</summary>
        public BarItemLinkCollection ItemLinks => new BarItemLinkCollection(Items.Select(i => (BarItemLinkBase)new BarItemLink(i)));
    }
}
