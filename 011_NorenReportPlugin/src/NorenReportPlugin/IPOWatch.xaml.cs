/*
 * Dock window for the IPO watch list. All windows share one IPOWatchViewModel kept in
 * NorenReportPluginStore, which the first window creates. Each new window uses it as its data
 * context and registers itself as its target, replacing any earlier window. GetPluginIcon returns
 * null when the iconIPOWatch resource is missing or is not a BitmapImage.
 */
using DevExpress.Xpf.Grid;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace NorenReportPlugin {
    /// <summary>
    /// Interaction logic for IPOWatch.xaml
    /// </summary>
    public partial class IPOWatch : UFT_DockWindow
    {
        IPOWatchViewModel _winView;
        public IPOWatch()
        {
            InitializeComponent();
            if (NorenReportPluginStore._IPOWatchVM == null)
            {
                NorenReportPluginStore._IPOWatchVM = new IPOWatchViewModel();
            }
            _winView = NorenReportPluginStore._IPOWatchVM;
            DataContext = _winView;
            NorenReportPluginStore._IPOWatchVM.SetTargetWin(this);
        }

        public BitmapImage GetPluginIcon()
        {
            return TryFindResource("iconIPOWatch") as BitmapImage;
        }
    }
}
