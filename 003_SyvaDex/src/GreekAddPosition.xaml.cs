/*
 * Window that loads a position into a view model held in NorenStores and shared by every instance.
 * The constructor creates that view model on first use and attaches the current window to it.
 * OnShowWindow then passes the position and optional text from its arguments to LoadPosition.
 */
using DevExpress.Xpf.Grid;
using SyreVex;
using System.Windows;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class GreekAddPosition : WindowBase
    {
        private GreekAddPositionViewModel viewModel;
        public GreekAddPosition()
        {
            InitializeComponent();            
            if (NorenStores.greekAddPositionViewModel == null)
            {
                NorenStores.greekAddPositionViewModel = new GreekAddPositionViewModel();
            }
            NorenStores.greekAddPositionViewModel.SetView(this);
            viewModel = NorenStores.greekAddPositionViewModel;

            scripSearchBox.SetOkName(NorenStores.scripsDb);
            scripSearchBox.SetSymbolNameSearch();

            DataContext = viewModel;
        }        
        /// <summary>
        /// Expects a PositionsItem first and optional text second, converted with ToString. Null or
        /// empty data, or a first item of another type, loads nothing.
        /// </summary>
        public override void OnShowWindow(params object[]? data)
        {
            base.OnShowWindow(data);
            string? txt = string.Empty;
            if (data == null || (data != null && data.Length == 0))
            {
                return;
            }

            object obj = data[0];
            if (data.Length > 1)
            {
                txt = data[1].ToString();
            }

            if (obj is PositionsItem positionsItem && obj != null)
            {
                NorenStores.greekAddPositionViewModel.LoadPosition(positionsItem, txt);
            }
        }
    }
}
