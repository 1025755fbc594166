/*
 * Code-behind of the ticker bar. It creates the shared TraderTickerBarViewModel in NorenStores on
 * first use, binds to it, and registers itself so the view model can show or hide its StackPanel0
 * to StackPanel5. It then restores the saved only-my-trades choice.
 */
using DevExpress.Xpf.Docking;
using MilaBex;
using OmsProtos;
using DevExpress.Xpf.Grid;
using System.Windows;
using DevExpress.Xpf.Ribbon;
using DevExpress.Utils.Command;
using SyreVex;
using System.Reflection.Emit;
using SyvaDex.UFT_Stores;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Core;

namespace SyvaDex
{
    /// <summary>
    /// TraderTickerBar
    /// </summary>
    public sealed partial class TraderTickerBar : UserControl
    {
        public TraderTickerBar()
        {
            InitializeComponent();
            if (NorenStores.traderTickerBarViewModel == null)
            {
                NorenStores.traderTickerBarViewModel = new TraderTickerBarViewModel();
            }
            this.DataContext = NorenStores.traderTickerBarViewModel;
            NorenStores.traderTickerBarViewModel.SetTickerBar(this);
            // Set after SetTickerBar, because turning the filter on makes the setter reach the
            // registered bar's panels.
            NorenStores.traderTickerBarViewModel.ShowOnlyMyTrades = NorenStores.settingsStore.GetValue(UFTConstants.WM_USERSPEC_TICKERBARTRADES, false);
        }



        public static string RoleKey { get { return "TraderTickerBar"; } }

    }


}
