/*
 * The dock window that shows the order report grid. The constructor reuses the shared view model
 * in NorenReportPluginStore.PluginVM, creating it on first use, binds it as the DataContext and
 * registers itself as the target window. The grid's column layout is kept in
 * Blotter/OrderBookLayout.xml under the application data folder. It is restored when the window is
 * invoked and saved when the window closes or the main window closes. Errors while saving or
 * restoring are swallowed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SyreVex;
using System.IO;

namespace NorenReportPlugin
{
    public partial class NorenReportWin : UFT_DockWindow
    {
        public NorenReportViewModel vModel;
        public NorenReportWin()
        {
            InitializeComponent();
            // Created only once, so a reopened window shows the same rows as the previous one.
            if (NorenReportPluginStore.PluginVM == null) NorenReportPluginStore.PluginVM = new NorenReportViewModel();
            vModel = NorenReportPluginStore.PluginVM;
            this.DataContext = vModel;

            NorenReportPluginStore.PluginVM.SetTargetWin(this);

            // The closing hook is attached only if a main window exists when this window is
            // constructed.
            if(System.Windows.Application.Current.MainWindow != null) Application.Current.MainWindow.Closing += MainWindow_Closing;
    
        }
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //Save layout on closing of blotter
            try { SaveLayout(); } catch { }
        }
        public BitmapImage GetPluginIcon()
        {
            // Returns null if the resource is missing or is not a BitmapImage.
            return this.TryFindResource("ReportIPODefault") as BitmapImage;
        }
        public override void OnInvokeDockWindow(object[] arrParams)
        {
            base.OnInvokeDockWindow(arrParams);
            // Restored after the base handler has run.
            RestoreLayOut();
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            SaveLayout();

        }
        public void SaveLayout()
        {
            try
            {
                var appFolder = NorenReportPluginStore.uftactions.GetApplicationAppDataPath();
                // With no application data folder, nothing is saved.
                if (string.IsNullOrEmpty(appFolder))
                    return;

                var blotterFolder = Path.Combine(appFolder, "Blotter");
                if (!Directory.Exists(blotterFolder))
                    Directory.CreateDirectory(blotterFolder);

                // This path must match the one in RestoreLayOut, or a saved layout will never be
                // read back.
                var apdSettingsPath = Path.Combine(blotterFolder, "OrderBookLayout.xml");
                // Save the DataGrid layout
                this.ReportGrid?.SaveLayoutToXml(apdSettingsPath);
            }
            catch { }
        }
        /// <summary>
        /// Returns silently if the data folder, the Blotter directory or the layout file is
        /// missing, which leaves the grid with its XAML defaults.
        /// </summary>
        public void RestoreLayOut()
        {
            try
            {
                var appFolder = NorenReportPluginStore.uftactions.GetApplicationAppDataPath();
                if (string.IsNullOrEmpty(appFolder))
                {
                    return;
                }


                var blotterFolder = Path.Combine(appFolder, "Blotter");
                if (!Directory.Exists(blotterFolder))
                {
                    return;
                }


                var apdSettingsPath = Path.Combine(blotterFolder, "OrderBookLayout.xml");

                if (!File.Exists(apdSettingsPath))
                {
                    return;
                }

                // Restore the DataGrid layout
                this.ReportGrid.RestoreLayoutFromXml(apdSettingsPath);
            }
            catch { }
        }
    }

}
