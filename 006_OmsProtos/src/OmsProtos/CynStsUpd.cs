/*
 * Defines a protobuf-net message contract with two required string fields and two optional
 * unsigned 64-bit fields. The nullable backing fields record whether fields 3 and 4 were ever set,
 * and the matching ShouldSerialize/Reset pairs act on that. The extension object holds any fields
 * that the contract does not declare.
 */
namespace OmsProtos
{
    [global::ProtoBuf.ProtoContractAttribute(Name = @"cyn_sts_upd")]
    public class CynStsUpd : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
		private string _ExchSeg;
		private string _ExchUserId;
		private ulong? _EvleriaTimeStamp;
		private ulong? _EvleriaNsecs;

        [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"EXCH_SEG", IsRequired = true)]
        public string ExchSeg
		{
			get { return _ExchSeg; }
			set { _ExchSeg = value; }
		}

		[global::ProtoBuf.ProtoMemberAttribute(2, Name=@"EXCH_USER_ID", IsRequired = true)]
        public string ExchUserId
		{
			get { return _ExchUserId; }
			set { _ExchUserId = value; }
		}

		[global::ProtoBuf.ProtoMemberAttribute(3, Name=@"EVLERIA_TIME_STAMP")]
        public ulong EvleriaTimeStamp
		{
			// An unset value reads back as 0, so a caller can't tell unset from an explicit zero
			// here; ShouldSerializeEvleriaTimeStamp can tell them apart.
			get { return _EvleriaTimeStamp ?? default; }
			set { _EvleriaTimeStamp = value; }
		}

		/// <summary>
		/// protobuf-net finds ShouldSerialize* and Reset* by naming convention, so field 3 is
		/// written only after the setter has run.
		/// </summary>
		public bool ShouldSerializeEvleriaTimeStamp() { return _EvleriaTimeStamp != null; }
		public void ResetEvleriaTimeStamp() { _EvleriaTimeStamp = null; }

		[global::ProtoBuf.ProtoMemberAttribute(4, Name=@"EVLERIA_NSECS")]
        public ulong EvleriaNsecs
		{
			get { return _EvleriaNsecs ?? default; }
			set { _EvleriaNsecs = value; }
		}

		public bool ShouldSerializeEvleriaNsecs() { return _EvleriaNsecs != null; }
		public void ResetEvleriaNsecs() { _EvleriaNsecs = null; }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
