/*
 * Collects the string values this library sends and matches: request names for the order and
 * request endpoints, their log texts, broadcast key prefixes, push topics, and codes for basket
 * logic, order source and price type. It also declares the handler delegate types for basket order
 * requests, acks and broadcasts. Several request constants alias earlier ones, so one value
 * travels under two names. As const fields, the values are copied into the assemblies that use
 * them at build time, so changing one requires rebuilding those callers too.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CozyMQSpace.Core.Utils;
using OmsProtos;
using ProtoBuf;

namespace NorenBluApi;

public static class NorenBluConstants
{
    public const string NOREN_GET_BLU_HISTORY = "whiGtBluHsty";

    public const string NOREN_GET_BLU_ALL_HISTORY = "whiGtAllBluHsty";

    public const string BLU_BASKET = "Baskets";

    public const string BLU_LINE = "Lines";

    /// <summary>
    /// The sub-line level is stored under the text UnderLines; AlgoUnderLines is its algo
    /// counterpart.
    /// </summary>
    public const string BLU_SUBLINE = "UnderLines";

    public const string BLU_ALGOLINE = "AlgoLines";

    public const string BLU_ALGOSUBLINE = "AlgoUnderLines";

    public const string BLU_MANUALFILL = "ManualFill";

    /// <summary>
    /// The value equals the constant's own name, as with LINE_BOOK and NOREN_BLU_TIMER_SEC.
    /// </summary>
    public const string BLU_BOOK = "BLU_BOOK";

    public const string LINE_BOOK = "LINE_BOOK";

    public const string NOREN_BLU_TIMER_SEC = "NOREN_BLU_TIMER_SEC";

    /// <summary>
    /// This is a suffix with a leading underscore, unlike the "Notify_" prefix that NorenBluApiMain
    /// builds inline, so the two texts are not interchangeable.
    /// </summary>
    public const string STR_NOTIFY = "_Notify";

    public const string STR_REQUEST = "REQUEST";

    public const string NOREN_NOEGROUP = "NOETargetSubId";

    public const string NOREN_GET_NOE_GROUP = "cfgGetGroup";

    /// <summary>
    /// The three manual fill values are reused below as REQ_MANUALFILLORD, REQ_MANUALFILLORDLINE
    /// and REQ_MANUALFILLORDUNDERLINE, so editing them renames those requests as well.
    /// </summary>
    public const string NOREN_BASKET_MANUAL_FILL = "swMnlFlsBsktOrd";

    public const string NOREN_BASKET_LINE_MANUAL_FILL = "swMnlFlsBsktLine";

    public const string NOREN_BASKET_UNDERLINE_MANUAL_FILL = "swMnlFlsBsktSubLine";

    /// <summary>
    /// The four aggregate fill values are reused as sBluGetAggreFillsReq, sBluAggreFillsCheckReq,
    /// REQ_UPDATEBROKERPAY and REQ_BUSTACCTMODIFY.
    /// </summary>
    public const string NOREN_GET_AGGR_FILLS = "bGtAggrfls";

    public const string NOREN_CHECK_BLU_FOR_AGGR_FILLS = "bChkAggrfls";

    public const string NOREN_AGGR_FILLS_MODIFY = "bswModFill";

    public const string NOREN_AGGR_FILLS_BUST = "bswBurstFill";

    /// <summary>
    /// The three fix values are reused as sBluGetFixRejectedOrdersReq, REQ_SENDFIXORD and
    /// REQ_RESENDFIXORD.
    /// </summary>
    public const string NOREN_FIX_GET_REJECTED_ORDERS = "fxGtRjcOrd";

    public const string NOREN_FIX_SEND_REJECTION = "swfxSndRjcOrd";

    public const string NOREN_FIX_RESEND_ORDER = "swfxResndOrd";

    /// <summary>
    /// The link and unlink values are reused as sBluLinkNorenOrderReq and sBluUnLinkNorenOrderReq.
    /// </summary>
    public const string NOREN_BLU_ORD_LINK = "bluOrdLnkNrn";

    public const string NOREN_BLU_ORD_UNLINK = "bluOrdUnLnkNrn";

    public const string BASKET_LOGIC_1T = "1T";

    public const string BASKET_LOGIC_WO = "WO";

    public const string BLU_FIX_ORD_SRC = "FIX";

    /// <summary>
    /// "TT" is also the tail of "MSTT", so a suffix or substring test for TT also matches MSTT
    /// sources; compare whole values.
    /// </summary>
    public const string BLU_TT_ORD_SRC = "TT";

    public const string BLU_MSTT_ORD_SRC = "MSTT";

    public const string LIB_BLU_MARKET = "MARKET";

    public const string LIB_BLU_LIMIT = "LIMIT";

    /// <summary>
    /// "SP" is a prefix of "SPM", so a StartsWith test for the spread code also accepts the spread
    /// market code.
    /// </summary>
    public const string LIB_BLU_SPREAD = "SP";

    public const string LIB_BLU_SPREADMKT = "SPM";

    /// <summary>
    /// Request names of BluOrdBroker (order endpoint) and their log texts (_MSG); a _MSG that
    /// ends in a space gets the basket, line and sub-line ids appended. Where a constant above
    /// names the same request, its value is taken.
    /// </summary>
    public const string REQ_BLUBASKDWLD = "bGtPndBskt";
    public const string REQ_BLUBASKDWLD_MSG = "Pending Blu ";
    public const string REQ_BLULINEDWLD = "bGtPndLine";
    /// <summary>
    /// This text and the sub-line text have no trailing space, so under the rule above they take no
    /// ids, unlike the basket text before them.
    /// </summary>
    public const string REQ_BLULINEDWLD_MSG = "Pending Line";
    public const string REQ_BLUSUBLINEDWLD = "bGtPndSubLine";
    public const string REQ_BLUSUBLINEDWLD_MSG = "Pending Sub-line";
    /// <summary>
    /// Create and modify for baskets, and all three IOI basket requests, have no _MSG text of their
    /// own.
    /// </summary>
    public const string REQ_BLUBASKCREAT = "swCrtBskt";
    public const string REQ_BLUBASKMODIFY = "swMdfyBskt";
    public const string REQ_BLUBASKCANCEL = "swCnclBskt";
    public const string REQ_BLUBASKCANCEL_MSG = "Cancel Blu ";
    /// <summary>
    /// The ...USER texts end without a space, so no ids follow them.
    /// </summary>
    public const string REQ_BLUBASKMODIFYUSER = "swMdfyBsktUsr";
    public const string REQ_BLUBASKMODIFYUSER_MSG = "Modify Blu User";
    public const string REQ_BLULINECREAT = "swCrtLine";
    public const string REQ_BLULINECREAT_MSG = "Create Line ";
    public const string REQ_BLULINEMODIFY = "swMdfyLine";
    public const string REQ_BLULINEMODIFY_MSG = "Modify Line ";
    public const string REQ_BLULINECNCL = "swCnclLine";
    public const string REQ_BLULINECNCL_MSG = "Cancel Line ";
    public const string REQ_BLULINEMODIFYUSER = "swMdfyLineUsr";
    public const string REQ_BLULINEMODIFYUSER_MSG = "Modify Line User";
    public const string REQ_BLUSUBLINECREAT = "swCrtSubLine";
    public const string REQ_BLUSUBLINECREAT_MSG = "Create Sub-line ";
    public const string REQ_BLUSUBLINEMODIFY = "swMdfySubLine";
    public const string REQ_BLUSUBLINEMODIFY_MSG = "Modify Sub-line ";
    public const string REQ_BLUSUBLINECNCL = "swCnclSubLine";
    public const string REQ_BLUSUBLINECNCL_MSG = "Cancel Sub-line ";
    public const string REQ_BLUSUBLINEMODIFYUSER = "swMdfySubLineUsr";
    public const string REQ_BLUSUBLINEMODIFYUSER_MSG = "Modify Sub-line User";
    public const string REQ_BLUIOIBASKCREAT = "swCrtIoiBskt";
    public const string REQ_BLUIOIBASKMODIFY = "swMdfyIoiBskt";
    public const string REQ_BLUIOIBASKCANCEL = "swCnclIoiBskt";
    public const string REQ_BLUDFDCNCL = "swDfdBskt";
    public const string REQ_BLUDFDCNCL_MSG = "Done For The Day ";
    /// <summary>
    /// This is the same value as NOREN_BASKET_MANUAL_FILL, so both names send one request; the same
    /// holds for the line and sub-line pairs below.
    /// </summary>
    public const string REQ_MANUALFILLORD = NOREN_BASKET_MANUAL_FILL;
    public const string REQ_MANUALFILLORD_MSG = "Manual Fill Blu ";
    public const string REQ_MANUALFILLORDLINE = NOREN_BASKET_LINE_MANUAL_FILL;
    public const string REQ_MANUALFILLORDLINE_MSG = "Manual Fill Line ";
    public const string REQ_MANUALFILLORDUNDERLINE = NOREN_BASKET_UNDERLINE_MANUAL_FILL;
    public const string REQ_MANUALFILLORDUNDERLINE_MSG = "Manual Fill Sub-line ";
    /// <summary>
    /// REQ_SENDFIXORD has no log text. REQ_RESENDFIXORD's text is named _BROADCAST rather than
    /// _MSG, and it ends in a space.
    /// </summary>
    public const string REQ_SENDFIXORD = NOREN_FIX_SEND_REJECTION;
    public const string REQ_RESENDFIXORD = NOREN_FIX_RESEND_ORDER;
    public const string REQ_RESENDFIXORD_BROADCAST = "Fix Order ";
    /// <summary>
    /// This is the NOREN_AGGR_FILLS_MODIFY value, and the bust request below is
    /// NOREN_AGGR_FILLS_BUST; each carries its own fixed log text.
    /// </summary>
    public const string REQ_UPDATEBROKERPAY = NOREN_AGGR_FILLS_MODIFY;
    public const string REQ_UPDATEBROKERPAY_MSG = "Modify Aggr Fill";
    public const string REQ_BUSTACCTMODIFY = NOREN_AGGR_FILLS_BUST;
    public const string REQ_BUSTACCTMODIFY_MSG = "Bust Aggr Fill";
    public const string REQ_ALGODISCRORD = "swAlgoDiscrOrd";
    public const string REQ_ALGODISCRORD_MSG = "Algo Discretionary Order";

    /// <summary>
    /// Request names (..Req), log texts and key prefixes of BluReqBroker (request endpoint).
    /// </summary>
    public const string sBluSetAlertReq = "bSetAlrt";
    public const string sBluGetAlertReq = "bGtAlrt";
    public const string sBluModifyAlertReq = "bMdfyAlrt";
    public const string sGTBluExeStatusReq = "bGtAlgoExeSts";
    public const string sDeleteOiReq = "bDelOi";
    /// <summary>
    /// This is a text, not a request name; it is the only constant here ending in Sdr instead of
    /// Req.
    /// </summary>
    public const string sDeleteOiSdr = "Delete OI";
    public const string sGetBasketLineReq = "bGtLineUsr";
    /// <summary>
    /// The timer variants append "Tmr" to the matching plain request; for example, "bGtLineUsr"
    /// becomes "bGtLineUsrTmr". bGtSubLineUsr and bGtBskt follow the same pattern.
    /// </summary>
    public const string sGetBasketLineByTimerReq = "bGtLineUsrTmr";
    public const string sGetBasketLineDetailsReq = "bGtLineDtls";
    public const string sGetBasketLineForUserReq = "bGtSubLineUsr";
    public const string sGetBasketLineForUserbyTimerReq = "bGtSubLineUsrTmr";
    public const string sGetBasketOrderReq = "bGtBskt";
    public const string sGetAllBasketOrderRequest = "bGtAllBskt";
    public const string sGetBasketTotalByTimerReq = "bGtBsktTmr";
    public const string sGetBasketOrderReqForBklr = "bGtBsktBklr";
    /// <summary>
    /// "Blu " begins both "Blu Region " and "Blu Broker ", so a StartsWith test on this prefix
    /// alone also matches region and broker keys. Test the longer prefixes first.
    /// </summary>
    public const string sGetBasketOrderKeyBcastPrefix = "Blu ";
    public const string sGetBasketOrderForBklrKeyBcastPrefix = "Blu Region ";
    public const string sGetBasketOrderForBrokerKeyBcastPrefix = "Blu Broker ";
    public const string sBluGetGlobalPauseReq = "bGtGlblPause";
    /// <summary>
    /// Key texts such as this one, and the Limit, IOI and Fix keys, are whole phrases without the
    /// trailing space that the ...Prefix constants carry.
    /// </summary>
    public const string sGetGlobalPauseKey = "Global Pause";
    public const string sBluChkBasketLimitReq = "bChkBsktLmt";
    public const string sBluGetChkBasketLimitKey = "Basket Limit";
    public const string sBluGetIoiOrdersReq = "bGtIoiOrds";
    public const string sBluGetIoiOrdersKey = "IOI Orders";
    public const string sBluGetFixRejectedOrdersReq = NOREN_FIX_GET_REJECTED_ORDERS;
    public const string sBluGetFixRejectedOrdersKey = "Fix Rejected Orders";
    public const string sBluLinkNorenOrderReq = NOREN_BLU_ORD_LINK;
    public const string sBluUnLinkNorenOrderReq = NOREN_BLU_ORD_UNLINK;
    public const string sBluAggreFillsCheckReq = NOREN_CHECK_BLU_FOR_AGGR_FILLS;
    /// <summary>
    /// "Check Aggr Fills " ends with "Aggr Fills ", so an EndsWith or substring test for
    /// sBluGetAggreFillsPrefix also matches keys built from this check prefix.
    /// </summary>
    public const string sBluAggreFillsCheckPrefix = "Check Aggr Fills ";
    public const string sBluGetAggreFillsReq = NOREN_GET_AGGR_FILLS;
    public const string sBluGetAggreFillsPrefix = "Aggr Fills ";
    public const string sBluHoldUnholdReq = "bHldUnhld";
    /// <summary>
    /// This request and the hold one above have no log text or key constant of their own.
    /// </summary>
    public const string sBluGetVWAPSummaryReq = "bGtVwapSmry";

    /// <summary>
    /// Push topics of BluReqBroker's subscriptions and the key parts after them.
    /// </summary>
    public const string sBluLineBrdcstTopic = "Blu_Line";
    /// <summary>
    /// "Blu_Line" is a prefix of "Blu_LineAlert", so a StartsWith test on the line topic also
    /// catches alert pushes. "Blu_IdLine" does not overlap.
    /// </summary>
    public const string sBluIdLineBrdcstTopic = "Blu_IdLine";
    public const string sBluLineBrdcstBkt = "line";
    public const string sBkrHeader = "broker";
    public const string sGlobalPauseBroadcast = "Blu_GlobalPause";
    public const string sGlobalPauseBkt = "pause";
    public const string sLineAlertTopic = "Blu_LineAlert";
    public const string sLineAlertKey = "alert";
}

/// <summary>
/// This delegate and OnAssignBasketRequest share a signature but are separate delegate types, so a
/// value of one cannot be assigned to a variable of the other without wrapping it.
/// </summary>
public delegate void OnAssignBasketLineRequest(BasketOrderParams oBasketOrderParams, byte[] EchoBack, object lMsg);

public delegate void OnAssignBasketRequest(BasketOrderParams oBasketOrderParams, byte[] EchoBack, object lMsg);

/// <summary>
/// Unlike its basket and line counterparts, this delegate adds the end-of-response flag and raw
/// payload, and types the last argument as List&lt;Msg&gt; instead of object.
/// </summary>
public delegate void OnAssignBasketSubLineRequest(BasketOrderParams oBasketOrderParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload, List<Msg> lMsg);

/// <summary>
/// This is the only delegate here that takes subscription keys in place of EchoBack and Payload.
/// </summary>
public delegate void OnBluUpdate(BluBroadcastParams oBluBroadCastParams, string[] sSubScriptionKey);

/// <summary>
/// The create, cancel and modify ack delegates all share one shape: an ack, the end-of-response
/// flag, the echo bytes and the raw payload.
/// </summary>
public delegate void OnCancelBasketResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnCreateBasketResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnCreateLineResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnCreateSubLineResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

/// <summary>
/// These four broadcast delegates have the ack shape above but carry BluBroadcastParams in place of
/// BasketOrderAck.
/// </summary>
public delegate void OnGetAllBasketOrderForUserUpdate(BluBroadcastParams oBluBroadCastParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnGetBasketOrderUpdate(BluBroadcastParams oBluBroadCastParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnGetLineUserDetails(BluBroadcastParams oBluBroadCastParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnGetLinesForBasketId(BluBroadcastParams oBluBroadCastParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnGetSubLineUserDetails(BluBroadcastParams oBluBroadCastParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnModifyAssignBasketResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnModifyBasketResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnModifySublineResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnModifylineResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

/// <summary>
/// The notify delegates take only the params and the echo bytes, with no message argument, unlike
/// the assign delegates.
/// </summary>
public delegate void OnNotifyAssignBasketLineReq(BasketOrderParams oBasketOrderParams, byte[] EchoBack);

public delegate void OnNotifyAssignBasketReq(BasketOrderParams oBasketOrderParams, byte[] EchoBack);

public delegate void OnNotifyAssignBasketSubLineReq(BasketOrderParams oBasketOrderParams, byte[] EchoBack);

/// <summary>
/// The pending delegates have the broadcast shape but carry BasketOrderParams.
/// </summary>
public delegate void OnPendingAssignBasketResponse(BasketOrderParams oBasketOrderparams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnPendingAssignBasketResponseLine(BasketOrderParams oBasketOrderParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnPendingAssignBasketResponseSubLine(BasketOrderParams oBasketOrderparams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

// OnElseMessage, OnRequest and OnResponse, the handler types of the brokers and of NorenBluApiMain, are defined once in SyreVex.
