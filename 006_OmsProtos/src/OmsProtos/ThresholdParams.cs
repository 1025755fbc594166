/*
 * Defines the protobuf-net contract threshold_params, with four optional fields on tags 1 to 4:
 * exchange segment, token, ISIN and update time. Unset strings read back as empty and an unset
 * time as 0. ShouldSerialize methods keep unset fields off the wire, Reset methods clear them, and
 * undeclared tags go to the extension slot.
 */
using System.ComponentModel;
using ProtoBuf;

namespace OmsProtos
{
    [ProtoContract(Name=@"threshold_params")]
    public partial class ThresholdParams : IExtensible
    {
       private IExtension __pbn__extensionData;
        
       private string _exchSeg;
        
       private string _token;
        
       private string _isin;
        
       /// <summary>
       /// Null means absent. Setting UpdateTime to 0 still marks it present, so tag 4 is written
       /// with value 0.
       /// </summary>
       private ulong? _updateTime;


       [ProtoMember(1, Name=@"EXCH_SEG")]
       [DefaultValue("")]
       public string ExchSeg
       {
            get { return _exchSeg ?? string.Empty;}
            set { _exchSeg = value;}
       }
       public bool ShouldSerializeExchSeg() => _exchSeg != null;
       public void ResetExchSeg() => _exchSeg = null;

       [ProtoMember(2, Name=@"TOKEN")]
       [DefaultValue("")]
       public string Token
       {
            get { return _token ?? string.Empty;}
            set { _token = value;}
       }
       public bool ShouldSerializeToken() => _token != null;
       public void ResetToken() => _token = null;

       /// <summary>
       /// Unlike in ThresholdData, ISIN is optional here. It is coalesced to empty on read and can
       /// be missing from the message.
       /// </summary>
       [ProtoMember(3, Name=@"ISIN")]
       [DefaultValue("")]
       public string Isin
       {
            get { return _isin ?? string.Empty;}
            set { _isin = value;}
       }
       public bool ShouldSerializeIsin() => _isin != null;
       public void ResetIsin() => _isin = null;

       [ProtoMember(4, Name=@"UPDATE_TIME")]
       public ulong UpdateTime
       {
            get { return _updateTime ?? default(ulong);}
            set { _updateTime = value;}
       }
       public bool ShouldSerializeUpdateTime() => _updateTime != null;
       public void ResetUpdateTime() => _updateTime = null;

       IExtension IExtensible.GetExtensionObject(bool createIfMissing)
               => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
}
