/*
 * Closes trading positions, either one at a time with confirmation prompts or in a batch with a
 * single summary confirmation. It checks the inputs and works out how much of each position is
 * still open from net buys, net sells and pending orders. It can scale that amount by a percentage
 * or cap it with a custom quantity, rounded down to whole lots, and then sends the close request
 * through UFT_Helper. MsvPos runs on the WPF dispatcher; for each position it stores its arguments
 * through SaveExitState before calling ExitBuyPosition or ExitSellPosition, so
 * OnIgnoreOpenOrdersChanged can rerun the same exit when the popup's check box changes. MsMkt runs
 * synchronously, computes quantities inline, returns whether any close was requested, and
 * schedules the refresh callback through UpdateTradeBook.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using MilaBex;
using static MilaBex.NorenConstants;
using static MilaBex.UFT_Convertor;
using SyvaDex.UFT_Stores;
using SyvaDex.Windows;

namespace SyvaDex
{
    internal sealed partial class PosActUtill
    {
        /// <summary>
        /// Input controls that receive focus when a computed quantity or percentage is rejected.
        /// The percentage box is called with ?. and may be null, but GetExitQty calls Focus on the
        /// two quantity boxes directly, so they must be non-null whenever that path can show a
        /// warning.
        /// </summary>
        UIElement m_CustQtyTxtBx, m_PresetQtyTxtBx, m_CustPctTxtBx;
        /// <summary>
        /// Refresh callback run after each close request: directly in ExitBuyPosition and
        /// ExitSellPosition, and through UpdateTradeBook on a timer in MsMkt. It may be null.
        /// </summary>
        Action m_AsyncUpdateAction;

        /// <summary>
        /// Snapshot of the exit being processed. SaveExitState writes it and
        /// OnIgnoreOpenOrdersChanged reads it to repeat that exit with a different
        /// ignore-open-orders choice. ResetState clears it at the start of every MsvPos run.
        /// </summary>
        MarketWatchItem _CurrMktItm;
        PositionsItem _CurrPosItm;
        UFT_Popup msgPopup;
        long _PresetQty, _CustomQty, _OrderQty;
        bool _IsQtyExitCheckReqd, _CopyToSpecifedAccounts, _CalledFromLongClick;
        /// <summary>
        /// _IsExitInProgress is true only while an exit method runs from the MsvPos loop, so
        /// check-box changes outside that window do nothing. _IsPosNetSell chooses which exit
        /// method is rerun.
        /// </summary>
        bool _IsPosNetSell, _IsExitInProgress;
        /// <summary>
        /// _SelectedAccount supplies both the account suffix in confirmation messages and the
        /// account passed with the close request. _CustPercentage is passed on as unparsed text.
        /// </summary>
        string _SelectedAccount, _CustPercentage;
        /// <summary>
        /// ResetState sets both flags to false. _UsePercentage makes GetExitQty read presetQty as a
        /// percentage and is sent negated to SendRMSSquareOff.
        /// </summary>
        bool _OrderOption, _UsePercentage;

        /// <summary>
        /// Only keeps the controls and the callback; no position state exists until MsvPos runs.
        /// </summary>
        public PosActUtill(UIElement custQty, UIElement presetQty, UIElement custPct, Action handleUpdateAction)
        {
            m_CustQtyTxtBx = custQty;
            m_PresetQtyTxtBx = presetQty;
            m_CustPctTxtBx = custPct;
            m_AsyncUpdateAction = handleUpdateAction;
        }
        /// <summary>
        /// Clears every per-exit field so values from an earlier MsvPos call cannot leak into the
        /// new call's messages or check-box reruns.
        /// </summary>
        void ResetState()
        {
            _CurrMktItm = null;
            _CurrPosItm = null;
            _PresetQty = 0;
            _CustomQty = 0;
            _OrderQty = 0;
            _IsQtyExitCheckReqd = false;
            _CopyToSpecifedAccounts = false;
            _CalledFromLongClick = false;
            _IsPosNetSell = false;
            _IsExitInProgress = false;
            _SelectedAccount = null;
            _CustPercentage = null;
            _OrderOption = false;
            _UsePercentage = false;
        }
        /// <summary>
        /// Queues a close of the given positions on the UI dispatcher and returns at once; the
        /// outcome shows up only as message boxes and refresh callbacks. A string calledFrom marks
        /// a long-press call and also serves as the key used to find the matching scrip on another
        /// exchange.
        /// </summary>
        public void MsvPos(object calledFrom, string customQty, string presetQty, string acctsInfo, string custPct, bool usePresetQty,
            bool copyToSpecifedAccounts, ObservableCollection<PositionsItem> pos)
        {
            // Validation, popups and field updates all run later on the dispatcher thread, so
            // nothing has been checked yet when MsvPos returns.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                ResetState();
                bool CALLEDFROM_LONGPRESS = false;
                MarketWatchItem m_mwItem = null;
                string wlKey = null;
                // A calledFrom that is not a string, including null, leaves wlKey null and the
                // long-press flag false, so each position's own market item is used.
                if (calledFrom != null && calledFrom is string)
                {
                    wlKey = calledFrom as string;
                    CALLEDFROM_LONGPRESS = true;
                }
                _SelectedAccount = acctsInfo;
                // NullStr stands for no account chosen, and a selection containing NetPositions is
                // an aggregate; either one stops the run, because the exit must target a single
                // account.
                if (_SelectedAccount.Equals(NorenConstants.NullStr) || _SelectedAccount.Contains(NorenConstants.NetPositions))
                {
                    UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.SelectSingleAccountMsg, IconType.Error);
                    return;
                }
                bool copyToAccts = copyToSpecifedAccounts;
                long orderQty = 0;
                // The custom quantity is always parsed, while the preset stays 0 when its text is
                // empty. usePresetQty decides per position which of the two becomes orderQty.
                long lCustomQty = UFT_Convertor.GetLongValue(customQty);
                long lPresetQty = 0;
                if (!string.IsNullOrEmpty(presetQty))
                {
                    lPresetQty = UFT_Convertor.GetLongValue(presetQty);
                }

                // Rebuilds the list with short positions (NetQty < 0) first, then long, then flat,
                // so shorts are processed first. Each item matches exactly one pass, so nothing is
                // duplicated or dropped. For example, NetQty 10, -5, 0 becomes -5, 10, 0.
                List<PositionsItem> posList = new List<PositionsItem>();
                if (pos != null)
                {
                    foreach (var item in pos)
                    {
                        if (item.NetQty < 0)
                            posList.Add(item);
                    }
                    foreach (var item in pos)
                    {
                        if (item.NetQty > 0)
                            posList.Add(item);
                    }
                    foreach (var item in pos)
                    {
                        if (item.NetQty == 0)
                            posList.Add(item);
                    }
                }
                // Reached when pos is null or empty.
                if (posList == null || (posList != null && posList.Count == 0))
                {
                    UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.NoPositionsToExitMsg, IconType.Error);
                    return;
                }
                // Kept as raw text for the close request; it is parsed only for the range check
                // below.
                this._CustPercentage = custPct;

                double dPrcnt = UFT_Convertor.GetDoubleValue(custPct);
                // Accepts 0 to 100 inclusive. A value of 150 or -1 moves focus to the percentage
                // box and stops the whole run.
                if (dPrcnt > 100 || dPrcnt < 0)
                {
                    m_CustPctTxtBx?.Focus();
                    UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.InvalidPercentageMsg, IconType.Error);
                    return;
                }

                // With a single position, every step prompts or warns on its own. With several
                // positions, one summary confirmation replaces the per-position prompts, and
                // positions with nothing to exit are skipped silently.
                bool qtyCheckReqd = true;
                if (posList.Count > 1)
                {
                    qtyCheckReqd = false;
                    // Counts only positions that are not flat, and the count goes into the
                    // summary. For example, NetQty 10, -5, 0 gives 2.
                    int numExits = 0;
                    foreach (var item in posList)
                    {
                        if (item.NetQty != 0)
                            numExits++;
                    }
                    if (numExits == 0)
                    {
                        UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.NoQtyToExitMsg, IconType.Error);
                        return;
                    }
                    int confirmRes = -1;
                    // Pre-fills the summary dialog's ignore-open-orders box from settings. On
                    // confirmation the box state is saved back, so every per-position popup in the
                    // loop starts from that choice. Any result other than 1 cancels and leaves the
                    // setting unchanged.
                    bool ignoreOpenOrders = NorenStores.settingsStore.GetValue(UFTConstants.ExitIgnoreOpenOrdersKey, false);
                    UFT_Popup confirmPopup = new UFT_Popup();
                    confirmPopup.SetCheckOption(NorenConstants.IgnoreOpenOrdersText, ignoreOpenOrders);
                    string msg = string.Concat(NorenConstants.ExitCountPrefix, numExits.ToString(), NorenConstants.ExitCountSuffix);
                    confirmPopup.ShowMessage(null, NorenConstants.ResInfo.ConfirmOrdersMsg, msg, ref confirmRes,
                        MsgBoxButtons.YesNo, IconType.Question, true, string.Empty);
                    if (confirmRes != 1)
                        return;
                    NorenStores.settingsStore.SetValue(UFTConstants.ExitIgnoreOpenOrdersKey, confirmPopup.GetCheckOption(), false);
                }

                foreach (var posItm in posList)
                {
                    // Positions whose product matches the converted NetCover or NetSell product
                    // are never exited here. Only a single-position run shows why.
                    if (posItm.Product == ExchProd_Data.ConvertProduct(NorenConstants.NetCover, UFTDataForm.ComonOrds) ||
                        posItm.Product == ExchProd_Data.ConvertProduct(NorenConstants.NetSell, UFTDataForm.ComonOrds))
                    {
                        if (qtyCheckReqd)
                        {
                            string msg = string.Format(NorenConstants.ProductExitNotAllowedFmt, posItm.Product);
                            UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, msg, IconType.Warning);
                        }
                        continue;
                    }

                    // With a key, the market item for this position is looked up on that exchange.
                    // Without one, m_mwItem stays null and the exit methods fall back to the
                    // position's own item.
                    if (wlKey != null)
                    {
                        m_mwItem = ScripsStore.GetPeerOnExch(posItm.UniqueKey, wlKey);
                    }
                    // Each position gets a new popup whose check box starts from the stored
                    // setting and whose change handler reruns the exit from the saved fields.
                    bool ignoreOpen = NorenStores.settingsStore.GetValue(UFTConstants.ExitIgnoreOpenOrdersKey, false);
                    UFT_Popup exitPopup = new UFT_Popup();
                    exitPopup.SetCheckOption(NorenConstants.IgnoreOpenOrdersText, ignoreOpen);
                    exitPopup.SetCheckedChanged(OnIgnoreOpenOrdersChanged);
                    // orderQty is the raw preset or custom value, not the computed exit quantity;
                    // it is what the close request carries.
                    if (usePresetQty)
                        orderQty = lPresetQty;
                    else
                        orderQty = lCustomQty;

                    // SaveExitState must run before the exit call, with _IsExitInProgress set, so
                    // a check-box change inside that exit's popup reruns the same position. The
                    // flag is cleared afterwards so later changes are ignored.
                    if (posItm.NetQty > 0)
                    {
                        _IsPosNetSell = false;
                        _IsExitInProgress = true;
                        SaveExitState(posItm, m_mwItem, exitPopup, lPresetQty, lCustomQty, orderQty, qtyCheckReqd, copyToAccts, CALLEDFROM_LONGPRESS);
                        ExitBuyPosition(posItm, m_mwItem, exitPopup, ignoreOpen, lPresetQty, lCustomQty, orderQty, qtyCheckReqd, copyToAccts, CALLEDFROM_LONGPRESS);
                        _IsExitInProgress = false;
                    }
                    else if (posItm.NetQty < 0)
                    {
                        _IsPosNetSell = true;
                        _IsExitInProgress = true;
                        SaveExitState(posItm, m_mwItem, exitPopup, lPresetQty, lCustomQty, orderQty, qtyCheckReqd, copyToAccts, CALLEDFROM_LONGPRESS);
                        ExitSellPosition(posItm, m_mwItem, exitPopup, ignoreOpen, lPresetQty, lCustomQty, orderQty, qtyCheckReqd, copyToAccts, CALLEDFROM_LONGPRESS);
                        _IsExitInProgress = false;
                    }
                    else
                    {
                        // A flat position is skipped silently in batch mode and reported in single
                        // mode. Either way, the setting write at the end of the loop is skipped.
                        if (!qtyCheckReqd)
                            continue;
                        UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.NoQtyToExitMsg, IconType.Error);
                        continue;
                    }
                    // Saves the popup's check box after each long or short exit, so the next
                    // position's popup starts with the latest choice.
                    NorenStores.settingsStore.SetValue(UFTConstants.ExitIgnoreOpenOrdersKey, exitPopup.GetCheckOption(), false);
                }
            });
        }

        /// <summary>
        /// Check-box handler attached to each exit popup. It reruns the exit method chosen by
        /// _IsPosNetSell with the saved snapshot, replacing only the ignore flag, which changes the
        /// available quantity.
        /// </summary>
        void OnIgnoreOpenOrdersChanged(bool ignoreOpenOrders)
        {
            if (_IsExitInProgress)
            {
                if (_IsPosNetSell)
                {
                    ExitSellPosition(_CurrPosItm, _CurrMktItm, msgPopup, ignoreOpenOrders, _PresetQty, _CustomQty, _OrderQty,
                        _IsQtyExitCheckReqd, _CopyToSpecifedAccounts, _CalledFromLongClick);
                    return;
                }
                ExitBuyPosition(_CurrPosItm, _CurrMktItm, msgPopup, ignoreOpenOrders, _PresetQty, _CustomQty, _OrderQty,
                    _IsQtyExitCheckReqd, _CopyToSpecifedAccounts, _CalledFromLongClick);
            }
        }

        /// <summary>
        /// Copies one position's arguments into fields. Together with _IsExitInProgress, this is
        /// the only way OnIgnoreOpenOrdersChanged gets them.
        /// </summary>
        void SaveExitState(PositionsItem posItm, MarketWatchItem mwItem, UFT_Popup popup, long presetQty, long customQty, long orderQty,
            bool qtyCheckReqd, bool copyToAccts, bool calledFromLongPress)
        {
            _CurrPosItm = posItm;
            _CurrMktItm = mwItem;
            msgPopup = popup;
            _PresetQty = presetQty;
            _CustomQty = customQty;
            _OrderQty = orderQty;
            _IsQtyExitCheckReqd = qtyCheckReqd;
            _CopyToSpecifedAccounts = copyToAccts;
            _CalledFromLongClick = calledFromLongPress;
        }

        /// <summary>
        /// Closes a long position. The open amount is net buys minus net sells, also minus pending
        /// sells unless open orders are ignored. A nonzero amount is adjusted by GetExitQty, and a
        /// zero result from it ends the call silently. The computed amount is used only for the
        /// displayed quantity and the positive check; the request itself carries orderQty and
        /// _CustPercentage.
        /// </summary>
        void ExitBuyPosition(PositionsItem posItm, MarketWatchItem mwItem, UFT_Popup popup, bool ignoreOpenOrders, long presetQty, long customQty,
            long orderQty, bool qtyCheckReqd, bool copyToAccts, bool calledFromLongPress)
        {
            int confirmRes = -1;
            long exitQty = 0;
            // Example: NetBuyQty 500, NetSellQty 100, OpenSellQty 150 gives 250; ignoring open
            // orders gives 400.
            if (ignoreOpenOrders)
                exitQty = posItm.NetBuyQty - posItm.NetSellQty;
            else
                exitQty = posItm.NetBuyQty - (posItm.NetSellQty + posItm.OpenSellQty);

            // A zero amount skips adjustment and falls through to the no-quantity branch below. A
            // negative amount, where pending sells exceed what is left, is still passed to
            // GetExitQty.
            if (exitQty != 0)
            {
                exitQty = GetExitQty(posItm, mwItem, exitQty, presetQty, customQty, qtyCheckReqd);
                if (exitQty == 0)
                    return;
            }

            long dispQty = 0;
            string tradingSymbol = null;
            // The symbol and display conversion come from the peer item when one was found,
            // otherwise from the position's own market item.
            if (mwItem == null)
            {
                tradingSymbol = posItm.TradingSymbol;
                dispQty = UFT_Convertor.GetDisplayQty(exitQty, posItm.mwItem.ScripInfo);
            }
            else
            {
                tradingSymbol = mwItem.Trading_Symbol;
                dispQty = UFT_Convertor.GetDisplayQty(exitQty, mwItem.ScripInfo);
            }

            // In single mode the user must confirm a message with the symbol, display quantity
            // and, if set, the account; in batch mode the request is sent straight away. Only a
            // result of 1 counts as confirmation.
            if (exitQty > 0)
            {
                if (qtyCheckReqd)
                {
                    string msg;
                    if (string.IsNullOrEmpty(_SelectedAccount) || _SelectedAccount.Equals(NorenConstants.NullStr))
                        msg = NorenConstants.ExitBuyMsg + tradingSymbol + NorenConstants.ResInfo.QtyIs + dispQty.ToString() +
                            NorenConstants.ResInfo.CloseBracket;
                    else
                        msg = NorenConstants.ExitBuyMsg + tradingSymbol + NorenConstants.ResInfo.QtyIs + dispQty.ToString() +
                            NorenConstants.AccountSuffix + _SelectedAccount + NorenConstants.ResInfo.CloseBracket;
                    popup.ShowMessage(null, NorenConstants.ResInfo.ConfirmOrdersMsg, msg, ref confirmRes,
                        MsgBoxButtons.YesNo, IconType.Question, true, string.Empty);
                }
                if (!qtyCheckReqd || confirmRes == 1)
                {
                    string acct = null;
                    if (!string.IsNullOrEmpty(_SelectedAccount) || !_SelectedAccount.Equals(NorenConstants.NullStr))
                        acct = _SelectedAccount;
                    // The arguments are, in order: copy flag, order option, the popup's current
                    // check-box state, the inverse of percentage mode, false, long-press flag,
                    // position, raw order quantity, percentage text, peer item (may be null) and
                    // account.
                    UFT_Helper.SendRMSSquareOff(copyToAccts, _OrderOption, popup.GetCheckOption(), !_UsePercentage, false, calledFromLongPress,
                        posItm, orderQty, _CustPercentage, mwItem, acct);
                    m_AsyncUpdateAction?.Invoke();
                    return;
                }
            }
            else if (qtyCheckReqd)
            {
                // With nothing left to close in single mode, an OK notice is shown. A result of 1
                // from it still sends the request with orderQty and triggers a refresh. In batch
                // mode this case does nothing.
                popup.ShowMessage(null, NorenConstants.ResInfo.InfoText, NorenConstants.NoBuyQtyToExitMsg, ref confirmRes,
                    MsgBoxButtons.OK, IconType.Warning, true, string.Empty);
                if (confirmRes == 1)
                {
                    string acct = null;
                    if (!string.IsNullOrEmpty(_SelectedAccount) || !_SelectedAccount.Equals(NorenConstants.NullStr))
                        acct = _SelectedAccount;
                    UFT_Helper.SendRMSSquareOff(copyToAccts, _OrderOption, popup.GetCheckOption(), !_UsePercentage, false, calledFromLongPress,
                        posItm, orderQty, _CustPercentage, mwItem, acct);
                    m_AsyncUpdateAction?.Invoke();
                }
                return;
            }
        }

        /// <summary>
        /// Mirror of ExitBuyPosition for short positions: the open amount is net sells minus net
        /// buys, also minus pending buys unless ignored. Unlike the long path, the display quantity
        /// always uses the position's own market item, while the symbol still prefers the peer
        /// item.
        /// </summary>
        void ExitSellPosition(PositionsItem posItm, MarketWatchItem mwItem, UFT_Popup popup, bool ignoreOpenOrders, long presetQty, long customQty,
            long orderQty, bool qtyCheckReqd, bool copyToAccts, bool calledFromLongPress)
        {
            int confirmRes = -1;
            long exitQty = 0;
            // Example: NetSellQty 300, NetBuyQty 50, OpenBuyQty 100 gives 150; ignoring open
            // orders gives 250.
            if (ignoreOpenOrders)
                exitQty = posItm.NetSellQty - posItm.NetBuyQty;
            else
                exitQty = posItm.NetSellQty - (posItm.NetBuyQty + posItm.OpenBuyQty);

            if (exitQty != 0)
            {
                exitQty = GetExitQty(posItm, mwItem, exitQty, presetQty, customQty, qtyCheckReqd);
                if (exitQty == 0)
                    return;
            }

            long dispQty = UFT_Convertor.GetDisplayQty(exitQty, posItm.mwItem.ScripInfo);
            string tradingSymbol = null;
            if (mwItem == null)
                tradingSymbol = posItm.TradingSymbol;
            else
                tradingSymbol = mwItem.Trading_Symbol;

            if (exitQty > 0)
            {
                if (qtyCheckReqd)
                {
                    string msg;
                    if (string.IsNullOrEmpty(_SelectedAccount) || _SelectedAccount.Equals(NorenConstants.NullStr))
                        msg = NorenConstants.ExitSellMsg + tradingSymbol + NorenConstants.ResInfo.QtyIs + dispQty.ToString() +
                            NorenConstants.ResInfo.CloseBracket;
                    else
                        msg = NorenConstants.ExitSellMsg + tradingSymbol + NorenConstants.ResInfo.QtyIs + dispQty.ToString() +
                            NorenConstants.AccountSuffix + _SelectedAccount + NorenConstants.ResInfo.CloseBracket;
                    popup.ShowMessage(null, NorenConstants.ResInfo.ConfirmOrdersMsg, msg, ref confirmRes,
                        MsgBoxButtons.YesNo, IconType.Question, true, string.Empty);
                }
                if (!qtyCheckReqd || confirmRes == 1)
                {
                    string acct = null;
                    if (!string.IsNullOrEmpty(_SelectedAccount) || !_SelectedAccount.Equals(NorenConstants.NullStr))
                        acct = _SelectedAccount;
                    UFT_Helper.SendRMSSquareOff(copyToAccts, _OrderOption, popup.GetCheckOption(), !_UsePercentage, false, calledFromLongPress,
                        posItm, orderQty, _CustPercentage, mwItem, acct);
                    m_AsyncUpdateAction?.Invoke();
                    return;
                }
            }
            else
            {
                // Same notice-then-send behaviour as the long path when nothing is left to close
                // in single mode.
                if (qtyCheckReqd)
                {
                    popup.ShowMessage(null, NorenConstants.ResInfo.InfoText, NorenConstants.NoSellQtyToExitMsg, ref confirmRes,
                        MsgBoxButtons.OK, IconType.Warning, true, string.Empty);
                    if (confirmRes == 1)
                    {
                        string acct = null;
                        if (!string.IsNullOrEmpty(_SelectedAccount) || !_SelectedAccount.Equals(NorenConstants.NullStr))
                            acct = _SelectedAccount;
                        UFT_Helper.SendRMSSquareOff(copyToAccts, _OrderOption, popup.GetCheckOption(), !_UsePercentage, false, calledFromLongPress,
                            posItm, orderQty, _CustPercentage, mwItem, acct);
                        m_AsyncUpdateAction?.Invoke();
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Turns the open amount into the quantity to exit. In percentage mode it takes presetQty
        /// percent of the amount. Otherwise it uses a nonzero custom quantity that does not exceed
        /// the amount, or else the full amount. Percentage and custom results are converted by
        /// GetActualQty and rounded down to whole lots, while the full amount is only converted. A
        /// zero result warns in single mode and is returned, and the caller then stops.
        /// </summary>
        long GetExitQty(PositionsItem posItm, MarketWatchItem mwItem, long exitQty, long presetQty, long customQty, bool qtyCheckReqd)
        {
            // Falls back to the position's own item when no peer item was passed.
            if (mwItem == null)
                mwItem = posItm.mwItem;

            if (_UsePercentage)
            {
                if (presetQty != 0)
                {
                    // Integer arithmetic truncates: 250 * 30 / 100 = 75. If GetActualQty leaves 75
                    // and the lot size is 50, then 75 / 50 * 50 gives 50. Anything below one lot
                    // becomes 0.
                    long lCalQty = exitQty * presetQty / 100;
                    lCalQty = UFT_Convertor.GetActualQty(lCalQty, mwItem.ScripInfo);
                    // Lot rounding is skipped when the item or its scrip info is missing.
                    if (mwItem != null && mwItem.ScripInfo != null)
                    {
                        lCalQty /= mwItem.ScripInfo.LotSize;
                        lCalQty *= mwItem.ScripInfo.LotSize;
                    }
                    if (lCalQty == 0)
                    {
                        if (qtyCheckReqd)
                        {
                            m_PresetQtyTxtBx.Focus();
                            UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.CustQtyZeroMsg, IconType.Warning);
                        }
                    }
                    // The zero value is still returned, and the caller treats it as a reason to
                    // stop.
                    exitQty = lCalQty;
                }
                else
                    exitQty = UFT_Convertor.GetActualQty(exitQty, mwItem.ScripInfo);
            }
            else if (customQty != 0 && customQty <= exitQty)
            {
                // Example: with 200 available, a custom 120 and a lot size of 50 gives 100 if
                // GetActualQty leaves 120. A custom 300 exceeds 200, so the final else exits all
                // 200 instead.
                long lCalQty = UFT_Convertor.GetActualQty(customQty, mwItem.ScripInfo);
                if (mwItem != null && mwItem.ScripInfo != null)
                {
                    lCalQty /= mwItem.ScripInfo.LotSize;
                    lCalQty *= mwItem.ScripInfo.LotSize;
                }
                if (lCalQty == 0)
                {
                    if (qtyCheckReqd)
                    {
                        m_CustQtyTxtBx.Focus();
                        UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.CustQtyZeroMsg, IconType.Warning);
                    }
                }
                exitQty = lCalQty;
            }
            else
                exitQty = UFT_Convertor.GetActualQty(exitQty, mwItem.ScripInfo);

            // The result may still be negative when the open amount passed in was negative.
            return exitQty;
        }

        /// <summary>
        /// Synchronous close of the given positions that returns true if at least one close was
        /// requested. When usePresetQty is set, presetPct is read as a percentage, and pending
        /// orders are always subtracted. Each accepted position goes to UFT_Helper.MsClose with the
        /// computed quantity. It does not touch the per-exit fields or any popup check box.
        /// </summary>
        public bool MsMkt(string calledFrom, object posKeys, string customQty, string presetPct, string acctsInfo, string custPct,
            bool usePresetQty, ObservableCollection<PositionsItem> pos)
        {
            long lCustomQty = 0, lPresetPct = 0;
            bool qtyCheckReqd;
            List<PositionsItem> posList = new List<PositionsItem>();
            MarketWatchItem orderWleItem;
            string m_strPosKey = null;
            string acctInfo = null;

            // A string posKeys is the exchange key for peer lookup; anything else means each
            // position's own scrip is used.
            if (posKeys != null && posKeys is string)
            {
                m_strPosKey = posKeys as string;
            }

            // Empty texts leave 0, which means no custom quantity, and for the preset it means the
            // full amount.
            if (!string.IsNullOrEmpty(customQty))
                lCustomQty = UFT_Convertor.GetLongValue(customQty);
            if (!string.IsNullOrEmpty(presetPct))
                lPresetPct = UFT_Convertor.GetLongValue(presetPct);

            // No account check is made here, unlike MsvPos. An empty or NullStr account only
            // leaves acctInfo null for MsClose.
            if (pos == null || pos.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.NoPositionsFoundMsg, IconType.Error);
                return false;
            }

            posList.AddRange(pos);
            double dPrcnt = UFT_Convertor.GetDoubleValue(custPct);
            if (dPrcnt > 100 || dPrcnt < 0)
            {
                m_CustPctTxtBx?.Focus();
                UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.InvalidPercentageMsg, IconType.Error);
                return false;
            }

            if (!string.IsNullOrEmpty(acctsInfo) && !acctsInfo.Equals(NorenConstants.NullStr))
            {
                acctInfo = acctsInfo;
            }
            qtyCheckReqd = true;
            // Removes duplicates while keeping the order of first occurrence. List.Contains
            // compares items with the default equality of PositionsItem.
            List<PositionsItem> filteredPosList = new List<PositionsItem>(posList);
            posList.Clear();
            foreach (var posItem in filteredPosList)
            {
                if (!posList.Contains(posItem))
                {
                    posList.Add(posItem);
                }
            }

            // Same batch rule as MsvPos, but confirmation uses a plain message box with no
            // ignore-open-orders option.
            if (posList.Count > 1)
            {
                qtyCheckReqd = false;
                int numExits = 0;
                foreach (var item in posList)
                {
                    if (item.NetQty != 0)
                        numExits++;
                }
                if (numExits == 0)
                {
                    UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.NoQtyToExitMsg, IconType.Error);
                    return false;
                }
                string msg = NorenConstants.ExitCountPrefix + numExits.ToString() + NorenConstants.ExitCountSuffix;
                if (UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.ConfirmOrdersMsg, msg,
                    MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) != 1)
                    return false;
            }

            bool hasPlacedAnyOrder = false;
            foreach (var posItm in posList)
            {
                long exitQty = 0;
                // The peer item is resolved for each position and falls back to the position's own
                // market item.
                orderWleItem = null;
                if (m_strPosKey != null)
                {
                    orderWleItem = ScripsStore.GetPeerOnExch(posItm.UniqueKey, m_strPosKey);
                }
                if (orderWleItem == null)
                    orderWleItem = posItm.mwItem;

                // NetCover and NetSell products get no order; the warning appears only in single
                // mode.
                if (posItm.Product == ExchProd_Data.ConvertProduct(NorenConstants.NetCover, UFTDataForm.ComonOrds) ||
                    posItm.Product == ExchProd_Data.ConvertProduct(NorenConstants.NetSell, UFTDataForm.ComonOrds))
                {
                    if (qtyCheckReqd)
                    {
                        string msg = string.Format(NorenConstants.ProductExitNotAllowedFmt, posItm.Product);
                        UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, msg, IconType.Warning);
                    }
                }
                else if (posItm.NetQty > 0)
                {
                    // Continues only when executed and pending sells leave part of the long
                    // position open. For example, NetBuyQty 500, NetSellQty 100, OpenSellQty 150
                    // gives 250. Otherwise single mode warns.
                    if (posItm.NetSellQty + posItm.OpenSellQty < posItm.NetBuyQty)
                    {
                        exitQty = posItm.NetBuyQty - (posItm.NetSellQty + posItm.OpenSellQty);

                        if (usePresetQty)
                        {
                            if (lPresetPct != 0)
                            {
                                // Example: 250 * 40 / 100 = 100. If GetActualQty leaves 100 and
                                // the lot size is 75, rounding gives 75.
                                long lCalQty = exitQty * lPresetPct / 100;
                                lCalQty = UFT_Convertor.GetActualQty(lCalQty, posItm.mwItem.ScripInfo);
                                if (posItm.mwItem != null && posItm.mwItem.ScripInfo != null)
                                {
                                    lCalQty /= posItm.mwItem.ScripInfo.LotSize;
                                    lCalQty *= posItm.mwItem.ScripInfo.LotSize;
                                }
                                if (lCalQty == 0)
                                {
                                    // A zero quantity after rounding skips this position with no
                                    // order: silently in batch mode, with focus and a warning in
                                    // single mode.
                                    if (!qtyCheckReqd)
                                        continue;
                                    m_PresetQtyTxtBx?.Focus();
                                    UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.PctQtyZeroMsg, IconType.Warning);
                                    continue;
                                }

                                exitQty = lCalQty;
                            }
                            else
                                exitQty = UFT_Convertor.GetActualQty(exitQty, posItm.mwItem.ScripInfo);
                        }
                        else if (lCustomQty != 0 && lCustomQty <= exitQty)
                        {
                            // A custom quantity is used only when it is nonzero and not above the
                            // open amount; a larger one falls through to the full amount.
                            long lCalQty = UFT_Convertor.GetActualQty(lCustomQty, posItm.mwItem.ScripInfo);
                            if (posItm.mwItem != null && posItm.mwItem.ScripInfo != null)
                            {
                                lCalQty /= posItm.mwItem.ScripInfo.LotSize;
                                lCalQty *= posItm.mwItem.ScripInfo.LotSize;
                            }
                            if (lCalQty == 0)
                            {
                                if (!qtyCheckReqd)
                                    continue;
                                m_CustQtyTxtBx?.Focus();
                                UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.CustQtyZeroMsg, IconType.Warning);
                                continue;
                            }

                            exitQty = lCalQty;
                        }
                        else
                            exitQty = UFT_Convertor.GetActualQty(exitQty, posItm.mwItem.ScripInfo);

                        // MsClose receives the computed exitQty, not the raw input as in the
                        // MsvPos path.
                        long dispQty = UFT_Convertor.GetDisplayQty(exitQty, posItm.mwItem.ScripInfo);

                        string msg = string.Empty;
                        if (string.IsNullOrEmpty(acctsInfo) || acctsInfo.Equals(NorenConstants.NullStr))
                            msg = NorenConstants.ExitBuyMsg + posItm.TradingSymbol + NorenConstants.ResInfo.QtyIs + dispQty.ToString() +
                                NorenConstants.ResInfo.CloseBracket;
                        else
                            msg = NorenConstants.ExitBuyMsg + posItm.TradingSymbol + NorenConstants.ResInfo.QtyIs + dispQty.ToString() +
                                NorenConstants.BuyAccountSuffix + acctsInfo + NorenConstants.ResInfo.CloseBracket;
                        // Batch mode places the order without asking; single mode places it only
                        // on a result of 1.
                        if (!qtyCheckReqd || UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.ConfirmOrdersMsg, msg,
                            MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) == 1)
                        {
                            hasPlacedAnyOrder = true;
                            UFT_Helper.MsClose(posItm, NorenConstants.NetBuy, exitQty, calledFrom, custPct, orderWleItem, acctInfo);
                            // Each placed order schedules its own refresh through THREAD_TIMER
                            // with an argument of 1000, so N orders lead to N refresh callbacks.
                            UFT_Helper.THREAD_TIMER.Invoke(1000, () => { UpdateTradeBook(); });
                        }
                    }
                    else if (qtyCheckReqd)
                    {
                        UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.NoBuyQtyToExitMsg, IconType.Warning);
                    }
                }
                else if (posItm.NetQty < 0)
                {
                    // Mirror for shorts. For example, NetSellQty 300, NetBuyQty 50, OpenBuyQty 100
                    // gives 150.
                    if (posItm.NetBuyQty + posItm.OpenBuyQty < posItm.NetSellQty)
                    {
                        exitQty = posItm.NetSellQty - (posItm.NetBuyQty + posItm.OpenBuyQty);

                        if (usePresetQty)
                        {
                            if (lPresetPct != 0)
                            {
                                // Same truncating percentage and lot rounding as the long branch.
                                long lCalQty = exitQty * lPresetPct / 100;
                                lCalQty = UFT_Convertor.GetActualQty(lCalQty, posItm.mwItem.ScripInfo);
                                if (posItm.mwItem != null && posItm.mwItem.ScripInfo != null)
                                {
                                    lCalQty /= posItm.mwItem.ScripInfo.LotSize;
                                    lCalQty *= posItm.mwItem.ScripInfo.LotSize;
                                }
                                if (lCalQty == 0)
                                {
                                    if (!qtyCheckReqd)
                                        continue;
                                    m_PresetQtyTxtBx?.Focus();
                                    UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.PctQtyZeroMsg, IconType.Warning);
                                    continue;
                                }

                                exitQty = lCalQty;
                            }
                            else
                                exitQty = UFT_Convertor.GetActualQty(exitQty, posItm.mwItem.ScripInfo);
                        }
                        else if (lCustomQty != 0 && lCustomQty <= exitQty)
                        {
                            long lCalQty = UFT_Convertor.GetActualQty(lCustomQty, posItm.mwItem.ScripInfo);
                            if (posItm.mwItem != null && posItm.mwItem.ScripInfo != null)
                            {
                                lCalQty /= posItm.mwItem.ScripInfo.LotSize;
                                lCalQty *= posItm.mwItem.ScripInfo.LotSize;
                            }
                            // As in the long branch, a zero quantity skips this position without
                            // an order.
                            if (lCalQty == 0)
                            {
                                if (!qtyCheckReqd)
                                    continue;
                                m_CustQtyTxtBx?.Focus();
                                UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.CustQtyZeroMsg, IconType.Warning);
                                continue;
                            }

                            exitQty = lCalQty;
                        }
                        else
                            exitQty = UFT_Convertor.GetActualQty(exitQty, posItm.mwItem.ScripInfo);

                        long dispQty = UFT_Convertor.GetDisplayQty(exitQty, posItm.mwItem.ScripInfo);

                        string msg = string.Empty;

                        if (string.IsNullOrEmpty(acctsInfo) || acctsInfo.Equals(NorenConstants.NullStr))
                            msg = NorenConstants.ExitSellMsg + posItm.TradingSymbol + NorenConstants.ResInfo.QtyIs + dispQty.ToString() +
                                NorenConstants.ResInfo.CloseBracket;
                        else
                            msg = NorenConstants.ExitSellMsg + posItm.TradingSymbol + NorenConstants.ResInfo.QtyIs + dispQty.ToString() +
                                NorenConstants.SellAccountSuffix + acctsInfo + NorenConstants.ResInfo.CloseBracket;

                        // Single mode asks for confirmation; batch mode sends the close directly.
                        if (!qtyCheckReqd || UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.ConfirmOrdersMsg, msg,
                            MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) == 1)
                        {
                            hasPlacedAnyOrder = true;
                            UFT_Helper.MsClose(posItm, NorenConstants.NetSell, exitQty, calledFrom, custPct, orderWleItem, acctInfo);
                            UFT_Helper.THREAD_TIMER.Invoke(1000, UpdateTradeBook);
                        }
                    }
                    else if (qtyCheckReqd)
                    {
                        UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.NoSellQtyToExitMsg, IconType.Warning);
                    }
                }
                else if (qtyCheckReqd)
                {
                    // Flat positions are reported only in single mode.
                    UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.NoQtyToExitMsg, IconType.Error);
                }
            }

            // False when every position was skipped, declined or rounded to zero.
            return hasPlacedAnyOrder;
        }
        /// <summary>
        /// Lets the timer call the refresh callback, which may be null.
        /// </summary>
        void UpdateTradeBook()
        {
            m_AsyncUpdateAction?.Invoke();
        }
    }
}
