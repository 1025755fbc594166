/*
 * Hosts the volatility smile view. Each instance binds to one GreekVolSmileViewModel kept in
 * NorenStores, created on first use. Each new window relinks the model, so its search box updates
 * reach the newest window. Showing the window with a PositionsItem as the first argument rebuilds
 * the smile.
 */
using DevExpress.Xpf.Grid;
using FontAwesome.Sharp;
using NorenBluApi;
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Converters;
using System.Windows.Data;
using SyvaDex.UFT_Stores;
using CustomControls = SyvaDex.CustomControls;
using Binding = System.Windows.Data.Binding;
using ComboBox = System.Windows.Controls.ComboBox;
using Control = System.Windows.Controls.Control;
using ContextMenu = System.Windows.Controls.ContextMenu;
using datagrid = DevExpress.Xpf.Grid.GridControl;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for GreekVolatilitySmileWin.xaml
    /// </summary>
    public sealed partial class GreekVolatilitySmileWin : WindowBase
    {
        GreekVolSmileViewModel volatilitySmileVM;
        public GreekVolatilitySmileWin()
        {
            this.InitializeComponent();
            if (NorenStores.greekVolSmileViewModel == null)
            {
                NorenStores.greekVolSmileViewModel = new GreekVolSmileViewModel();
            }
            NorenStores.greekVolSmileViewModel.LinkView(this);
            this.volatilitySmileVM = NorenStores.greekVolSmileViewModel;
            this.DataContext = this.volatilitySmileVM;
        }
        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
            // if no args, treat them as default
            if (args == null || (args != null && args.Length == 0))
            {
                return;
            }
            PositionsItem positionsItem = args[0] as PositionsItem;
            // Unlike the payoff window, there is no net-quantity check here, so a flat position
            // still gets a smile.
            if (positionsItem != null && positionsItem != null)
            {
                NorenStores.greekVolSmileViewModel.CalculateVollSmileList(positionsItem);
            }
        }
    }
}
