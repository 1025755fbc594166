using System;
using System.Collections.Generic;

namespace SyvaDex
{
    public sealed partial class NorenWindowObjects
    {
        private Dictionary<string, Type> _windowTypes;

        /// <summary>
        /// The windows opened by keyword (UFT_GCommands.acig(keyword, params)): the window type of
        /// each keyword whose callers show which window it opens. The window is built the first
        /// time its keyword is opened and then kept in windowObjects under the keyword.
        /// </summary>
        public Dictionary<string, Type> windowTypes
        {
            get
            {
                if (_windowTypes == null)
                {
                    _windowTypes = new Dictionary<string, Type>();
                    // A keyword whose text is not available (no resource) is left out.
                    foreach (var (keyword, type) in new (string, Type)[]
                    {
                        // The scanner command ("SCAN").
                        (UFTConstants.wG9, typeof(ScannersWin)),
                        // The Blu book's manual fill of a basket (outside NFO).
                        (BrineLor.MnMnlFil, typeof(BluManualFillWin)),
                        // The Blu and line books' reassignment of lines.
                        (BrineLor.Reassignlinesheader, typeof(ReassignBLUWin)),
                        // The Blu book's scrip alert of a basket.
                        (BrineLor.BluScripAlert__, typeof(BluCreateScripAlert)),
                        // The Blu book's price modify of several baskets.
                        (BrineLor.ExeMultiPriceModify, typeof(BluMultiModifyPrice)),
                        // The snap quote's scrip alert.
                        (DataLiteral.CMD_SCRIP_ALERT, typeof(CreateScripAlertWin)),
                        // The plug-ins' navigation to the position book (UFTActions.RequestNavigate):
                        // the account id goes to PositionsWindow.OnInvokeDockWindow's entity selector.
                        (n.cor(-184477823), typeof(PositionsWindow)),
                        // The algo order book's double click on an order with legs (AlgoOrderBookViewModel.enb):
                        // the order's legs.
                        (UFTConstants.aaog, typeof(OptStgMultiOrderBook)),
                        // Windows opened by their own role key (the GENERAL command's keyword).
                        (IOIBook.RoleKey, typeof(IOIBook)),
                        (OtrReportWin.RoleKey, typeof(OtrReportWin)),
                        (CNTLegOrdBook.RoleKey, typeof(CNTLegOrdBook)),
                        (BulkOrderBook.RoleKey, typeof(BulkOrderBook)),
                        (ImmediateSliceOrder.RoleKey, typeof(ImmediateSliceOrder)),
                        (CreateMagBasketWin.RoleKey, typeof(CreateMagBasketWin)),
                        // The bulk order book hands a "DS" scrip to the multi-leg order book.
                        (MultiLegOrderBook.RoleKey, typeof(MultiLegOrderBook)),
                        // The Blu and line books' "custom basket group" of the selected baskets or lines.
                        (BrineLor.CustomBasketGroup, typeof(CustomBasketGrpWin)),
                        // The line placement's slice preview (PlacelineProWinVm).
                        ("SlicePreview", typeof(SlicePreviewWin)),
                    })
                    {
                        if (!string.IsNullOrEmpty(keyword))
                            _windowTypes[keyword] = type;
                    }
                }
                return _windowTypes;
            }
        }
    }
}
