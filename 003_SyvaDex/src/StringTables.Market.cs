// Other builds' message tables that the market screens still name (each class only with the members
// its callers use). Their texts are not in the code: each member is an opaque placeholder made from
// its key, as in StringTables.cs.
namespace SyvaDex
{
    // Named by DerChainVm.cs.
    internal static class UFTMessages
    {
        public const string REC_LST_MSG = "#UFTMessages.REC_LST_MSG";
        public const string SAVE_SELECT_LST_MSG = "#UFTMessages.SAVE_SELECT_LST_MSG";
        public const string SAVE_SCRIP_LST_CONFIRM_MSG = "#UFTMessages.SAVE_SCRIP_LST_CONFIRM_MSG";
    }

    // Named by DerChainVm.cs.
    internal static class MessageCaptions
    {
        public const string INFO = "#MessageCaptions.INFO";
        public const string DER_CHAIN_SAVE_SCRIP_LST = "#MessageCaptions.DER_CHAIN_SAVE_SCRIP_LST";
        public const string SAVE_SCRIP_LST_FAIL_MSG = "#MessageCaptions.SAVE_SCRIP_LST_FAIL_MSG";
    }

    // Named by DerChainWin.xaml.cs: its RoleKey is the member's name.
    internal enum RolesEnum
    {
        UN_TRADE_CHAIN
    }
}
