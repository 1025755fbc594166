using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CozyMQSpace.Core.Utils;
using OmsProtos;
using ProtoBuf;

namespace NorenBluApi;

/// <summary>
/// Request codes, view names and order-source and order-type values shared with the server; each
/// value must match the server's value exactly, so these strings cannot be renamed or reformatted
/// freely.
/// </summary>
public static class NorenBluConstants
{
    public const string NOREN_GET_BLU_HISTORY = "whiGtBluHsty";

    public const string NOREN_GET_BLU_ALL_HISTORY = "whiGtAllBluHsty";

    public const string BLU_BASKET = "Baskets";

    public const string BLU_LINE = "Lines";

    public const string BLU_SUBLINE = "UnderLines";

    public const string BLU_ALGOLINE = "AlgoLines";

    public const string BLU_ALGOSUBLINE = "AlgoUnderLines";

    public const string BLU_MANUALFILL = "ManualFill";

    public const string BLU_BOOK = "BLU_BOOK";

    public const string LINE_BOOK = "LINE_BOOK";

    public const string NOREN_BLU_TIMER_SEC = "NOREN_BLU_TIMER_SEC";

    /// <summary>
    /// Suffix form, "_Notify"; the registrations in NorenBluApiMain use the prefix "Notify_"
    /// instead, so the two forms are not interchangeable.
    /// </summary>
    public const string STR_NOTIFY = "_Notify";

    public const string STR_REQUEST = "REQUEST";

    public const string NOREN_NOEGROUP = "NOETargetSubId";

    public const string NOREN_GET_NOE_GROUP = "cfgGetGroup";

    public const string NOREN_BASKET_MANUAL_FILL = "swMnlFlsBsktOrd";

    public const string NOREN_BASKET_LINE_MANUAL_FILL = "swMnlFlsBsktLine";

    public const string NOREN_BASKET_UNDERLINE_MANUAL_FILL = "swMnlFlsBsktSubLine";

    public const string NOREN_GET_AGGR_FILLS = "bGtAggrfls";

    public const string NOREN_CHECK_BLU_FOR_AGGR_FILLS = "bChkAggrfls";

    public const string NOREN_AGGR_FILLS_MODIFY = "bswModFill";

    public const string NOREN_AGGR_FILLS_BUST = "bswBurstFill";

    public const string NOREN_FIX_GET_REJECTED_ORDERS = "fxGtRjcOrd";

    public const string NOREN_FIX_SEND_REJECTION = "swfxSndRjcOrd";

    public const string NOREN_FIX_RESEND_ORDER = "swfxResndOrd";

    public const string NOREN_BLU_ORD_LINK = "bluOrdLnkNrn";

    public const string NOREN_BLU_ORD_UNLINK = "bluOrdUnLnkNrn";

    /// <summary>
    /// Basket logic codes.
    /// </summary>
    public const string BASKET_LOGIC_1T = "1T";

    public const string BASKET_LOGIC_WO = "WO";

    /// <summary>
    /// Order-source values.
    /// </summary>
    public const string BLU_FIX_ORD_SRC = "FIX";

    public const string BLU_TT_ORD_SRC = "TT";

    public const string BLU_MSTT_ORD_SRC = "MSTT";

    /// <summary>
    /// Order-type values: market, limit, spread and spread market.
    /// </summary>
    public const string LIB_BLU_MARKET = "MARKET";

    public const string LIB_BLU_LIMIT = "LIMIT";

    public const string LIB_BLU_SPREAD = "SP";

    public const string LIB_BLU_SPREADMKT = "SPM";
}

public delegate void OnAssignBasketLineRequest(BasketOrderParams oBasketOrderParams, byte[] EchoBack, object lMsg);

public delegate void OnAssignBasketRequest(BasketOrderParams oBasketOrderParams, byte[] EchoBack, object lMsg);

/// <summary>
/// Unlike the other assign signatures, this one also receives an end-of-response flag, the raw
/// payload and the full message list.
/// </summary>
public delegate void OnAssignBasketSubLineRequest(BasketOrderParams oBasketOrderParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload, List<Msg> lMsg);

public delegate void OnBluUpdate(BluBroadcastParams oBluBroadCastParams, string[] sSubScriptionKey);

public delegate void OnCancelBasketResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnCreateBasketResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnCreateLineResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnCreateSubLineResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

/// <summary>
/// Takes an untyped protobuf message and the subscription keys it arrived under; the handler must
/// cast to the concrete type.
/// </summary>
public delegate void OnElseMessage(IExtensible Publish, string[] sSubScriptionKey);

public delegate void OnGetAllBasketOrderForUserUpdate(BluBroadcastParams oBluBroadCastParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnGetBasketOrderUpdate(BluBroadcastParams oBluBroadCastParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnGetLineUserDetails(BluBroadcastParams oBluBroadCastParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnGetLinesForBasketId(BluBroadcastParams oBluBroadCastParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnGetSubLineUserDetails(BluBroadcastParams oBluBroadCastParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnModifyAssignBasketResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnModifyBasketResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnModifySublineResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnModifylineResponse(BasketOrderAck oBasketOrderAck, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnNotifyAssignBasketLineReq(BasketOrderParams oBasketOrderParams, byte[] EchoBack);

public delegate void OnNotifyAssignBasketReq(BasketOrderParams oBasketOrderParams, byte[] EchoBack);

public delegate void OnNotifyAssignBasketSubLineReq(BasketOrderParams oBasketOrderParams, byte[] EchoBack);

public delegate void OnPendingAssignBasketResponse(BasketOrderParams oBasketOrderparams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnPendingAssignBasketResponseLine(BasketOrderParams oBasketOrderParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

public delegate void OnPendingAssignBasketResponseSubLine(BasketOrderParams oBasketOrderparams, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

/// <summary>
/// The signature every request and notice handler in NorenBluApiMain uses: the decoded message as
/// an IExtensible, its echo-back bytes and a context object.
/// </summary>
public delegate void OnRequest(IExtensible Request, byte[] EchoBack, object ReqContext);

/// <summary>
/// IsEndofResp marks the last message of a reply that may be split across several calls.
/// </summary>
public delegate void OnResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload);
