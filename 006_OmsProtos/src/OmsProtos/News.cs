// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Twelve of the thirteen fields are strings and one, NewsId, is a long. Every field is optional,
  /// with presence kept in its nullable backing field and reported by its ShouldSerialize method.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"news")]
  public class News : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The empty constructor leaves all thirteen fields absent. Reading any string property then
    /// gives "" and NewsId gives 0.
    /// </summary>
    public News() {}
    
    private string _CATEGORY;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"CATEGORY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Category
    {
      // Coalescing to "" means code reading Category never sees null, even from a message that
      // omitted the field.
      get => _CATEGORY ?? string.Empty;
      set => _CATEGORY = value;
    }
    public bool ShouldSerializeCategory() => _CATEGORY != null;
    /// <summary>
    /// Resetting is not the same as setting "". After ResetCategory the field is left out of the
    /// output; after Category = "" it is present and written.
    /// </summary>
    public void ResetCategory() => _CATEGORY = null;

    private string _COMP_CODE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"COMP_CODE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CompCode
    {
      get => _COMP_CODE ?? string.Empty;
      set => _COMP_CODE = value;
    }
    public bool ShouldSerializeCompCode() => _COMP_CODE != null;
    public void ResetCompCode() => _COMP_CODE = null;

    private string _COMP_NAME;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"COMP_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CompName
    {
      get => _COMP_NAME ?? string.Empty;
      set => _COMP_NAME = value;
    }
    public bool ShouldSerializeCompName() => _COMP_NAME != null;
    public void ResetCompName() => _COMP_NAME = null;

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// The Leg2 fields use separate tags from ExchSeg and Token, so a message may carry either
    /// pair, both or neither. Nothing in this class ties them together.
    /// </summary>
    private string _EXCH_SEG_LEG2;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"EXCH_SEG_LEG2")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSegLeg2
    {
      get => _EXCH_SEG_LEG2 ?? string.Empty;
      set => _EXCH_SEG_LEG2 = value;
    }
    public bool ShouldSerializeExchSegLeg2() => _EXCH_SEG_LEG2 != null;
    public void ResetExchSegLeg2() => _EXCH_SEG_LEG2 = null;

    private string _HEADLINE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"HEADLINE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Headline
    {
      get => _HEADLINE ?? string.Empty;
      set => _HEADLINE = value;
    }
    public bool ShouldSerializeHeadline() => _HEADLINE != null;
    public void ResetHeadline() => _HEADLINE = null;

    private string _IMPACT;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"IMPACT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Impact
    {
      get => _IMPACT ?? string.Empty;
      set => _IMPACT = value;
    }
    public bool ShouldSerializeImpact() => _IMPACT != null;
    public void ResetImpact() => _IMPACT = null;

    /// <summary>
    /// NewsDate travels as a plain string. This class does no parsing or format check, so any text
    /// set here is written unchanged.
    /// </summary>
    private string _NEWS_DATE;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"NEWS_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string NewsDate
    {
      get => _NEWS_DATE ?? string.Empty;
      set => _NEWS_DATE = value;
    }
    public bool ShouldSerializeNewsDate() => _NEWS_DATE != null;
    public void ResetNewsDate() => _NEWS_DATE = null;

    /// <summary>
    /// The only numeric field here. It reads 0 when absent and is written as a varint, so small
    /// positive ids take few bytes while negative ones take ten.
    /// </summary>
    private long? _NEWS_ID;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"NEWS_ID")]
    public long NewsId
    {
      get => _NEWS_ID ?? default;
      set => _NEWS_ID = value;
    }
    /// <summary>
    /// Tests whether NewsId was set, so an explicit NewsId = 0 is still written.
    /// </summary>
    public bool ShouldSerializeNewsId() => _NEWS_ID != null;
    public void ResetNewsId() => _NEWS_ID = null;

    private string _NEWS_TEXT;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"NEWS_TEXT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string NewsText
    {
      get => _NEWS_TEXT ?? string.Empty;
      // Assigning null clears presence: after NewsText = null the getter returns "" and
      // ShouldSerializeNewsText returns false.
      set => _NEWS_TEXT = value;
    }
    public bool ShouldSerializeNewsText() => _NEWS_TEXT != null;
    public void ResetNewsText() => _NEWS_TEXT = null;

    private string _SENTIMENT;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"SENTIMENT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Sentiment
    {
      get => _SENTIMENT ?? string.Empty;
      set => _SENTIMENT = value;
    }
    public bool ShouldSerializeSentiment() => _SENTIMENT != null;
    public void ResetSentiment() => _SENTIMENT = null;

    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    private string _TOKEN_LEG2;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"TOKEN_LEG2")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TokenLeg2
    {
      get => _TOKEN_LEG2 ?? string.Empty;
      set => _TOKEN_LEG2 = value;
    }
    public bool ShouldSerializeTokenLeg2() => _TOKEN_LEG2 != null;
    public void ResetTokenLeg2() => _TOKEN_LEG2 = null;

    /// <summary>
    /// When reading, protobuf-net keeps here any field with a tag outside 1 to 13, so such fields
    /// survive a read followed by a write. The store is null until first requested.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Passing the field by ref lets Extensible.GetExtensionObject store a newly created extension
    /// on this instance when createIfMissing is true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
