/*
 * Shows the payoff view for one position. Every instance binds to one shared GreekPayOffViewModel
 * held in NorenStores, which is created on first use. Each new window relinks that model, so the
 * model's search box calls go to the newest window. Showing the window with a position argument
 * recomputes the curve.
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
    /// Interaction logic for GreekPayOffWin.xaml
    /// </summary>
    public sealed partial class GreekPayOffWin : WindowBase
    {
        GreekPayOffViewModel greekPayOffVM;
        public GreekPayOffWin()
        {
            this.InitializeComponent();
            if (NorenStores.greekPayOffViewModel == null)
            {
                NorenStores.greekPayOffViewModel = new GreekPayOffViewModel();
            }
            NorenStores.greekPayOffViewModel.LinkView(this);
            this.greekPayOffVM = NorenStores.greekPayOffViewModel;
            this.DataContext = this.greekPayOffVM;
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
            // Only a PositionsItem with a non-zero net quantity triggers a recalculation; any
            // other argument leaves the previous curve.
            if (positionsItem != null && positionsItem != null && positionsItem.NetQty != 0) 
            {
                NorenStores.greekPayOffViewModel.CalculatePayOffGraph(positionsItem);
            }
        }
    }
}
