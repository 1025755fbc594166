/*
 * Runs the manual fill window. The constructor creates a new view model, publishes it through
 * NorenStores, binds it as the DataContext and points the source scrip, destination scrip and
 * client search boxes at the shared scrip and client databases. Each time the window is shown, the
 * view model is cleared and then, if a book row was passed in, filled from that row.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.CodeView;
using Microsoft.Win32;
using MilaBex;
using NorenBluApi;
using SyreVex;
using NorenRTD;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluAnyManualFillWin.xaml
    /// </summary>
    public sealed partial class BluAnyManualFillWin : WindowBase
    {

        /// <summary>
        /// Each new window replaces the shared view model in NorenStores, so later calls through
        /// NorenStores.bluAnyManualFillViewModel reach the one bound to this window.
        /// </summary>
        public BluAnyManualFillWin()
        {
            this.InitializeComponent();
            NorenStores.bluAnyManualFillViewModel = new BluAnyManualFillViewModel();
            this.DataContext = NorenStores.bluAnyManualFillViewModel;
            // InitializWin runs after DataContext is set, so the view model is already bound when
            // it gets its window reference.
            NorenStores.bluAnyManualFillViewModel.InitializWin(this);

            this.ScripSearch.SetOkName(NorenStores.scripsDb);
            this.ScripSearch.SetBroadSearch(true);

            this.DestScripSearch.SetOkName(NorenStores.scripsDb);
            this.DestScripSearch.SetBroadSearch(true);

            this.ClientSearchBox.SetOkName(NorenStores.clientsDb);
        }
        private void BluMoveOpenedWin_MouseMove(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // BaseWin clik and move
            if (e.RightButton != System.Windows.Input.MouseButtonState.Pressed)
            {
                // DragMove is only valid while the primary mouse button is down and throws
                // otherwise, so the exception is swallowed and the window simply stays put.
                try
                {
                    this.DragMove();
                }
                catch
                {
                }
            }
        }

        public override void OnShowWindow(object[] UserControlObjs)
        {
            base.OnShowWindow(UserControlObjs);

            // Clearing comes before the empty-argument check, so a show with no arguments still
            // leaves an empty form rather than the previous entry.
            NorenStores.bluAnyManualFillViewModel.ClearAllData();

            // For Block Trade Win & Line Book
            if (UserControlObjs == null || (UserControlObjs != null && UserControlObjs.Length == 0))
            {
                return;
            }

            // Only the first argument is read; a BluBookItem or a LineBookItem fills the form, and
            // any other type leaves it cleared.
            var ctx = UserControlObjs[0];
            if (ctx is BluBookItem bluitem)
            {
                NorenStores.bluAnyManualFillViewModel.SetOeWinFromBluBookItem(bluitem);
                return;
            }

            if (ctx is LineBookItem lineitem)
            {
                NorenStores.bluAnyManualFillViewModel.SetOeWinFromLinebookItem(lineitem);
                return;
            }

        }

    }
}
