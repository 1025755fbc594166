/*
 * Defines the protobuf-net contract trading_session_event. It has one required unsigned sending
 * time on tag 1 and thirteen optional application, partition, segment, date, event, timestamp and
 * exchange fields on tags 2 to 14. Optional fields keep presence in nullable or reference backing
 * fields: getters return 0 or an empty string when unset, ShouldSerialize methods let protobuf-net
 * skip them on write, and Reset methods clear them. Sending time has no such tracking. Tags this
 * contract does not declare are retained in the extension slot.
 */
using System.ComponentModel;
using ProtoBuf;

namespace OmsProtos
{
    [ProtoContract(Name=@"trading_session_event")]
    public partial class TradingSessionEvent : IExtensible
    {
        private IExtension __pbn__extensionData;
        
        /// <summary>
        /// Non-nullable, matching the required tag. An instance never assigned SendingTime still
        /// reads and writes 0, so unset cannot be told apart from zero.
        /// </summary>
        private ulong _sendingTime;
        
        private ulong? _applId;
        
        private ulong? _appSubId;
        
        private string _applMsgId;
        
        private ulong? _partitionId;
        
        /// <summary>
        /// APPL_RESEND_FLAG and LAST_FRAGMENT are full ulongs rather than bools. This class passes
        /// any value through and does not restrict them to 0 or 1.
        /// </summary>
        private ulong? _applResendFlag;
        
        private ulong? _lastFragment;
        
        /// <summary>
        /// MARKET_SEGMENT_ID is the only signed integer here; every other numeric field in this
        /// message is unsigned.
        /// </summary>
        private long? _marketSegmentId;
        
        /// <summary>
        /// TRADE_DATE is held as a raw ulong. No date parsing or validation happens in this class,
        /// and an absent date reads as 0.
        /// </summary>
        private ulong? _tradeDate;
        
        /// <summary>
        /// The event code is carried without interpretation. Callers that must tell an absent code
        /// from code 0 have to use ShouldSerializeTradSesEvent.
        /// </summary>
        private ulong? _tradSesEvent;
        
        /// <summary>
        /// NOREN_TIME_STAMP and NOREN_NSEC are independent optional fields. Setting one does not
        /// mark the other present, so a reader may receive either one alone.
        /// </summary>
        private ulong? _norenTimeStamp;
        
        private ulong? _norenNsec;
        
        private string _exchSeg;

        private string _exchUserid;

        [ProtoMember(1, Name=@"SENDING_TIME", IsRequired = true)]
        public ulong SendingTime
        {
            get { return _sendingTime;}
            set { _sendingTime = value;}
        }

        [ProtoMember(2, Name=@"APPL_ID")]
        public ulong ApplId
        {
            get { return _applId ?? default(ulong);}
            set { _applId = value;}
        }
        public bool ShouldSerializeApplId() => _applId != null;
        public void ResetApplId() => _applId = null;

        [ProtoMember(3, Name=@"APP_SUB_ID")]
        public ulong AppSubId
        {
            get { return _appSubId ?? default(ulong);}
            set { _appSubId = value;}
        }
        public bool ShouldSerializeAppSubId() => _appSubId != null;
        public void ResetAppSubId() => _appSubId = null;

        [ProtoMember(4, Name=@"APPL_MSG_ID")]
        [DefaultValue("")]
        public string ApplMsgId
        {
            get { return _applMsgId ?? string.Empty;}
            set { _applMsgId = value;}
        }
        public bool ShouldSerializeApplMsgId() => _applMsgId != null;
        public void ResetApplMsgId() => _applMsgId = null;

        [ProtoMember(5, Name=@"PARTITION_ID")]
        public ulong PartitionId
        {
            get { return _partitionId ?? default(ulong);}
            set { _partitionId = value;}
        }
        public bool ShouldSerializePartitionId() => _partitionId != null;
        public void ResetPartitionId() => _partitionId = null;

        [ProtoMember(6, Name=@"APPL_RESEND_FLAG")]
        public ulong ApplResendFlag
        {
            get { return _applResendFlag ?? default(ulong);}
            set { _applResendFlag = value;}
        }
        public bool ShouldSerializeApplResendFlag() => _applResendFlag != null;
        public void ResetApplResendFlag() => _applResendFlag = null;

        [ProtoMember(7, Name=@"LAST_FRAGMENT")]
        public ulong LastFragment
        {
            get { return _lastFragment ?? default(ulong);}
            set { _lastFragment = value;}
        }
        public bool ShouldSerializeLastFragment() => _lastFragment != null;
        public void ResetLastFragment() => _lastFragment = null;

        [ProtoMember(8, Name=@"MARKET_SEGMENT_ID")]
        public long MarketSegmentId
        {
            get { return _marketSegmentId ?? default(long);}
            set { _marketSegmentId = value;}
        }
        public bool ShouldSerializeMarketSegmentId() => _marketSegmentId != null;
        public void ResetMarketSegmentId() => _marketSegmentId = null;

        [ProtoMember(9, Name=@"TRADE_DATE")]
        public ulong TradeDate
        {
            get { return _tradeDate ?? default(ulong);}
            set { _tradeDate = value;}
        }
        public bool ShouldSerializeTradeDate() => _tradeDate != null;
        public void ResetTradeDate() => _tradeDate = null;

        [ProtoMember(10, Name=@"TRAD_SES_EVENT")]
        public ulong TradSesEvent
        {
            get { return _tradSesEvent ?? default(ulong);}
            set { _tradSesEvent = value;}
        }
        public bool ShouldSerializeTradSesEvent() => _tradSesEvent != null;
        public void ResetTradSesEvent() => _tradSesEvent = null;

        [ProtoMember(11, Name=@"NOREN_TIME_STAMP")]
        public ulong NorenTimeStamp
        {
            get { return _norenTimeStamp ?? default(ulong);}
            set { _norenTimeStamp = value;}
        }
        public bool ShouldSerializeNorenTimeStamp() => _norenTimeStamp != null;
        public void ResetNorenTimeStamp() => _norenTimeStamp = null;

        [ProtoMember(12, Name=@"NOREN_NSEC")]
        public ulong NorenNsec
        {
            get { return _norenNsec ?? default(ulong);}
            set { _norenNsec = value;}
        }
        public bool ShouldSerializeNorenNsec() => _norenNsec != null;
        public void ResetNorenNsec() => _norenNsec = null;

        /// <summary>
        /// ExchSeg and ExchUserid read back as empty when unset. Assigning null through either
        /// setter clears presence just as the Reset method does.
        /// </summary>
        [ProtoMember(13, Name=@"EXCH_SEG")]
        [DefaultValue("")]
        public string ExchSeg
        {
            get { return _exchSeg ?? string.Empty;}
            set { _exchSeg = value;}
        }
        public bool ShouldSerializeExchSeg() => _exchSeg != null;
        public void ResetExchSeg() => _exchSeg = null;

        [ProtoMember(14, Name=@"EXCH_USERID")]
        [DefaultValue("")]
        public string ExchUserid
        {
            get { return _exchUserid ?? string.Empty;}
            set { _exchUserid = value;}
        }
        public bool ShouldSerializeExchUserid() => _exchUserid != null;
        public void ResetExchUserid() => _exchUserid = null;

        /// <summary>
        /// Uses the same lazy extension pattern as the other messages: storage for undeclared tags
        /// is created on demand through the ref argument.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
