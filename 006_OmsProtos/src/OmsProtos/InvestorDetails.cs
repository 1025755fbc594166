// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"investor_details")]
  public class InvestorDetails : global::ProtoBuf.IExtensible
  {
    public InvestorDetails() {}
    
    /// <summary>
    /// The list exists from construction, so it is never null. Decoding appends one element per
    /// incoming item, and an empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ClientDetails> _CLIENTDETAILS = new global::System.Collections.Generic.List<ClientDetails>();
    [global::ProtoBuf.ProtoMember(1, Name=@"CLIENTDETAILS")]
    public global::System.Collections.Generic.List<ClientDetails> Clientdetails => _CLIENTDETAILS;

    /// <summary>
    /// A single optional sub-message. It is null on a new instance and after decoding any message
    /// without field 2, so readers must null-check it.
    /// </summary>
    private UserDetails _USERDETAILS;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"USERDETAILS")]
    [global::System.ComponentModel.DefaultValue(null)]
    public UserDetails Userdetails
    {
      get => _USERDETAILS;
      set => _USERDETAILS = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
