namespace SyvaDex
{
    // Named by the BLU algo executor converters (BluAlgoExec*Converter.cs): the basket logics that an
    // algo executes and the price type of an averaging line, compared with the line's BasketLogic and
    // PriceType. The code holds no text for them: each is its own name, as MilaBex names its basket
    // logics (NorenConstants.BasketLogic1 ...).
    internal static partial class Resource
    {
        public const string bluAlgorithm = nameof(bluAlgorithm);
        public const string httpiVWap = nameof(httpiVWap);
        public const string HTTPiBoost = nameof(HTTPiBoost);
        public const string AverageList = nameof(AverageList);
    }
}

namespace SyvaDex
{
    // Named by TabBluNotifySettingsViewModel.cs: the BLU notifications of the notify-settings tab. Each is the
    // key of its row in UFT_SettingStore.Notifications and is stored by SaveNotificationsWithPopup, so it gets
    // a working value (its own name). The rows' alert type is the one SettingsStore.LoadNotificationsWithPopup
    // gives the rows it reads back under UFTConstants.aazo (the same hidden string, not decoded).
    internal static partial class UFTKeys
    {
        public static readonly string BluAlertType = n.cor(-184318622);
        public const string TradeConfirmation = nameof(TradeConfirmation);
        public const string TradeErrors = nameof(TradeErrors);
        public const string StopLossTargetConfirmations = nameof(StopLossTargetConfirmations);
        public const string StopLossTargetErrors = nameof(StopLossTargetErrors);
        public const string TopGainersLoosers = nameof(TopGainersLoosers);
        public const string Webhook = nameof(Webhook);
        public const string QuoteHistory = nameof(QuoteHistory);
        public const string Velocityx = nameof(Velocityx);
        public const string TriggerPending = nameof(TriggerPending);
        public const string TradeCancellation = nameof(TradeCancellation);
    }
}

namespace SyvaDex
{
    // Named by BluCreateSpreadWindow.xaml.cs: a basket's custom-basket id (strCspBsktId) that marks a four-leg
    // futures spread, and the keyword of the four-leg strategy window such a basket is modified in. Neither
    // is in the code and no window of this build answers the keyword: each is its own name.
    internal static partial class AppConstants
    {
        public const string FOUR_LEG_FUT_CSP = nameof(FOUR_LEG_FUT_CSP);
    }

    internal static class WindowRoleKeyConstants
    {
        public const string FOUR_LEG_CREATE_STRATEGY_WINDOW = nameof(FOUR_LEG_CREATE_STRATEGY_WINDOW);
        // Named by CombSnapQuoteWindow.xaml.cs (its RoleKey, as another build's window-key table named it): the
        // keyword that opens the combined snap quote. No window of this build answers it otherwise: its own name.
        public const string windowKey_SnapQuote = nameof(windowKey_SnapQuote);
    }
}

namespace SyvaDex
{
    // Named by DelegateToAlgoWinVm.cs: captions and messages of the delegate-to-algo dialog (shown only).
    internal static class ResourceMessages
    {
        public const string ErrMsgInfo = "#ResourceMessages.ErrMsgInfo";
        public const string ErrMsgOrdIdCap = "#ResourceMessages.ErrMsgOrdIdCap";
        public const string ErrMsgTitleCap = "#ResourceMessages.ErrMsgTitleCap";
        public const string info_OrderAlreadyQtyReduced = "#ResourceMessages.info_OrderAlreadyQtyReduced";
        public const string lbl_QtyReduceMsg = "#ResourceMessages.lbl_QtyReduceMsg";
        public const string str_CancelConfrmMsg = "#ResourceMessages.str_CancelConfrmMsg";
        public const string str_Confirmtion = "#ResourceMessages.str_Confirmtion";
        public const string str_MsgInvalidQty = "#ResourceMessages.str_MsgInvalidQty";
        public const string str_QtyExceed = "#ResourceMessages.str_QtyExceed";
        public const string str_ReduceLineQty = "#ResourceMessages.str_ReduceLineQty";
    }
}

namespace SyvaDex
{
    // Named by AlgoAveragingViewModel.cs (tables of another build; the names with a twin here point at it).
    // acch/acci are the window names of the averaging and scalping entries, the keys of their algo
    // settings (AlgoQuickStore) and the server's names of the two algos (ALGO_NAMES); acbc is the
    // segment where only a sell is placed, which no exchange of this build is.
    internal static class Segment_Data
    {
        public const string acbc = nameof(acbc);
        public const string acch = "AVERAGING";
        public const string acci = "SCALPING";
    }

    // The instrument of combined options and the option type of a combined future, refused by the
    // averaging entry; no scrip of this build carries either.
    internal static class BN
    {
        public const string OptFUT = "OPTFUT";
    }

    internal static class Optype_Data
    {
        public const string COMBINED_FUT = nameof(COMBINED_FUT);
    }
}

namespace SyvaDex
{
    // Named by AlgoPOVViewModel.cs (another build's tables). The exchanges are this build's; AlgoPOV is the
    // key of the POV algo's settings and the server's name of the algo (ALGO_NAMES, AlgoQuickStore's "POV"
    // book); NCOMDTY, the commodity segment where the entry refuses a sell, is no exchange of this build.
    internal static class EXCH_CODES
    {
        public const string NSE = global::SyvaDex.UFTConstants.ExchangeSegment.NSE;
        public const string BSE = MilaBex.NorenConstants.ON_BSE;
        public const string NCOMDTY = nameof(NCOMDTY);

        internal static class Comdty
        {
            public const string CE = "CE";
            public const string PE = "PE";
            public const string AlgoPOV = "POV";
        }
    }

    // The customer type stored in the settings (the averaging entry reads the same setting, UFTConstants.aazj):
    // 2 an employee order, 3 an AU order.
    internal enum CustType
    {
        EMP = 2,
        AU = 3,
    }

    // The caption of the POV entry's quantity check (shown only).
    internal static class ApiConstant
    {
        public const string ORD_PRIOD_DRY = "#ApiConstant.ORD_PRIOD_DRY";
    }
}
