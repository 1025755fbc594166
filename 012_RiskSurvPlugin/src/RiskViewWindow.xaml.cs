/*
 * Hosts the risk grid as a dock window bound to one model shared through
 * RiskDashBoardStores.PluginVM, so reopening the window reuses the same rows, timer and
 * subscription flag. Invoking the window starts the flush timer once, makes sure the layout file
 * exists with an empty Plugins root, and restores the grid layout from that file. Closing the dock
 * window or its host window saves the layout back to the same path.
 */
using System;
using SyreVex;
using System.IO;
using System.Xml.Linq;
using DevExpress.Xpf.Grid;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;

namespace RiskSurvPlugin
{
    /// <summary>
    /// Interaction logic for RiskViewWindow.xaml
    /// </summary>
    public partial class RiskViewWindow : UFT_DockWindow
    {
        private RiskDashBoardModel ViewRisk = null;
        private Window mainwin = null;
        public RiskViewWindow()
        {
            InitializeComponent();
            // The model is created on first use only, and every later window binds to the same
            // instance.
            if (RiskDashBoardStores.PluginVM == null)
            {
                RiskDashBoardStores.PluginVM = new RiskDashBoardModel();
            }
            ViewRisk = RiskDashBoardStores.PluginVM;
            DataContext = ViewRisk;
        }

        // Gets the icon
        public BitmapImage GetPluginIcon()
        {
            return (BitmapImage)TryFindResource("RiskIcon");
        }

        // On Plugin Invoke function(Starts the control with load)
        public override void OnInvokeDockWindow(object[] arrParams)
        {
            base.OnInvokeDockWindow(arrParams);
            XDocument testReadDoc;
            try
                {
                // The flag stops a repeated invoke from restarting a timer that is already
                // running.
                if (!ViewRisk.IsTimerStarted)
                {
                    ViewRisk.timerRiskUpdate.Start();
                    ViewRisk.IsTimerStarted = true;
                }

                // Load the grid layout
                if (Directory.Exists(RiskDashBoardStores.directory))
                 {
                    testReadDoc = new XDocument();
                    // if File doesnt exist creating.
                    if (!File.Exists(RiskDashBoardStores.path))
                       {
                        // A new file holds only an empty Plugins element, which
                        // RestoreLayoutFromXml is given below.
                        testReadDoc.Add(new XElement("Plugins"));
                        testReadDoc.Save(RiskDashBoardStores.path);
                       }
                  }
                else
                 {
                    // Creates the folder first so that the layout file can be written into it.
                    Directory.CreateDirectory(RiskDashBoardStores.directory);
                    testReadDoc = new XDocument();
                    // if File doesnt exist creating.
                    if (!File.Exists(RiskDashBoardStores.path))
                    {
                       testReadDoc.Add(new XElement("Plugins"));
                       testReadDoc.Save(RiskDashBoardStores.path);
                    }
                 }
                uiRiskGrid.RestoreLayoutFromXml(RiskDashBoardStores.path);
                ViewRisk.IsLayoutsaved = true;

                // Hooks the host window only once, so repeated invokes do not add more save
                // handlers.
                if (mainwin == null)
                {
                    mainwin = Window.GetWindow(this);
                    mainwin.Closing += window_Closing;
                }
            } catch (Exception) {
                // On any failure in the block above, the layout file is discarded and the layout
                // is restored from a fresh empty file. Exceptions thrown in this handler are not
                // caught.
                if (File.Exists(RiskDashBoardStores.path)) {
                    File.Delete(RiskDashBoardStores.path);
                }
                if (!File.Exists(RiskDashBoardStores.path))
                {
                    testReadDoc = new XDocument();
                    testReadDoc.Add(new XElement("Plugins"));
                    testReadDoc.Save(RiskDashBoardStores.path);
                    uiRiskGrid.RestoreLayoutFromXml(RiskDashBoardStores.path);
                    ViewRisk.IsLayoutsaved = true;
                }
            }
            

        }

        // On Plugin Close Stops Timer, unsubscribes and saves Grid Layout
        public override void OnDockWindowClose()
        {
            // The layout is written to the same path that OnInvokeDockWindow restores from, so the
            // next invoke shows the saved layout.
            base.OnDockWindowClose();
            if (ViewRisk.IsTimerStarted)
            {
                ViewRisk.timerRiskUpdate.Stop();
                ViewRisk.IsTimerStarted = false;
            }
            ViewRisk.ClearListAndUnSubscribe();
            uiRiskGrid?.SaveLayoutToXml(RiskDashBoardStores.path);
        }

        /// <summary>
        /// Also saves the layout when the whole host window is closing.
        /// </summary>
        private void window_Closing(object sender, CancelEventArgs e)
        {
            uiRiskGrid?.SaveLayoutToXml(RiskDashBoardStores.path);
        }
    }
}
