/*
 * Request and response bodies for the bind call. The request carries two integers and two strings.
 * The response returns an error code and the account kind. Both follow the same pattern: setters
 * mark presence, encode writes only present fields under tag index plus one, and decode reads tags
 * until -1, skipping unknown ones.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Binds a sign-in channel account to the current account (id 21).
	/// </summary>
	public class Bind
	{
		public Bind()
		{
		}

		/// <summary>
		/// The channel, the account kind (1 Facebook, 2 Google Play, 3 Game Center, 4 Steam) and its id.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Four presence slots, for indexes 0 to 3, matching tags 1 to 4.
			/// </summary>
			private static int max_field_count  = 4;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _channel_type;
			public long channel_type
			{
				get
				{
					return this._channel_type;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._channel_type = value;
				}
			}
			public bool HasChannel_type
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _account_type;
			public long account_type
			{
				get
				{
					return this._account_type;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._account_type = value;
				}
			}
			public bool HasAccount_type
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// String fields use the same presence bits as the integers, so an empty account_id
			/// that was set is still sent, while an unset one is not.
			/// </summary>
			private string _account_id;
			public string account_id
			{
				get
				{
					return this._account_id;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._account_id = value;
				}
			}
			public bool HasAccount_id
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private string _token;
			public string token
			{
				get
				{
					return this._token;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._token = value;
				}
			}
			public bool HasToken
			{
				get
				{
					return base.has_field.has_field (3);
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
						this.channel_type = this.deserialize.read_integer();
						break;
					case 2: 
						this.account_type = this.deserialize.read_integer();
						break;
					case 3: 
						// Tags 3 and 4 are read as strings. A sender that writes them as integers
						// would not match this layout.
						this.account_id = this.deserialize.read_string();
						break;
					case 4: 
						this.token = this.deserialize.read_string();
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
					serialize.write_integer (channel_type, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (account_type, 2);
				}

				// Strings go through write_string and integers through write_integer. The tag
				// numbers must match the decode cases above.
				if (base.has_field.has_field (2)) {
					serialize.write_string (account_id, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_string (token, 4);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "channel_type:" + this.channel_type.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "account_type:" + this.account_type.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "account_id:" + this.account_id.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "token:" + this.token.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// errcode 0 on success, with the account kind that was bound.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Two slots: errcode at index 0 and account_type at index 1.
			/// </summary>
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

			private long _account_type;
			public long account_type
			{
				get
				{
					return this._account_type;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._account_type = value;
				}
			}
			public bool HasAccount_type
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
						// Absent errcode leaves HasErrcode false and errcode 0. Check HasErrcode
						// before reading 0 as success.
						this.errcode = this.deserialize.read_integer();
						break;
					case 2: 
						this.account_type = this.deserialize.read_integer();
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
					serialize.write_integer (account_type, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// Example: errcode 0 and account_type 2 print as {errcode:0;account_type:2;}.
				if (base.has_field.has_field (0)) {
					ss = ss + "errcode:" + this.errcode.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "account_type:" + this.account_type.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
