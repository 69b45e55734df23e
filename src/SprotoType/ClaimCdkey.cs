/*
 * Pairs a request holding one string with a response holding one integer. Both are Sproto types
 * built the same way: setters flag a slot, encode emits each flagged slot under tag slot plus one,
 * and the byte-array constructors run decode to rebuild the object. Either side can be encoded to
 * a stream or rebuilt from bytes.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Redeems a gift code.
	/// </summary>
	public class ClaimCdkey
	{
		public ClaimCdkey()
		{
		}

		/// <summary>
		/// The code to redeem.
		/// </summary>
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

			/// <summary>
			/// The gift code, lower case.
			/// </summary>
			private string _cdkey;
			/// <summary>
			/// Any assignment, an empty string included, flags the field as present.
			/// </summary>
			public string cdkey
			{
				get
				{
					return this._cdkey;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._cdkey = value;
				}
			}
			public bool HasCdkey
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
						// Tag 1 is the only tag read; read_string fills cdkey and flags it, and
						// all other tags are skipped.
						this.cdkey = this.deserialize.read_string();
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
					serialize.write_string (cdkey, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "cdkey:" + this.cdkey.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// The result of the redemption.
		/// </summary>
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

			/// <summary>
			/// 0 when the code was redeemed; otherwise why it was refused.
			/// </summary>
			private long _code;
			/// <summary>
			/// The field holds 0 until something is decoded or assigned, so only HasCode tells an
			/// absent code from a real 0.
			/// </summary>
			public long code
			{
				get
				{
					return this._code;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._code = value;
				}
			}
			public bool HasCode
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// A reply without tag 1 leaves HasCode false and code at its default of 0.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.code = this.deserialize.read_integer();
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
					serialize.write_integer (code, 1);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Returns {code:0;} for a decoded 0 and {} when tag 1 was absent.
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "code:" + this.code.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
