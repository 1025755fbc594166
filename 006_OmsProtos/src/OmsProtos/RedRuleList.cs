// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Three rule families (OBA, order and position) each carry repeated helps, ids, names and
  /// sub-tags, and the order family also has tags. Each list is written and read on its own, so
  /// matching the entry at index i across lists depends on the sender filling every list in step.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"red_rule_list")]
  public class RedRuleList : global::ProtoBuf.IExtensible
  {
    public RedRuleList() {}
    
    /// <summary>
    /// Every list is readonly and created with the object, so no property is ever null; callers
    /// fill the lists with Add rather than by assigning a new list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _OBA_RULE_HELPS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(1, Name=@"OBA_RULE_HELPS")]
    public global::System.Collections.Generic.List<string> ObaRuleHelps => _OBA_RULE_HELPS;

    /// <summary>
    /// IsPacked is not set, so each id is written as its own tag followed by a varint; an id of
    /// 300, for example, takes two bytes after its tag.
    /// </summary>
    private readonly global::System.Collections.Generic.List<uint> _OBA_RULE_IDS = new global::System.Collections.Generic.List<uint>();
    [global::ProtoBuf.ProtoMember(2, Name=@"OBA_RULE_IDS")]
    public global::System.Collections.Generic.List<uint> ObaRuleIds => _OBA_RULE_IDS;

    private readonly global::System.Collections.Generic.List<string> _OBA_RULE_NAMES = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(3, Name=@"OBA_RULE_NAMES")]
    public global::System.Collections.Generic.List<string> ObaRuleNames => _OBA_RULE_NAMES;

    private readonly global::System.Collections.Generic.List<string> _OBA_RULE_SUB_TAGS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(4, Name=@"OBA_RULE_SUB_TAGS")]
    public global::System.Collections.Generic.List<string> ObaRuleSubTags => _OBA_RULE_SUB_TAGS;

    /// <summary>
    /// The order family starts at field 5, after the four OBA fields, and the position family takes
    /// fields 10 to 13. Renumbering any of them stops data written under the old numbers from being
    /// read into the right list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _ORDER_RULE_HELPS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(5, Name=@"ORDER_RULE_HELPS")]
    public global::System.Collections.Generic.List<string> OrderRuleHelps => _ORDER_RULE_HELPS;

    private readonly global::System.Collections.Generic.List<uint> _ORDER_RULE_IDS = new global::System.Collections.Generic.List<uint>();
    [global::ProtoBuf.ProtoMember(6, Name=@"ORDER_RULE_IDS")]
    public global::System.Collections.Generic.List<uint> OrderRuleIds => _ORDER_RULE_IDS;

    private readonly global::System.Collections.Generic.List<string> _ORDER_RULE_NAMES = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(7, Name=@"ORDER_RULE_NAMES")]
    public global::System.Collections.Generic.List<string> OrderRuleNames => _ORDER_RULE_NAMES;

    /// <summary>
    /// Every family has a sub-tag list; an empty list simply writes no entries for field 4, 8 or
    /// 13.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _ORDER_RULE_SUB_TAGS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(8, Name=@"ORDER_RULE_SUB_TAGS")]
    public global::System.Collections.Generic.List<string> OrderRuleSubTags => _ORDER_RULE_SUB_TAGS;

    /// <summary>
    /// Only the order family has this tags list. Code that treats the three families alike cannot
    /// assume they share one set of lists.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _ORDER_RULE_TAGS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(9, Name=@"ORDER_RULE_TAGS")]
    public global::System.Collections.Generic.List<string> OrderRuleTags => _ORDER_RULE_TAGS;

    private readonly global::System.Collections.Generic.List<string> _POSITION_RULE_HELPS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(10, Name=@"POSITION_RULE_HELPS")]
    public global::System.Collections.Generic.List<string> PositionRuleHelps => _POSITION_RULE_HELPS;

    private readonly global::System.Collections.Generic.List<uint> _POSITION_RULE_IDS = new global::System.Collections.Generic.List<uint>();
    [global::ProtoBuf.ProtoMember(11, Name=@"POSITION_RULE_IDS")]
    public global::System.Collections.Generic.List<uint> PositionRuleIds => _POSITION_RULE_IDS;

    private readonly global::System.Collections.Generic.List<string> _POSITION_RULE_NAMES = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(12, Name=@"POSITION_RULE_NAMES")]
    public global::System.Collections.Generic.List<string> PositionRuleNames => _POSITION_RULE_NAMES;

    private readonly global::System.Collections.Generic.List<string> _POSITION_RULE_SUB_TAGS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(13, Name=@"POSITION_RULE_SUB_TAGS")]
    public global::System.Collections.Generic.List<string> PositionRuleSubTags => _POSITION_RULE_SUB_TAGS;

    /// <summary>
    /// Carries any fields a reader does not recognise, so a copy that is read and rewritten keeps
    /// them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
