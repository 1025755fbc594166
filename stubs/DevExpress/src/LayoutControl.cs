// Stand-in for DevExpress: DevExpress.Xpf.LayoutControl types (group box, layout group) as the program uses them,
// on WPF's HeaderedContentControl and StackPanel.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>A box with a header over its content.</summary>
    public class GroupBox : HeaderedContentControl
    {
    }

    /// <summary>A group of elements laid out one after the other, under a header.</summary>
    public class LayoutGroup : StackPanel
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(LayoutGroup));

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
    }
}
