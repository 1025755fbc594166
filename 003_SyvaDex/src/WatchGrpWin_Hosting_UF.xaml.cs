/*
 * Hosts a window bound to a single WatchGrpWinViewModel kept in NorenStores, so every instance of
 * the window shares the same state. The constructor binds that model, asks for group colours if
 * none are loaded, and builds an AddScripControl into gd_Add. OnShowWindow runs on each show and
 * either sets focus or hands items passed from a market watch to the model. A flag limits the
 * config step to the first show, and row double-clicks are forwarded to the model.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class WatchGrpWin : WindowBase
    {        
        #region Public Members
        #region Property Declaration

        public AddScripControl addScrip_Ctrl;
        public WatchGrpWinViewModel _stores;

        #endregion

        #region Windows Method

        //
        // Constructor(s).
        //
        public WatchGrpWin()
        {
            InitializeComponent();

            // The view model is created on the first construction only; later windows reuse it and
            // its lists.
            if (NorenStores.watchGrpWinViewModel == null)
            {
                NorenStores.watchGrpWinViewModel = new WatchGrpWinViewModel();
            }

            DataContext = _stores = NorenStores.watchGrpWinViewModel;

            // Runs on each construction so the shared view model points at the newest window.
            _stores.SetWin(this);

            //
            // Populating Grp colors from config.
            //
            if (MarketWatchStore.MWS_Colors.Count == 0)
            {
                // The request goes out only while MWS_Colors is empty, and
                // MarketWatchStore.OnGroupColorsResponse handles the reply.
                ReqBroker.GetConfigData(new OnResponse(MarketWatchStore.OnGroupColorsResponse),
                                                                        NorenConstants.API_NAMES.SaveGroupDetails,
                                                                        NorenConstants.REQTYPE.User,
                                                                        string.Empty);
            }

            // The control is built with the false flags below and given minimum widths before it
            // is added to gd_Add.
            addScrip_Ctrl = new(false);
            addScrip_Ctrl.SetExchanges(false);
            addScrip_Ctrl.SetAccountDetails(false);
            addScrip_Ctrl.SetOrderPlacementControl(false);
            addScrip_Ctrl.SetExchangeControl();
            addScrip_Ctrl.SetTradingSymComboControl();
            addScrip_Ctrl.SetTradingSymTextBoxControl();
            addScrip_Ctrl.SetExpirydatePicker();

            addScrip_Ctrl.cbExpiryDate.Width = 65;
            addScrip_Ctrl.cmbBox_TsymCombo.MinWidth = 75;
            addScrip_Ctrl.tBox_TsymText.MinWidth = 150;
            addScrip_Ctrl.sEdit_Qty.MinWidth = 70;
            gd_Add.Children.Add(addScrip_Ctrl);
        }

        #endregion
        #endregion

        #region Private Members

        #region Fields
        /// <summary>
        /// True until the first OnShowWindow call reaches its end, so the config step below runs on
        /// the first show only.
        /// </summary>
        private bool _UPD_LIST_ON_FIRST_SHOWWIN = true;

        public static string RoleKey => "WatchGrp_LAY";
        #endregion

        #region Windows Method

        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);

            _stores?.OnLoading();

            txtBox_WatchGrpName.Focus();

            // With no arguments the first group row is focused, if there is one. With exactly two,
            // the pair goes to the view model. Any other count skips both branches.
            if (args == null || (args != null && args.Length == 0))
            {
                if (_stores.GrpNamesList?.Count > 0)
                {
                    tv_WatchGrpNames.FocusedRowHandle = dg_WatchGrpNames.GetRowHandleByListIndex(0);
                }

                dg_WatchGrpNames.Focus();
            }
            else if (args.Length == 2)
            {
                _stores.GetMultiSelectedMwatchItemsFromMwatch(args[0], args[1]);
            }

            if (_UPD_LIST_ON_FIRST_SHOWWIN)
            {
                // OnConfigHidden runs only when the user's IsTreeExpr is on and the view model
                // reports that the index-pairs file exists.
                if (NorenStores.userData.IsTreeExpr && _stores.IfIndexPairsFileExists())
                {
                    _stores.OnConfigHidden();
                }

                _UPD_LIST_ON_FIRST_SHOWWIN = false;
            }
        }

        //
        // tv_WatchGrpNames_RowDoubleClick() is Called by XAML Event.
        //
        private void tv_WatchGrpNames_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            _stores.DefBtnClk();
        }
        private void tv_WatchGroup_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            _stores.ActivatePreDefGrpFunc();
        }
        #endregion
        #endregion
    }
}
