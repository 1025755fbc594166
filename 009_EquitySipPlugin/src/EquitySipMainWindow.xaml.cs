/*
 * Code-behind for the main SIP dock window. It reuses or first creates the shared main view model
 * in EquitySipPluginStores, binds it as DataContext, and registers itself as that model's target
 * window for later panel docking.
 */
using DevExpress.Xpf.Docking;
using SyreVex;
using System.Windows.Media.Imaging;

namespace EquitySipPlugin
{
    public partial class EquitySipMainWindow : UFT_DockWindow
    {
        private EquitySipMainViewModel ViewSIP;
        public EquitySipMainWindow()
        {
            this.InitializeComponent();

            if (EquitySipPluginStores.PluginVM == null)
                EquitySipPluginStores.PluginVM = new EquitySipMainViewModel();

            ViewSIP = EquitySipPluginStores.PluginVM;

            this.DataContext = ViewSIP;

            ViewSIP.SetTargetWin(this);
        }

        public BitmapImage GetPluginIcon()
        {
            return (BitmapImage)TryFindResource("SIPIcon");
        }
    } 

}
