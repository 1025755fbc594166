using System.Linq;
using System.Windows;
using MilaBex;

namespace SyvaDex
{
    public sealed partial class SliceOrderViewModel
    {
        /// <summary>
        /// The slice buttons (cmdSliceQty, cmdSliceNo): the order of the form becomes one basket
        /// row, cut into rows of the slice quantity (byQty) or into the number of slices (AddBskt).
        /// A slice value that is not positive is refused, as the import refuses it.
        /// </summary>
        private void SplitBasketLots(bool byQty)
        {
            if (SliceOrderWindow == null)
                return;
            if (CurrentScrip == null || CurrentScrip.ScripInfo == null)
            {
                UFT_Helper.ShowMessageBox(SliceOrderWindow, UFTConstants.INFORMATION, "Select a scrip", NorenConstants.IconType.Info);
                ((UIElement)SliceOrderWindow.scripSearch).Focus();
                return;
            }
            if (Qty <= 0)
            {
                UFT_Helper.ShowMessageBox(SliceOrderWindow, UFTConstants.INFORMATION, "Kindly check Qty", NorenConstants.IconType.Info);
                return;
            }
            if (UFT_Convertor.GetLongValue(byQty ? sliceQty : sliceNo) <= 0)
            {
                ((UIElement)(byQty ? SliceOrderWindow.BtnSliceQty : SliceOrderWindow.BtnSliceNo)).Focus();
                UFT_Helper.ShowMessageBox(SliceOrderWindow, UFTConstants.INFORMATION, "Enter Valid Slice Details...", NorenConstants.IconType.Info);
                return;
            }

            AccountId = SliceOrderWindow.clientSearch.__getSelectedViewId();
            BasketItemData item = new BasketItemData
            {
                mwScripInfo = CurrentScrip,
                AccountId = AccountId,
                TransType = SelectedTransType,
                CustFirm = CustFirm,
                pCode = selectedPcode,
                Product = SelectedProduct,
                PriceType = SelectedOrderType,
                OrdDuration = SelectedOrdDur,
                PriceToFill = UFT_Convertor.GetDoubleValue(Price),
                TriggerPrice = UFT_Convertor.GetDoubleValue(TriggerPrice),
                QtyToFill = Qty,
                DiscQty = TextDiscQty,
                Remarks = TextRemarks,
                MktProtPerc = UFT_Convertor.GetDoubleValue(mktProtPerc),
                CheckState = true,
            };
            UFT_Helper.ValidateBasketItemData(item);
            AddBskt(byQty, item);
        }

        /// <summary>
        /// One line of a basket file (the columns of MixedFileHeaderProps, the expiry after the
        /// "'" the export puts before it): the row is sliced as the window is set (by quantity
        /// or by number of slices). A line whose scrip is not known is logged and skipped.
        /// </summary>
        private void LoadBsktFrmOneFile(string line, string remarks)
        {
            var cols = line.TrimEnd('\r').Split(GeneralDelimiter.FieldDelim).ToList();
            BasketItemData item = BasketOrderViewModel.ItemFromLine(cols, "'");
            if (item == null)
            {
                UFT_Helper.ShowLogMessage("Basket file: scrip not found: " + line, string.Empty, NorenConstants.LogMsgType.Log);
                return;
            }
            if (cols.Count >= MixedFileHeaderProps().Count)
            {
                item.TriggerPrice = UFT_Convertor.GetDoubleValue(cols[BasketOrderViewModel.INDEX_TRIGPRICE]);
                item.DiscQty = UFT_Convertor.ConvertStringToLong(cols[BasketOrderViewModel.INDEX_DISCLOSEQTY]);
                item.Remarks = cols[BasketOrderViewModel.INDEX_REMARKS];
                item.MktProtPerc = UFT_Convertor.GetDoubleValue(cols[BasketOrderViewModel.INDEX_PRODPROT]);
            }
            if (string.IsNullOrEmpty(item.Remarks))
                item.Remarks = remarks;
            UFT_Helper.ValidateBasketItemData(item);
            AddBskt(ischeckedinQty, item);
        }
    }
}
