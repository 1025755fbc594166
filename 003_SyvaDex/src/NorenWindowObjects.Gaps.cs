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
                        // The holdings book's add and modify of a holding and of a T1 holding
                        // (REDHoldingsViewModel.OnAddHoldings / OnAddT1Holdings / OnModify...).
                        ("Authorized45", typeof(AddHoldingsWindow)),
                        ("Authorized46", typeof(AddT1HoldingsWindow)),
                        // The holdings book's conversion of a holding to T0 or normal (OpenConvertWindow).
                        ("Authorized53", typeof(ConvertT0NrmlWindow)),
                        // Windows opened by their role key.
                        (DealerNetPositionsWindow.RoleKey, typeof(DealerNetPositionsWindow)),
                        (SLBMPosWindow.RoleKey, typeof(SLBMPosWindow)),
                        (RedViewLimitWindow.RoleKey, typeof(RedViewLimitWindow)),
                        (RedUpdateLimitsWindow.RoleKey, typeof(RedUpdateLimitsWindow)),
                        // Also the view limits' block reason (RedViewLimitsViewModel.ViewBlockReason: "BlockFundsWin").
                        (BlockFundsWin.RoleKey, typeof(BlockFundsWin)),
                        (PosLimitMonitor.RoleKey, typeof(PosLimitMonitor)),
                        (BanDeltaReport.RoleKey, typeof(BanDeltaReport)),
                        (PhysicalOPReport.RoleKey, typeof(PhysicalOPReport)),
                        (BulkPayoutWin.RoleKey, typeof(BulkPayoutWin)),
                        (CorporateActionWin.RoleKey, typeof(CorporateActionWin)),
                        // The expiry square-off: the role key of its other copy (ExpirySquareOff.xaml.cs).
                        (nameof(ExpirySquareOff), typeof(ExpirySquareOff)),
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
