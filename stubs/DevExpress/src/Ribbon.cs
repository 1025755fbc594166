// Stand-in for DevExpress: DevExpress.Xpf.Ribbon types (ribbon, pages, page groups) as the program uses them,
// on WPF's Control and FrameworkContentElement.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>A ribbon: its pages (Items), the items beside the page headers and the quick-access toolbar.</summary>
    [ContentProperty(nameof(Items))]
    public class RibbonControl : Control
    {
        public RibbonControl()
        {
            Items = new ObservableCollection<RibbonPage>();
            PageHeaderItems = new ObservableCollection<BarItem>();
            ToolbarItemLinks = new BarItemLinkCollection();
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
