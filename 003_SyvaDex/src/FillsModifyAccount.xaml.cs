/*
 * Lets a user move selected fills to another account, or reallocate them as a trade bust, from a
 * window backed by a view model that is kept in NorenStores and reused by every window instance.
 * OnShowWindow sets the mode and the clicked fill. Grid clicks toggle which fills are checked.
 * OnModifyFillsClick validates the destination account and sends one account-modify request per
 * checked fill through OrderBroker, and each reply is checked for error codes on the UI thread.
 */
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyvaDex
{
    public sealed partial class FillsModifyAccount : WindowBase
    {
        /// <summary>
        /// Shared view model taken from NorenStores, so fill lists, selections and mode survive
        /// between openings of this window.
        /// </summary>
        FillsModifyAccoutViewModel objWindowViewModel;

        public FillsModifyAccount()
        {
            InitializeComponent();
            // Created once and then reused, so every later window binds to the same instance and
            // state.
            if (NorenStores.fillsModifyAccountViewModel == null)
            {
                NorenStores.fillsModifyAccountViewModel = new FillsModifyAccoutViewModel();
            }
            objWindowViewModel = NorenStores.fillsModifyAccountViewModel;
            DataContext = objWindowViewModel;
            // Gives the view model a back reference, so OnToAccountChanged can read the selected
            // destination account from clientSearchBox.
            objWindowViewModel.SetWindow(this);
            // Starts the destination search box on the client currently selected in the entity
            // store.
            clientSearchBox.SetAccount(NorenStores.entityStore.GetSelectedClientId(), true, string.Empty);
            // Each change of destination account rebuilds the destination pcode list in the view
            // model.
            clientSearchBox.RegisterValueChangedAction(objWindowViewModel.OnToAccountChanged);
        }

        /// <summary>
        /// paramters[0] is the fill that was clicked (a FillBookItem or a FillBookItem). A
        /// second element, when present, must be a bool; it selects trade-bust mode, and any other
        /// type throws on the cast.
        /// </summary>
        public override void OnShowWindow(object[] paramters)
        {
            base.OnShowWindow(paramters);
            // With no arguments the window keeps whatever mode and fill the shared view model
            // already holds.
            if (paramters == null || (paramters != null && paramters.Length == 0))
                return;

            object obFills = paramters[0];

            if (paramters != null && paramters.Length > 1)
            {
                // Any second argument switches to trade-bust mode, even a false value, because
                // only the array length picks this branch.
                objWindowViewModel.IsTradeBust = (bool)paramters[1];
                // TitleName and ButtonContent receive resource key names produced by nameof, not
                // the resolved text.
                objWindowViewModel.TitleName = nameof(Res.strTradeBustAllocate);
                objWindowViewModel.ButtonContent = nameof(Res.strTradeBust);
            }
            else
            {
                objWindowViewModel.IsTradeBust = false;
                objWindowViewModel.TitleName = nameof(Res.strFillsAccModify);
                objWindowViewModel.ButtonContent = nameof(Res.strModifyfillAccount);
            }

            // The runtime type of the clicked fill decides which typed property is filled. That
            // property's setter also points CurrentFill at the same object, and OnModifyFillsClick
            // later branches on this type.
            if (obFills is UFT_Stores.FillBookItem fillBookItem)
            {
                objWindowViewModel.CurrentFill = fillBookItem;
                objWindowViewModel.FillItem = fillBookItem;
            }
            else if (obFills is FillBookItem cntFillBookItem)
            {
                objWindowViewModel.CurrentFill = cntFillBookItem;
                objWindowViewModel.CNTFill = cntFillBookItem;
            }
            else
                objWindowViewModel.CurrentFill = null;

            // The destination account and its pcode selection are cleared on every show, so a new
            // choice is required each time.
            clientSearchBox.ClearAndFocussed();
            objWindowViewModel.ToAccPcode.Clear();
            objWindowViewModel.selectedToPcode = string.Empty;
            pcodeTo.SelectedItem = null;
        }

        /// <summary>
        /// Sends one account-modify request for each checked fill in FillsModifyList, unless
        /// validation stops it first.
        /// </summary>
        private void OnModifyFillsClick(object sender, RoutedEventArgs e)
        {
            OraFillModCanParams objRootModifyParam;
            string message = string.Empty;

            // An empty list stops here with a message that matches the current mode.
            if (objWindowViewModel.FillsModifyList.Count == 0)
            {
                if (objWindowViewModel.IsTradeBust)
                    UFT_Helper.ShowMessageBox(this, nameof(Res.strEditAccthdr), nameof(Res.strSelectOneTradeBust), NorenConstants.IconType.Info);
                else
                    UFT_Helper.ShowMessageBox(this, nameof(Res.strEditAccthdr), nameof(Res.strSelectOneFills), NorenConstants.IconType.Info);
                return;
            }

            // Returns false when the destination selection is not acceptable, and then nothing is
            // sent.
            var msg = clientSearchBox.ValidateSelection(this);

            if (!msg)
                return;

            // Account restrictions on the destination are checked before any request is built.
            if (!DataValidator.CheckAccountRestriction(clientSearchBox.__getSelectedViewId(), out string sACValMsg, true))
                return;

            try
            {
                objRootModifyParam = new OraFillModCanParams();

                // A UFT_Stores.FillBookItem current fill takes its order number and fill id from
                // each checked list entry.
                if (objWindowViewModel.CurrentFill is UFT_Stores.FillBookItem)
                {
                    foreach (UFT_Stores.FillBookItem objFills in objWindowViewModel.FillsModifyList)
                    {
                        if (objFills.CheckState)
                        {
                            // OrderNumber must parse as an unsigned 64-bit number. A parse failure
                            // reaches the catch below after any earlier fills in the loop were
                            // already sent.
                            objRootModifyParam.NorenOrdNum = ulong.Parse(objFills.OrderNumber);
                            objRootModifyParam.FillId = objFills.FillId;
                            objRootModifyParam.AcctId = clientSearchBox.__getSelectedViewId();
                            objRootModifyParam.OrdSrc = UFTConstants.strOrderSource;

                            // A fill whose account is already the destination stops the whole loop
                            // with an error. Requests sent for fills earlier in the loop are not
                            // undone.
                            if (objRootModifyParam.AcctId == objFills.Account)
                            {
                                UFT_Helper.ShowMessageBox(this, nameof(Res.strEditAccthdr), nameof(Res.strModifyAccountSentError), NorenConstants.IconType.Info);
                                return;
                            }

                            // The log message names the account of the clicked fill (FillItem) as
                            // the source, not the account of the fill in this iteration.
                            if (objWindowViewModel.IsTradeBust)
                                message = string.Format(Res.strTradeBustAllocSuccMsg, objWindowViewModel.FillItem.Account, objRootModifyParam.AcctId);
                            else
                                message = string.Format(Res.strModifyAccountSuccMsg, objWindowViewModel.FillItem.Account, objRootModifyParam.AcctId);

                            // The log entry is written before the request is sent, whatever the
                            // reply turns out to be.
                            NotifyManager.NotifyLog(message, true);

                            // The IsTradeBust flag goes with the request, and replies arrive at
                            // OnOrderAccountModifyResponse.
                            OrderBroker.SendFillAccountModify(OnOrderAccountModifyResponse, objRootModifyParam, objWindowViewModel.IsTradeBust);
                        }
                    }
                }
                else
                {
                    // With the other fill type the request data comes from CNTFill, so a missing
                    // CNTFill stops here.
                    if (objWindowViewModel.CNTFill == null)
                    {
                        UFT_Helper.ShowMessageBox(this, nameof(Res.strEditAccthdr), nameof(Res.strSelectOneFills), NorenConstants.IconType.Info);
                        return;
                    }

                    foreach (UFT_Stores.FillBookItem objFills in objWindowViewModel.FillsModifyList)
                    {
                        if (objFills.CheckState)
                        {
                            // Order number, fill id and account come from CNTFill. The checked
                            // state of each list entry only decides whether a request is sent on
                            // that pass.
                            objRootModifyParam.NorenOrdNum = ulong.Parse(objWindowViewModel.CNTFill.OrderNumber);
                            objRootModifyParam.FillId = objWindowViewModel.CNTFill.FillId;
                            objRootModifyParam.AcctId = clientSearchBox.__getSelectedViewId();
                            objRootModifyParam.OrdSrc = UFTConstants.strOrderSource;

                            if (objRootModifyParam.AcctId == objWindowViewModel.CNTFill.Account)
                            {
                                UFT_Helper.ShowMessageBox(this, nameof(Res.strEditAccthdr), nameof(Res.strModifyAccountSentError), NorenConstants.IconType.Info);
                                return;
                            }

                            message = string.Format(Res.strModifyAccountSuccMsg, objWindowViewModel.CNTFill.Account, objRootModifyParam.AcctId);
                            NotifyManager.NotifyLog(message, true);

                            OrderBroker.SendFillAccountModify(OnOrderAccountModifyResponse, objRootModifyParam, objWindowViewModel.IsTradeBust);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the handler ends without a message box.
                UFT_Helper.LogException(ex);
                return;
            }
        }

        /// <summary>
        /// Reply callback for account-modify requests. It runs its work synchronously on the UI
        /// dispatcher, so message boxes and bound state are touched only on that thread.
        /// </summary>
        public void OnOrderAccountModifyResponse(IExtensible sender, bool isPosiResponse, byte[] resVal, byte[] trailerVal)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Only positive replies have their trailer checked for error codes. Negative
                // replies are dropped without any notice.
                if (isPosiResponse)
                    NorenUtils.CheckForErrCode(trailerVal, nameof(Res.strCnclOrd));
            });
        }

        #region Private Methods

        /// <summary>
        /// Toggles a fill's checked state when any cell in the first visible column is clicked, so
        /// checking happens on mouse-down before the grid runs its own handling.
        /// </summary>
        private void OnGridPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The sender must be a UFT_DataGrid whose View is a UFT_DgTableView, since the casts
            // assume both.
            var hitInfo = ((UFT_DgTableView)(sender as UFT_DataGrid).View).CalcHitInfo(e.OriginalSource as System.Windows.DependencyObject);

            if (hitInfo.HitTest == TableViewHitTest.RowCell)
            {
                // Clicks in any other column, or outside row cells, leave the check state alone.
                if (hitInfo.Column.ActualVisibleIndex == 0)
                {
                    objWindowViewModel.SelectedItem = (sender as UFT_DataGrid).GetRow(hitInfo.RowHandle) as UFT_Stores.FillBookItem;
                    if (objWindowViewModel.SelectedItem != null)
                    {
                        // Fills flagged IsAggrBlu cannot be toggled. Instead an error box titled
                        // with the basket order number is shown, worded for the current mode.
                        if (objWindowViewModel.SelectedItem.IsAggrBlu)
                        {
                            if (objWindowViewModel.IsTradeBust)
                                UFT_Helper.ShowMessageBox(null, UFTConstants.strBasketOrderNumber + objWindowViewModel.SelectedItem.BasketOrdId, nameof(Res.strTradebustPop), NorenConstants.IconType.Error);
                            else
                                UFT_Helper.ShowMessageBox(null, UFTConstants.strBasketOrderNumber + objWindowViewModel.SelectedItem.BasketOrdId, nameof(Res.strBtnFillModifyMsg), NorenConstants.IconType.Error);
                        }
                        else
                            objWindowViewModel.SelectedItem.CheckState = !objWindowViewModel.SelectedItem.CheckState;
                    }
                }
            }
        }

        #endregion
    }
}
