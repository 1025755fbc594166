/*
 * Hosts the combined payoff view. All instances share one GreekSumPayOffViewModel kept in
 * NorenStores, created on first construction and relinked to the newest window. Showing the window
 * only runs the base behaviour; columns and rows are filled by calling the shared model's methods.
 */
using DevExpress.Xpf.Grid;
using FontAwesome.Sharp;
using NorenBluApi;
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Converters;
using System.Windows.Data;
using CustomControls = SyvaDex.CustomControls;
using Binding = System.Windows.Data.Binding;
using ComboBox = System.Windows.Controls.ComboBox;
using Control = System.Windows.Controls.Control;
using ContextMenu = System.Windows.Controls.ContextMenu;
using datagrid = DevExpress.Xpf.Grid.GridControl;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for GreekSumPayOffWin.xaml
    /// </summary>
    public sealed partial class GreekSumPayOffWin : WindowBase
    {
        GreekSumPayOffViewModel greekSumPayOffVM;
        public GreekSumPayOffWin()
        {
            this.InitializeComponent();
            if (NorenStores.greekSumPayOffViewModel == null)
            {
                NorenStores.greekSumPayOffViewModel = new GreekSumPayOffViewModel();
            }
            NorenStores.greekSumPayOffViewModel.LinkView(this);
            this.greekSumPayOffVM = NorenStores.greekSumPayOffViewModel;
            this.DataContext = this.greekSumPayOffVM;
        }
        /// <summary>
        /// Arguments are not inspected here, so the table keeps its current contents.
        /// </summary>
        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
        }
    }
}
