/*
 * Squares off trading positions, sending a square-off request for each long or short position and
 * sizing it by a percentage or by a fixed quantity. OrderQtyFromLmt checks its inputs on the UI
 * dispatcher and orders positions as short, then long, then flat. It asks one bulk confirmation
 * when more than one position is given; a single position is confirmed on its own instead. For
 * each long or short position it stores its arguments in the lmt* fields, then
 * LongPositions_SellAll or ShortPositions_BuyAll works out the open balance, trims it through
 * RdcQtyFromLmtAndLot and calls UFT_Helper.SendRMSSquareOff. Changing the popup's check option
 * calls OrderQtyFromLmt_Options, which reruns the same routine from the stored fields with the new
 * check value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using SyvaDex.UFT_Stores;
using SyvaDex.Windows;
using MilaBex;

namespace SyvaDex;

internal sealed class PosHandler
{
    /// <summary>
    /// The lmt* fields hold the arguments of the position now being handled, written by
    /// OrderQtyFromLmt_Common, so the check-option callback can rerun that routine without its own
    /// parameters.
    /// </summary>
    MarketWatchItem lmtMwItem;
    PositionsItem lmtPosItem;
    SyvaDex.Windows.UFT_Popup lmtPopup;
    long lmtValue;
    long lmtTradeLot;
    long lmtPQty;
    bool lmtFromLmtPer;
    bool lmtUptoMax;
    bool lmtShowError;
    string lmtEntityType = string.Empty;
    string lmtPropValue = UFTConstants.azcq;
    /// <summary>
    /// Chooses which routine the callback reruns: false reruns LongPositions_SellAll, true reruns
    /// ShortPositions_BuyAll.
    /// </summary>
    bool isShortPos = false;
    bool lmtPw = false;
    bool lmtAo = false;
    /// <summary>
    /// Set only around the per-position calls, so a check-option change outside that span does
    /// nothing.
    /// </summary>
    bool isOptionsActive = false;

    public void OrderQtyFromLmt(object h, ObservableCollection<PositionsItem> l,
        NorenConstants.EntityType o, string t, string v, string s, string c, bool pw, bool ao)
    {
        // All work is queued on the WPF dispatcher, so this method returns before any popup is
        // shown, and the popups and settings writes run on the UI thread.
        Application.Current.Dispatcher.InvokeAsync(() =>
        {
            string mob = null;
            bool fromScrip = false;
            // A string first argument is an exchange name; peers are looked up on that exchange,
            // and it also becomes the showError flag passed on.
            if (h != null && h is string)
            {
                mob = h as string;
                fromScrip = true;
            }

            if (t.Equals(UFTConstants.azcq) || t.Contains(UFTConstants.azcp))
            {
                UFT_Helper.ShowMessageBox(null, UFTConstants.cnhv, UFTConstants.eqfg, NorenConstants.IconType.Warn);
                return;
            }

            // lmt comes from s and stays 0 when s is empty; 0 later means the whole balance is
            // used in percentage mode.
            long lmt = 0;
            long tradeLot = UFT_Convertor.GetLongValue(v);
            long pQty = 0;
            if (!string.IsNullOrEmpty(s))
            {
                lmt = UFT_Convertor.GetLongValue(s);
            }

            // Three passes put short positions first, then long, then flat, keeping the input
            // order within each group.
            List<PositionsItem>? trdPItems = new List<PositionsItem>();
            if(l != null)
            {
                foreach(PositionsItem pItem in l)
                {
                    if (pItem.NetQty < 0)
                    {
                        trdPItems.Add(pItem);
                    }
                }
                foreach (PositionsItem pItem in l)
                {
                    if (pItem.NetQty > 0)
                    {
                        trdPItems.Add(pItem);
                    }
                }
                foreach (PositionsItem pItem in l)
                {
                    if (pItem.NetQty == 0)
                    {
                        trdPItems.Add(pItem);
                    }
                }
            }

            // An empty result, from a null or empty input list, warns and stops before anything is
            // sent.
            if (trdPItems == null || (trdPItems != null && trdPItems.Count == 0))
            {
                UFT_Helper.ShowMessageBox(null, UFTConstants.cnhv, UFTConstants.fdzn, NorenConstants.IconType.Warn);
                return;
            }

            // The value from c must lie from 0 to 100; it is also passed on unchanged as
            // propValue.
            double lmtPer = UFT_Convertor.GetDoubleValue(c);
            if (lmtPer > 100 || lmtPer < 0)
            {
                UFT_Helper.ShowMessageBox(null, UFTConstants.cnhv, UFTConstants.ytwf, NorenConstants.IconType.Warn);
                return;
            }

            // True only for a single position; then each step confirms and reports on its own,
            // while a batch relies on the one bulk confirmation below.
            bool isOperationFrom_LmtPer = true;

            if (trdPItems.Count > 1)
            {
                isOperationFrom_LmtPer = false;

                // Counts only non-flat positions, for example three entries with NetQty -50, 100
                // and 0 give 2 in the prompt.
                int posCount = 0;

                foreach (PositionsItem pItem in trdPItems)
                {
                    if (pItem.NetQty != 0)
                    {
                        posCount++;
                    }
                }

                if (posCount == 0)
                {
                    UFT_Helper.ShowMessageBox(null, UFTConstants.cnhv, UFTConstants.wwib, NorenConstants.IconType.Warn);
                    return;
                }

                int res = -1;
                {//5-11-2019 show notification that order will executed to all limit positions
                    bool c1 = NorenStores.settingsStore.GetValue(UFTConstants.aazv, false);
                    UFT_Popup uFT_Popup = new UFT_Popup();
                    uFT_Popup.SetCheckOption(UFTConstants.bbtn, c1);
                    {
                        string cc = UFTConstants.qkbj + posCount.ToString() + UFTConstants.fcfo;

                        uFT_Popup.ShowMessage(null, UFTConstants.cnqf, cc, ref res, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Query);
                        // Any answer but Yes cancels the whole batch; the check option is saved
                        // only after Yes.
                        if (res != 1)
                        { return; }
                        NorenStores.settingsStore.SetValue(UFTConstants.aazv, uFT_Popup.GetCheckOption(), false);                        
                    }
                }
            }

            bool uptoMax = false;
            // The UPL entity type turns on uptoMax, which is passed straight to SendRMSSquareOff.
            if (o == NorenConstants.EntityType.UPL)
            {
                uptoMax = true;
            }

            foreach (PositionsItem pItem in trdPItems)
            {
                // Positions with either of these two products are skipped; only a single-position
                // call reports it.
                if (pItem.Product == ExchProd_Data.ConvertProduct(NorenConstants.NetCover) || pItem.Product == ExchProd_Data.ConvertProduct(NorenConstants.NetSell))
                {
                    if (isOperationFrom_LmtPer)
                    {
                        string infoString = string.Format(UFTConstants.msjj, pItem.Product);
                        UFT_Helper.ShowMessageBox(null, UFTConstants.cnhv, infoString, NorenConstants.IconType.Error);
                    }
                    continue;
                }

                MarketWatchItem mwItem = null;
                if (mob != null)
                {
                    mwItem = ScripsStore.GetPeerOnExch(pItem.UniqueKey, mob);                    
                }

                bool c1 = NorenStores.settingsStore.GetValue(UFTConstants.aazv, false);
                UFT_Popup uFT_Popup = new UFT_Popup();
                uFT_Popup.SetCheckOption(UFTConstants.bbtn, c1);
                // Toggling the check option reruns the current position's routine through
                // OrderQtyFromLmt_Options with the new value as c1.
                uFT_Popup.SetCheckedChanged(OrderQtyFromLmt_Options);
                
                // pQty is the amount sent to SendRMSSquareOff: lmt when pw is set, the trade lot
                // otherwise.
                if (pw)
                {
                    pQty = lmt;
                }
                else
                {
                    pQty = tradeLot;
                }

                if (pItem.NetQty > 0)//Long Position
                {
                    isShortPos = false;
                    isOptionsActive = true;

                    // Stores this position's arguments first, so the callback registered above can
                    // rerun the sell routine with them.
                    OrderQtyFromLmt_Common(pItem, mwItem, uFT_Popup, lmt, tradeLot, pQty,
                        isOperationFrom_LmtPer, uptoMax, fromScrip, t, pw, ao, c);
                    /*#Actual SellAll*/
                    LongPositions_SellAll(pItem, mwItem, uFT_Popup, c1, lmt, tradeLot, pQty,
                                isOperationFrom_LmtPer, uptoMax, fromScrip, t, ao, pw, c);

                    isOptionsActive = false;
                }
                else if (pItem.NetQty < 0)//Short Position
                {
                    isShortPos = true;
                    isOptionsActive = true;

                    /*#Actual BuyAll*/
                    OrderQtyFromLmt_Common(pItem, mwItem, uFT_Popup, lmt, tradeLot, pQty,
                         isOperationFrom_LmtPer, uptoMax, fromScrip, t, pw, ao, c);
                    ShortPositions_BuyAll(pItem, mwItem, uFT_Popup, c1, lmt, tradeLot, pQty,
                        isOperationFrom_LmtPer, uptoMax, fromScrip, t, ao, pw, c);

                    isOptionsActive = false;
                }
                else
                {
                    if (isOperationFrom_LmtPer)
                    {
                        UFT_Helper.ShowMessageBox(null, UFTConstants.cnhv, UFTConstants.wwib, NorenConstants.IconType.Warn);
                    }
                    continue;
                }
                // The popup's check state is saved after each position, so the next position
                // starts from the latest choice.
                NorenStores.settingsStore.SetValue(UFTConstants.aazv, uFT_Popup.GetCheckOption(), false); /*#stateManager#*/
            }

        });//InvokeAsync(() =>
    }

    private void OrderQtyFromLmt_Common(PositionsItem item, MarketWatchItem mwItem, UFT_Popup propPopUp,
            long lmt, long tradeLot, long pQty, bool isOperationFrom_LmtPer, bool uptoMax, bool showError,
            string eType, bool pw, bool ao, string propValue
            )
    {
        lmtPosItem = item;
        lmtMwItem = mwItem;
        lmtPopup = propPopUp;
        lmtValue = lmt;
        lmtTradeLot = tradeLot;
        lmtPQty = pQty;
        lmtFromLmtPer = isOperationFrom_LmtPer;
        lmtUptoMax = uptoMax;
        lmtShowError = showError;
        lmtEntityType = eType;
        lmtPw = pw;
        lmtAo = ao;
        lmtPropValue = propValue;
    }

    private void LongPositions_SellAll(PositionsItem item, MarketWatchItem mwItem,
            UFT_Popup propPopUp, bool c1,
            long lmt, long tradeLot, long pQty, bool isOperationFrom_LmtPer, bool uptoMax, bool showError,
            string eType, bool ao, bool pw, string propValue
            )
    {
        int res = -1;
        long netBal = 0;
        // c1 true counts only filled quantity; false also subtracts pending sell orders, for
        // example buy 500, sell 100, open sell 150 gives 400 or 250.
        if(c1 == true)
        {
            netBal = item.NetBuyQty - item.NetSellQty;
        }
        else
        {
            netBal = (item.NetBuyQty - (item.NetSellQty + item.OpenSellQty));
        }

        if (netBal != 0)
        {
            // The seventh argument is pw here, so pw chooses percentage mode in
            // RdcQtyFromLmtAndLot; isOperationFrom_LmtPer only decides whether a zero result is
            // reported.
            netBal = RdcQtyFromLmtAndLot(item, mwItem, netBal, lmt,
                    tradeLot, isOperationFrom_LmtPer, pw);
            if (netBal == 0)
            {
                return;//zero qty not allowed
            }
        }

        /*#SellAll*/
        long qty = 0; string tSymbol = null;
        // Without a peer on another exchange, the position's own market item gives the symbol and
        // display scale.
        if(mwItem == null)
        {
            tSymbol = item.TradingSymbol;
            qty = UFT_Convertor.GetDisplayQty(netBal, item.mwItem.ScripInfo);
        }
        else
        {
            tSymbol = mwItem.Trading_Symbol;
            qty = UFT_Convertor.GetDisplayQty(netBal, mwItem.ScripInfo);
        }

        if (netBal > 0)
        {
            if (isOperationFrom_LmtPer)
            {
                string infoString = null;
                if (string.IsNullOrEmpty(eType) || eType.Equals(UFTConstants.azcq))
                {
                    infoString = UFTConstants.qvmd + tSymbol + UFTConstants.tnnw + qty.ToString() + UFTConstants.wyol;
                }
                else
                {
                    infoString = UFTConstants.qvmd + tSymbol + UFTConstants.tnnw + qty.ToString() + UFTConstants.snkq + eType + UFTConstants.wyol;
                }
                
                propPopUp.ShowMessage(null, UFTConstants.cnqf, infoString, ref res, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Query);
            }

            // A batch sends without asking; a single position sends only after Yes.
            if (isOperationFrom_LmtPer == false || res == 1)//*A
            {
                string prop = null;
                // eType is passed as prop unless it is empty or equals UFTConstants.azcq, in which
                // case null is sent.
                if (string.IsNullOrEmpty(eType) == false && eType.Equals(UFTConstants.azcq) == false)
                {
                    prop = eType;
                }
                UFT_Helper.SendRMSSquareOff(uptoMax, ao, propPopUp.GetCheckOption(),
                    !pw, false, showError, item,
                   pQty, propValue, mwItem, prop);
            }
        }
        else
        {
            // A zero or negative balance shows an error with an OK button, and the request is
            // still sent when that box returns 1.
            if (isOperationFrom_LmtPer)
            {
                propPopUp.ShowMessage(null, UFTConstants.cygk, UFTConstants.yfif, ref res,
                        NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Error);
                if (res == 1)
                {
                    string prop = null;
                    if (string.IsNullOrEmpty(eType) == false && eType.Equals(UFTConstants.azcq) == false)
                    {
                        prop = eType;
                    }
                    UFT_Helper.SendRMSSquareOff(uptoMax, ao, propPopUp.GetCheckOption(),
                            !pw, false, showError, item,
                           pQty, propValue, mwItem, prop);
                }
            }
            return;
        }//else - netBal > 0
    }

    private void ShortPositions_BuyAll(PositionsItem item, MarketWatchItem mwItem,
            UFT_Popup propPopUp, bool c1,
            long lmt, long tradeLot, long pQty, bool isOperationFrom_LmtPer, bool uptoMax, bool showError,
            string eType, bool ao, bool pw, string propValue
            )
    {
        int res = -1;
        long netBal = 0;
        // Mirrors the long case with sides swapped: c1 false also subtracts pending buy orders
        // from the short balance.
        if (c1 == true)
        {
            netBal = item.NetSellQty - item.NetBuyQty;
        }
        else
        {
            netBal = (item.NetSellQty - (item.NetBuyQty + item.OpenBuyQty));
        }

        if (netBal != 0)
        {
            netBal = RdcQtyFromLmtAndLot(item, mwItem, netBal, lmt,
                    tradeLot, isOperationFrom_LmtPer, pw);
            if (netBal == 0)
            {
                return;//zero qty not allowed
            }
        }

        /*#BuyAll*/
        long qty = UFT_Convertor.GetDisplayQty(netBal, item.mwItem.ScripInfo);
        // The display quantity always uses the position's own item, while the symbol prefers the
        // peer item when one is given.
        string tSymbol = null;
        if (mwItem == null)
        {
            tSymbol = item.TradingSymbol;
        }
        else
        {
            tSymbol = mwItem.Trading_Symbol;
        }

        if (netBal > 0)
        {
            if (isOperationFrom_LmtPer)
            {
                string infoString = null;
                if (string.IsNullOrEmpty(eType) || eType.Equals(UFTConstants.azcq))
                {
                    infoString = UFTConstants.tqdu + tSymbol + UFTConstants.tnnw + qty.ToString() + UFTConstants.wyol;
                }
                else
                {
                    infoString = UFTConstants.tqdu + tSymbol + UFTConstants.tnnw + qty.ToString() + UFTConstants.snkq + eType + UFTConstants.wyol;
                }

                propPopUp.ShowMessage(null, UFTConstants.cnqf, infoString, ref res, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Query);
            }

            // A batch sends without asking; a single position sends only after Yes.
            if (isOperationFrom_LmtPer == false || res == 1)//*A
            {
                string prop = null;
                if (string.IsNullOrEmpty(eType) == false && eType.Equals(UFTConstants.azcq) == false)
                {
                    prop = eType;
                }
                UFT_Helper.SendRMSSquareOff(uptoMax, ao, propPopUp.GetCheckOption(),
                    !pw, false, showError, item,
                    pQty, propValue, mwItem, prop);
            }
        }
        else
        {
            // A zero or negative balance shows an error with an OK button, and the request is
            // still sent when that box returns 1.
            if (isOperationFrom_LmtPer)
            {
                propPopUp.ShowMessage(null, UFTConstants.cygk, UFTConstants.msnu, ref res,
                        NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Error);
                if (res == 1)
                {
                    string prop = null;
                    if (string.IsNullOrEmpty(eType) == false && eType.Equals(UFTConstants.azcq) == false)
                    {
                        prop = eType;
                    }
                    UFT_Helper.SendRMSSquareOff(uptoMax, ao, propPopUp.GetCheckOption(),
                        !pw, false, showError, item,
                        pQty, propValue, mwItem, prop);
                }
            }
            return;
        }
    }

    /// <summary>
    /// Returns the quantity to act on, rounded down to whole lots; 0 tells callers to stop. The
    /// sixth and seventh parameters receive isOperationFrom_LmtPer and pw at both call sites.
    /// </summary>
    private long RdcQtyFromLmtAndLot(PositionsItem item, MarketWatchItem mwItem,
        long oqty, long lmt, long tradeLot, bool showError, bool fromLmtPer)
    {
        if(mwItem == null)
        {
            mwItem = item.mwItem;
        }

        if (fromLmtPer)
        {
            if (lmt != 0)
            {
                // Multiplying before dividing keeps precision in integer math, for example 250 *
                // 30 / 100 = 75.
                long tempY = (oqty * lmt / 100);
                tempY = UFT_Convertor.GetActualQty(tempY, mwItem.ScripInfo);//2021-08-19-09-29 decimal-conver
                if (mwItem != null && mwItem.ScripInfo != null)
                {
                    // Integer division then multiplication drops any partial lot, for example 200
                    // with LotSize 75 gives 2 * 75 = 150.
                    tempY = tempY / mwItem.ScripInfo.LotSize;
                    tempY = tempY * mwItem.ScripInfo.LotSize;
                }
                if (tempY == 0)
                {
                    if (showError)
                    {
                        UFT_Helper.ShowMessageBox(null, UFTConstants.cnhv, UFTConstants.dzqg, NorenConstants.IconType.Error);
                    }
                }
                oqty = tempY;
            }
            else
            {
                oqty = UFT_Convertor.GetActualQty(oqty, mwItem.ScripInfo);
            }
        }
        else
        {
            // A fixed lot is used only when it is nonzero and no larger than the balance;
            // otherwise the whole balance is converted.
            if (tradeLot != 0 && tradeLot <= oqty)
            {
                long tempY = UFT_Convertor.GetActualQty(tradeLot, mwItem.ScripInfo);//2021-08-19-09-29 decimal-convert
                if (mwItem != null && mwItem.ScripInfo != null)
                {
                    tempY = tempY / mwItem.ScripInfo.LotSize;
                    tempY = tempY * mwItem.ScripInfo.LotSize;
                }
                if (tempY == 0)
                {
                    if (showError)
                    {
                        UFT_Helper.ShowMessageBox(null, UFTConstants.cnhv, UFTConstants.dzqg, NorenConstants.IconType.Error);
                    }
                }

                oqty = tempY;
            }
            else
            {
                oqty = UFT_Convertor.GetActualQty(oqty, mwItem.ScripInfo);
            }
        }

        return oqty;
    }

    /// <summary>
    /// Runs only while a position is being handled and reruns its routine from the stored fields,
    /// with tradePW taking the place of c1.
    /// </summary>
    void OrderQtyFromLmt_Options(bool tradePW)
    {
        if (isOptionsActive)
        {
            if (isShortPos == false)
            {
                LongPositions_SellAll(lmtPosItem, lmtMwItem, lmtPopup,
                    tradePW, lmtValue, lmtTradeLot, lmtPQty, lmtFromLmtPer, lmtUptoMax, lmtShowError, lmtEntityType, lmtAo, lmtPw, lmtPropValue);
            }
            else
            {
                ShortPositions_BuyAll(lmtPosItem, lmtMwItem, lmtPopup,
                    tradePW, lmtValue, lmtTradeLot, lmtPQty, lmtFromLmtPer, lmtUptoMax, lmtShowError, lmtEntityType, lmtAo, lmtPw, lmtPropValue);
            }
        }
    }
}
