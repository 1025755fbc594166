/*
 * Shows the underlines grid window over one view model held in NorenStores and shared by every
 * instance of this window. The constructor creates that view model on first use, binds it, passes
 * it the window and registers the grid layout. Showing the window clears the last search and, if
 * the first argument is a line book item, searches from it.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.DataSources;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Filtering;
using DevExpress.Xpf.Grid;
using SyreVex;
using System.Net.WebSockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Resources;
using static SyvaDex.NorenStores;

///////////////////////////////////////////////////////////////////////////////////
/// INTERACTION LOGIC FOR BLU UNDERLINES WINDOW 
///////////////////////////////////////////////////////////////////////////////////
namespace SyvaDex
{
    public sealed partial class BluUnderlinesWin : WindowBase
    {
        private BluUnderlinesViewModel dataContext;

        public BluUnderlinesWin()
        {
            InitializeComponent();
            // The view model is static, so later windows reuse the existing instance and its
            // state.
            if(bluUnderlinesViewModel == null)
            {
                bluUnderlinesViewModel = new BluUnderlinesViewModel();
            }
            dataContext = bluUnderlinesViewModel;
            //Set instance for this window
            this.DataContext = dataContext;

            dataContext.BluUnderlines_Window_Create(this);

            LayoutManager.Register(BluUndelinesGridLayout, MasterGrid);
        }
        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
            if (args == null || (args != null && args.Length == 0))
                return;
            
            //for line Book first object is Linebook Item otherwise string.
            object args_first = args[0];
            // Clearing runs for any non-empty args, so a first argument of another type leaves the
            // search empty.
            NorenStores.bluUnderlinesViewModel.BluUnderlines_ClearSearch();
            var lineBookItem = args_first as UFT_Stores.LineBookItem;
          
                if (lineBookItem != null)
                {                   
                    NorenStores.bluUnderlinesViewModel.BluUnderlines_SearchBapuShell(lineBookItem);
                }
        }

        private void MasterGrid_FilterChanged(object sender, RoutedEventArgs e)
        {
            dataContext.BluUnderlines_MasterGrid_UpdateSelection();
        }
    }
}
