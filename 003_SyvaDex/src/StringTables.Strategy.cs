// Another build's tables that the option strategy entry (OptionStrategyViewModel.cs) still names, each
// with the members its callers use. The pcode, customer-firm and index-type members are sent, stored or
// compared, so each has its working value: the one this build's other algo entries use for it
// (AppConstants, as the option straddle and TWAP entries read them). The messages are only shown: opaque
// placeholders made from their keys, as in StringTables.cs.
namespace SyvaDex
{
    // Named by OptionStrategyViewModel.cs: the participant codes of the pcode choice (all accounts, NRI
    // as shown, PRO as sent for NRI).
    internal static class CliPcode
    {
        public const string ALL = AppConstants.bo;
        public const string NRI = AppConstants.jr;
        public const string PRO = AppConstants.kx;
    }

    // Named by OptionStrategyViewModel.cs: the customer firm of an order (client, proprietary).
    internal static class OrderCustFirm
    {
        public const string Client = AppConstants.bj;
        public const string Proprietary = AppConstants.br;
    }

    // Named by OptionStrategyViewModel.cs: no index type (the default account asked for no side).
    internal static class IndexType
    {
        public const string None = "";
    }

    // Named by OptionStrategyViewModel.cs.
    internal static class OrderEntryMsg
    {
        public const string InvldInput = "#OrderEntryMsg.InvldInput";
        public const string CnfrmOrderStrategy = "#OrderEntryMsg.CnfrmOrderStrategy";
        public const string Cnfrm_Strategy = "#OrderEntryMsg.Cnfrm_Strategy";
        public const string EndDtMoreThanCurDT = "#OrderEntryMsg.EndDtMoreThanCurDT";
        public const string EndDtMoreThanStartDt = "#OrderEntryMsg.EndDtMoreThanStartDt";
        public const string InvldExchPcode = "#OrderEntryMsg.InvldExchPcode";
        public const string InvldOptSel = "#OrderEntryMsg.InvldOptSel";
        public const string InvldQty = "#OrderEntryMsg.InvldQty";
        public const string InvldSym = "#OrderEntryMsg.InvldSym";
        public const string OrdRejected = "#OrderEntryMsg.OrdRejected";
        public const string PdtNtSel = "#OrderEntryMsg.PdtNtSel";
        public const string ProdSel = "#OrderEntryMsg.ProdSel";
    }
}
