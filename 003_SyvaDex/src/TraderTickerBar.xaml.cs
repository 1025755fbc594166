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
            // The view model is shared through the store, so every ticker bar shows the same six
            // fills and the same setting.
            if (NorenStores._TickerBarViewModel == null)
            {
                NorenStores._TickerBarViewModel = new TraderTickerBarViewModel();
            }
            this.DataContext = NorenStores._TickerBarViewModel;
            NorenStores._TickerBarViewModel.SetTickerBar(this);
            // This is set after SetTickerBar, because the property setter uses the bar to hide
            // fills from other users.
            NorenStores._TickerBarViewModel.ShowOnlyMyTrades = NorenStores._ConfigSettings.GetSetting<bool>(UFTConstants.WM_USERSPEC_TICKERBARTRADES, false);
        }



        public static string RoleKey { get { return "TraderTickerBar"; } }

    }


}
