/*
 * Defines a protobuf-net contract of five optional long fields on tags 1 to 5: feed time, LTP,
 * volume, algo volume and quantity. Unlike the other messages in this namespace, the contract
 * attribute gives no message name. Each value becomes present only once assigned; unset ones read
 * as 0 and are skipped on write through their ShouldSerialize methods.
 */
using ProtoBuf;

namespace OmsProtos
{
    [ProtoContract]
    public partial class TickVolume : IExtensible
    {
        private IExtension __pbn__extensionData;
        
        /// <summary>
        /// All five backing fields are nullable longs, so presence is tracked apart from the value.
        /// An explicit 0 is written, while a value that was never set is not.
        /// </summary>
        private long? _feedTime;
        
        private long? _ltp;
        
        private long? _volume;
        
        private long? _algoVolume;
        
        private long? _qty;

        [ProtoMember(1, Name=@"FEED_TIME")]
        public long FeedTime
        {
            get { return _feedTime ?? default(long);}
            set { _feedTime = value;}
        }
        public bool ShouldSerializeFeedTime() => _feedTime != null;
        public void ResetFeedTime() => _feedTime = null;

        [ProtoMember(2, Name=@"LTP")]
        public long Ltp
        {
            get { return _ltp ?? default(long);}
            set { _ltp = value;}
        }
        public bool ShouldSerializeLtp() => _ltp != null;
        public void ResetLtp() => _ltp = null;

        [ProtoMember(3, Name=@"VOLUME")]
        public long Volume
        {
            get { return _volume ?? default(long);}
            set { _volume = value;}
        }
        public bool ShouldSerializeVolume() => _volume != null;
        public void ResetVolume() => _volume = null;

        /// <summary>
        /// Stored apart from Volume; nothing here relates the two or checks that one lies within
        /// the other.
        /// </summary>
        [ProtoMember(4, Name=@"ALGO_VOLUME")]
        public long AlgoVolume
        {
            get { return _algoVolume ?? default(long);}
            set { _algoVolume = value;}
        }
        public bool ShouldSerializeAlgoVolume() => _algoVolume != null;
        public void ResetAlgoVolume() => _algoVolume = null;

        [ProtoMember(5, Name=@"QTY")]
        public long Qty
        {
            get { return _qty ?? default(long);}
            set { _qty = value;}
        }
        public bool ShouldSerializeQty() => _qty != null;
        public void ResetQty() => _qty = null;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
