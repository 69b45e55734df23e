/*
 * Pairs a request and a response for deciding on one join request. The request sends the
 * applicant's uid as tag 1 and accept as tag 2. The response returns errcode as tag 1 and a nested
 * union.MemberInfo object as tag 2. Both classes follow one pattern: setters flag has_field slots,
 * encode writes only the flagged slots under their tags, and the byte[] constructor calls decode
 * at once, so a received message is fully populated on construction.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Accepts (accept 1) or rejects (accept 0) a join request.
	/// </summary>
	public class GuildApplyHandle
	{
		public GuildApplyHandle()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 2;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _uid;
			public long uid
			{
				get
				{
					return this._uid;
				}
				set
				{
					// uid lives in slot 0 and is sent as tag 1; the receiving side can check
					// HasUid to see whether the sender supplied it.
					base.has_field.set_field(0, true);
					this._uid = value;
				}
			}
			public bool HasUid
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _accept;
			public long accept
			{
				get
				{
					return this._accept;
				}
				set
				{
					// accept is a plain long, and the values 1 and 0 from the class summary are
					// not enforced here, so any other number is encoded as given.
					base.has_field.set_field(1, true);
					this._accept = value;
				}
			}
			public bool HasAccept
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.uid = this.deserialize.read_integer();
						break;
					case 2: 
						this.accept = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (uid, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (accept, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "uid:" + this.uid.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "accept:" + this.accept.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		public class response : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 2;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _errcode;
			public long errcode
			{
				get
				{
					return this._errcode;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._errcode = value;
				}
			}
			public bool HasErrcode
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private union.MemberInfo _member;
			public union.MemberInfo member
			{
				get
				{
					return this._member;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._member = value;
				}
			}
			public bool HasMember
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.errcode = this.deserialize.read_integer();
						break;
					case 2: 
						// The nested member is decoded by read_obj into its own union.MemberInfo
						// instance and assigned through the setter, which flags slot 1.
						this.member = this.deserialize.read_obj<union.MemberInfo>();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (errcode, 1);
				}

				if (base.has_field.has_field (1)) {
					// write_obj serialises the nested object under tag 2, and it is reached only
					// when member was assigned.
					serialize.write_obj (member, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "errcode:" + this.errcode.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					// member is read here only when slot 1 is flagged, so an unset member is never
					// touched.
					ss = ss + "member:" + this.member.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
