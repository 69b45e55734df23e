/*
 * Defines the friend-heart call: a request with a string fb_id and an integer op, and a response
 * with one integer errcode. Request tags 1 and 2 map to presence indices 0 and 1; the response
 * uses tag 1 and index 0. Both messages encode only the fields marked present. Both decode by
 * looping on read_tag until -1, and both skip tags they do not handle.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Gives (op 1) or takes (op 2) a friend's heart, by the friend's platform id.
	/// </summary>
	public class FriendHeart
	{
		public FriendHeart()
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

			private string _fb_id;
			public string fb_id
			{
				get
				{
					return this._fb_id;
				}
				set
				{
					base.has_field.set_field(0, true);
					// Setting fb_id marks it present even when the value is null or empty.
					this._fb_id = value;
				}
			}
			public bool HasFb_id
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _op;
			public long op
			{
				get
				{
					return this._op;
				}
				set
				{
					base.has_field.set_field(1, true);
					// Any value is stored and marked present; nothing here limits op to 1 or 2.
					this._op = value;
				}
			}
			public bool HasOp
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
						this.fb_id = this.deserialize.read_string();
						break;
					case 2: 
						this.op = this.deserialize.read_integer();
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
					serialize.write_string (fb_id, 1);
				}

				if (base.has_field.has_field (1)) {
					// op is written under tag 2 only if it was set, so a request without op
					// carries just the id.
					serialize.write_integer (op, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "fb_id:" + this.fb_id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					// With fb_id f9 and op 1, the result is {fb_id:f9;op:1;}.
					ss = ss + "op:" + this.op.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		public class response : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 1;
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
					// Marks errcode present, so HasErrcode can tell a received 0 apart from a
					// missing value.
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

			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						// A later duplicate of tag 1 overwrites the errcode.
						this.errcode = this.deserialize.read_integer();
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
					// An errcode that was never set is left out of the response.
					serialize.write_integer (errcode, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "errcode:" + this.errcode.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
