using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MilaBex;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    internal sealed partial class PosActUtill
    {
        /// <summary>
        /// The algo positions' square-off (AlgoPositionsVM.ClickSquareOff) of the rows chosen in its
        /// grid, through the RMS square-off request as MsvPos and the position book send it: shorts
        /// first, then longs; flat rows and the NetCover/NetSell products are passed over. The
        /// quantity sent is the one entered (lots), or the percentage with usePresetQty (none: all
        /// that is open); an empty price squares off at market with the market protection given, a
        /// price at that limit. A string posKeys is an exchange: the order goes on the position's
        /// peer scrip there. One position is confirmed with its quantity, several at once. True when
        /// an order went out; the update action then runs.
        /// </summary>
        public bool SquareOffByFilters(string calledFrom, object posKeys, string customQty, string presetPct, string price, string mktProt,
            bool usePresetQty, ObservableCollection<PositionsItem> pos)
        {
            string exch = posKeys as string;
            // As in the position book: an empty price is a market square-off; "0" or a negative one is refused.
            if (price == "0" || (price != null && price.Contains("-")))
            {
                UFT_Helper.ShowMessageBox(null, "Information", "Please enter a valid price.", IconType.Stop);
                return false;
            }
            List<PositionsItem> posList = pos == null ? new List<PositionsItem>()
                : pos.Where(p => p.NetQty < 0).Concat(pos.Where(p => p.NetQty > 0)).Distinct().ToList();
            if (posList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.NoQtyToExitMsg, IconType.Error);
                return false;
            }
            double dPrcnt = UFT_Convertor.GetDoubleValue(mktProt);
            if (dPrcnt > 100 || dPrcnt < 0)
            {
                m_CustPctTxtBx?.Focus();
                UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, NorenConstants.InvalidPercentageMsg, IconType.Error);
                return false;
            }
            ResetState();
            _UsePercentage = usePresetQty;
            long lCustomQty = UFT_Convertor.GetLongValue(customQty);
            long lPresetPct = string.IsNullOrEmpty(presetPct) ? 0 : UFT_Convertor.GetLongValue(presetPct);
            bool qtyCheckReqd = posList.Count == 1;
            if (!qtyCheckReqd && UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.ConfirmOrdersMsg,
                NorenConstants.ExitCountPrefix + posList.Count.ToString() + NorenConstants.ExitCountSuffix,
                MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) != 1)
                return false;

            bool hasPlacedAnyOrder = false;
            foreach (var posItm in posList)
            {
                if (posItm.Product == ExchProd_Data.ConvertProduct(NorenConstants.NetCover, UFTDataForm.ComonOrds) ||
                    posItm.Product == ExchProd_Data.ConvertProduct(NorenConstants.NetSell, UFTDataForm.ComonOrds))
                {
                    if (qtyCheckReqd)
                        UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, string.Format(NorenConstants.ProductExitNotAllowedFmt, posItm.Product), IconType.Warning);
                    continue;
                }
                MarketWatchItem mwItem = exch == null ? null : ScripsStore.GetPeerOnExch(posItm.UniqueKey, exch);
                bool isLong = posItm.NetQty > 0;
                // Pending exit orders count against what is still open.
                long openQty = isLong ? posItm.NetBuyQty - (posItm.NetSellQty + posItm.OpenSellQty)
                    : posItm.NetSellQty - (posItm.NetBuyQty + posItm.OpenBuyQty);
                long exitQty = openQty > 0 ? GetExitQty(posItm, mwItem, openQty, lPresetPct, lCustomQty, qtyCheckReqd) : 0;
                if (exitQty <= 0)
                {
                    if (openQty <= 0 && qtyCheckReqd)
                        UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.WarningText, isLong ? NorenConstants.NoBuyQtyToExitMsg : NorenConstants.NoSellQtyToExitMsg, IconType.Warning);
                    continue;
                }
                if (qtyCheckReqd)
                {
                    string msg = (isLong ? NorenConstants.ExitBuyMsg : NorenConstants.ExitSellMsg) + posItm.TradingSymbol + NorenConstants.ResInfo.QtyIs +
                        UFT_Convertor.GetDisplayQty(exitQty, (mwItem ?? posItm.mwItem)?.ScripInfo).ToString() + NorenConstants.ResInfo.CloseBracket;
                    if (UFT_Helper.ShowMessageBox(null, NorenConstants.ResInfo.ConfirmOrdersMsg, msg, MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) != 1)
                        continue;
                }
                UFT_Helper.SendRMSSquareOff(false, false, false, !usePresetQty, false, exch != null, posItm,
                    usePresetQty ? lPresetPct : lCustomQty, mktProt, mwItem, string.IsNullOrEmpty(price) ? null : price);
                hasPlacedAnyOrder = true;
            }
            if (hasPlacedAnyOrder)
                m_AsyncUpdateAction?.Invoke();
            return hasPlacedAnyOrder;
        }
    }
}
