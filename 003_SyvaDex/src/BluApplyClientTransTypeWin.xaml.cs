/*
 * Hosts the dialog that applies a client or TransType to rows. The constructor creates the view
 * model, binds it, gives it this window and publishes it through NorenStores. Each show passes the
 * owner window, the full row collection, the selected rows and a client-mode flag to the view
 * model. On closing, the chosen scope is saved to settings, and the view model reads it back on
 * the next show.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.CodeView;
using MilaBex;
using SyreVex;
using NorenRTD;
using System.Collections.ObjectModel;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// BluApplyClientTransTypeWin.xaml 
    /// </summary>
    public sealed partial class BluApplyClientTransTypeWin : WindowBase
    {
        #region Public Data members
        private BluApplyClientTransTypeViewModel? _viewModel;
        #endregion

        #region C'tor
        public BluApplyClientTransTypeWin()
        {
            InitializeComponent();
            
            // No value is assigned to the field before this point, so a new view model is created
            // for each window.
            if (_viewModel == null)
            {
                _viewModel = new BluApplyClientTransTypeViewModel();            
            }            
            this.DataContext = _viewModel;
            _viewModel.Init(this);            
            NorenStores.bluApplyClientTransTypeViewModel = _viewModel;
            // The client search box is pointed at the shared client database, which the view
            // model's ValidateSelection and selected-id reads depend on.
            ClientBox.SetOkName(NorenStores.clientsDb);
        }
        #endregion

        public override void OnShowWindow(object[] UserControlObjs)
        {
            base.OnShowWindow(UserControlObjs);
            if (UserControlObjs == null || (UserControlObjs != null && UserControlObjs.Length == 0))
            {
                return;
            }
            // Four arguments are expected: the owner window, its full row collection, its selected
            // rows, and a value whose text bool.Parse reads, such as "True".
            var bluWin = UserControlObjs[0];
            var selected = UserControlObjs[1];
            var SelectedRow = UserControlObjs[2];
            bool isClientChecked = bool.Parse(UserControlObjs[3].ToString());
            // The check boxes and saved scope are set before Init supplies the rows.
            _viewModel.OnShowWindow(isClientChecked);
            // The owner's type picks the Init overload; the two collections are cast to the
            // matching row type. If the owner is neither type, the view model keeps the
            // collections from its previous Init.
            BluUploadWin bluWinTemp = bluWin as BluUploadWin;
            if (bluWinTemp != null)
            {
                _viewModel.Init((ObservableCollection<MultiLU_ItemData>)selected, bluWinTemp, (ObservableCollection<MultiLU_ItemData>)SelectedRow);
            }
            else if (bluWin is BasketOrderWindow)
            {
                _viewModel.Init((ObservableCollection<BasketItemData>)selected, bluWin as BasketOrderWindow, (ObservableCollection<BasketItemData>)SelectedRow);
            }
        }

        /// <summary>
        /// Saves the applies-to selection
        /// </summary>
        public override void WindowClosing()
        {
            base.WindowClosing();
            string order = string.Empty;


            // Same account is saved whenever neither all rows nor selected rows is checked, so it
            // is also what gets saved when no scope was chosen.
            if (_viewModel.IsAllCheck)
                order = UFTConstants.appliesto_1;
            else if (_viewModel.IsSelectedRow)
                order = UFTConstants.appliesto_2;
            else
                order = UFTConstants.appliesto_3;

            // The setting key is the appliesto_3 constant, matching the key the view model reads
            // in OnShowWindow.
            NorenStores.settingsStore.SetValue(UFTConstants.appliesto_3, order, string.Empty);
        }
    }
}
