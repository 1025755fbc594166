/*
 * Defines the protobuf-net contract trade_call. It holds optional strings and long amounts
 * describing a call, its status, response status and rejection reason, plus a repeated list of
 * TrdclLegDetails on tag 11. Scalar fields follow the presence pattern: a nullable or reference
 * backing field that getters coalesce to empty or 0, and that ShouldSerialize checks before
 * writing. The list works differently. It is created once with the object and exposed without a
 * setter, so it is never null and is filled in place by callers or by the deserializer.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace OmsProtos
{
    [ProtoContract(Name=@"trade_call")]
    public partial class TradeCall : IExtensible
    {
        private IExtension __pbn__extensionData;
        
        private string _subCallType;
        
        private ulong? _norenTimeStamp;
        
        private string _msgStr;
        
        /// <summary>
        /// EST_PROFIT and EST_LOSS are separate signed longs. The class neither derives one from
        /// the other nor enforces a sign, so a negative value is stored and written as given.
        /// </summary>
        private long? _estProfit;
        
        private long? _estLoss;
        
        private string _srcUserId;
        
        private string _tradeCallId;
        
        private string _status;
        
        /// <summary>
        /// CONS_PNL is numeric and CONS_PNL_STATUS is a separate string. They are set independently
        /// and nothing keeps them in step.
        /// </summary>
        private long? _consPnl;
        
        private string _consPnlStatus;
        
        /// <summary>
        /// Readonly and initialised here, so the same list instance lives as long as the object,
        /// and callers add or clear legs on it instead of replacing it. An empty list adds nothing
        /// to the encoded message.
        /// </summary>
        private readonly List<TrdclLegDetails> _trdclLegDetails = new List<TrdclLegDetails>();

        private string _respStatus;

        private string _rejReason;

        [ProtoMember(1, Name=@"SUB_CALL_TYPE")]
        [DefaultValue("")]
        public string SubCallType
        {
            get { return _subCallType ?? string.Empty;}
            set { _subCallType = value;}
        }
        public bool ShouldSerializeSubCallType() => _subCallType != null;
        public void ResetSubCallType() => _subCallType = null;

        [ProtoMember(2, Name=@"NOREN_TIME_STAMP")]
        public ulong NorenTimeStamp
        {
            get { return _norenTimeStamp ?? default(ulong);}
            set { _norenTimeStamp = value;}
        }
        public bool ShouldSerializeNorenTimeStamp() => _norenTimeStamp != null;
        public void ResetNorenTimeStamp() => _norenTimeStamp = null;

        [ProtoMember(3, Name=@"MSG_STR")]
        [DefaultValue("")]
        public string MsgStr
        {
            get { return _msgStr ?? string.Empty;}
            set { _msgStr = value;}
        }
        public bool ShouldSerializeMsgStr() => _msgStr != null;
        public void ResetMsgStr() => _msgStr = null;

        [ProtoMember(4, Name=@"EST_PROFIT")]
        public long EstProfit
        {
            get { return _estProfit ?? default(long);}
            set { _estProfit = value;}
        }
        public bool ShouldSerializeEstProfit() => _estProfit != null;
        public void ResetEstProfit() => _estProfit = null;

        [ProtoMember(5, Name=@"EST_LOSS")]
        public long EstLoss
        {
            get { return _estLoss ?? default(long);}
            set { _estLoss = value;}
        }
        public bool ShouldSerializeEstLoss() => _estLoss != null;
        public void ResetEstLoss() => _estLoss = null;

        [ProtoMember(6, Name=@"SRC_USER_ID")]
        [DefaultValue("")]
        public string SrcUserId
        {
            get { return _srcUserId ?? string.Empty;}
            set { _srcUserId = value;}
        }
        public bool ShouldSerializeSrcUserId() => _srcUserId != null;
        public void ResetSrcUserId() => _srcUserId = null;

        [ProtoMember(7, Name=@"TRADE_CALL_ID")]
        [DefaultValue("")]
        public string TradeCallId
        {
            get { return _tradeCallId ?? string.Empty;}
            set { _tradeCallId = value;}
        }
        public bool ShouldSerializeTradeCallId() => _tradeCallId != null;
        public void ResetTradeCallId() => _tradeCallId = null;

        [ProtoMember(8, Name=@"STATUS")]
        [DefaultValue("")]
        public string Status
        {
            get { return _status ?? string.Empty;}
            set { _status = value;}
        }
        public bool ShouldSerializeStatus() => _status != null;
        public void ResetStatus() => _status = null;

        [ProtoMember(9, Name=@"CONS_PNL")]
        public long ConsPnl
        {
            get { return _consPnl ?? default(long);}
            set { _consPnl = value;}
        }
        public bool ShouldSerializeConsPnl() => _consPnl != null;
        public void ResetConsPnl() => _consPnl = null;

        [ProtoMember(10, Name=@"CONS_PNL_STATUS")]
        [DefaultValue("")]
        public string ConsPnlStatus
        {
            get { return _consPnlStatus ?? string.Empty;}
            set { _consPnlStatus = value;}
        }
        public bool ShouldSerializeConsPnlStatus() => _consPnlStatus != null;
        public void ResetConsPnlStatus() => _consPnlStatus = null;

        /// <summary>
        /// With no setter, reading a message appends its legs to this existing list. Merging twice
        /// into the same instance therefore accumulates legs from both messages unless the list is
        /// cleared first.
        /// </summary>
        [ProtoMember(11, Name=@"_trdcl_leg_details")]
        public List<TrdclLegDetails> TrdclLegDetails
        {
            get { return _trdclLegDetails; }
        }

        /// <summary>
        /// RespStatus and RejReason follow the same string presence pattern. Assigning null marks
        /// them absent, and an absent one reads as an empty string. A caller who does not check
        /// ShouldSerializeRejReason therefore cannot tell an empty rejection reason from a missing
        /// one.
        /// </summary>
        [ProtoMember(12, Name=@"RESP_STATUS")]
        [DefaultValue("")]
        public string RespStatus
        {
            get { return _respStatus ?? string.Empty;}
            set { _respStatus = value;}
        }
        public bool ShouldSerializeRespStatus() => _respStatus != null;
        public void ResetRespStatus() => _respStatus = null;

        [ProtoMember(13, Name=@"REJ_REASON")]
        [DefaultValue("")]
        public string RejReason
        {
            get { return _rejReason ?? string.Empty;}
            set { _rejReason = value;}
        }
        public bool ShouldSerializeRejReason() => _rejReason != null;
        public void ResetRejReason() => _rejReason = null;

        /// <summary>
        /// Creates the storage for undeclared tags in __pbn__extensionData on demand when
        /// createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
