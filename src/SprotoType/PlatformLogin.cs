/*
 * Defines the PlatformLogin exchange as two nested types: a request with nine optional fields,
 * including a nested common.PlatformCommon, and a response with five integer fields. Both follow
 * one pattern: setters mark a presence bit, decode assigns fields from a byte buffer through those
 * setters, encode writes the marked fields and ToString prints them. In the request the bits run
 * 0–8 but the tags are 1–8 and 10, so the last field breaks the tag − 1 rule. Tag 9 has no field
 * and is skipped on decode.
 */
using Sproto;

namespace SprotoType
{
	public class PlatformLogin
	{
		public PlatformLogin()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Eleven is the highest tag, 10, plus one; it is not the number of fields, which is
			/// nine.
			/// </summary>
			private static int max_field_count  = 11;
			public request() : base(max_field_count)
			{

			}

			/// <summary>
			/// Decodes immediately. Fields absent from the buffer keep their defaults, and their
			/// Has flags stay false.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _platform;
			public long platform
			{
				get
				{
					return this._platform;
				}
				set
				{
					// Presence bit 0 pairs with wire tag 1, and each later property follows the
					// same offset up to client_type.
					base.has_field.set_field(0, true);
					this._platform = value;
				}
			}
			public bool HasPlatform
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// account_type and the other long fields read 0 until assigned, so only the presence
			/// bit tells an unset field from a zero.
			/// </summary>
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

			private string _pf;
			public string pf
			{
				get
				{
					return this._pf;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._pf = value;
				}
			}
			public bool HasPf
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			private long _lang;
			public long lang
			{
				get
				{
					return this._lang;
				}
				set
				{
					base.has_field.set_field(5, true);
					this._lang = value;
				}
			}
			public bool HasLang
			{
				get
				{
					return base.has_field.has_field (5);
				}
			}

			/// <summary>
			/// Nested object, written and read as a sub-message on tag 7. Its contents are handled
			/// by PlatformCommon itself.
			/// </summary>
			private global::SprotoType.common.PlatformCommon _ud;
			public global::SprotoType.common.PlatformCommon ud
			{
				get
				{
					return this._ud;
				}
				set
				{
					base.has_field.set_field(6, true);
					this._ud = value;
				}
			}
			public bool HasUd
			{
				get
				{
					return base.has_field.has_field (6);
				}
			}

			private long _client_type;
			public long client_type
			{
				get
				{
					return this._client_type;
				}
				set
				{
					base.has_field.set_field(7, true);
					this._client_type = value;
				}
			}
			public bool HasClient_type
			{
				get
				{
					return base.has_field.has_field (7);
				}
			}

			private string _client_channel;
			public string client_channel
			{
				get
				{
					return this._client_channel;
				}
				set
				{
					// Bit 8 here is carried on tag 10, breaking the off-by-one pattern of the
					// earlier fields.
					base.has_field.set_field(8, true);
					this._client_channel = value;
				}
			}
			public bool HasClient_channel
			{
				get
				{
					return base.has_field.has_field (8);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Each pass reads one tag, and -1 ends the loop. Tag 9, like any other unlisted
				// tag, reaches the default branch and is skipped.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.platform = this.deserialize.read_integer();
						break;
					case 2: 
						this.account_type = this.deserialize.read_integer();
						break;
					case 3: 
						this.account_id = this.deserialize.read_string();
						break;
					case 4: 
						this.token = this.deserialize.read_string();
						break;
					case 5: 
						this.pf = this.deserialize.read_string();
						break;
					case 6: 
						this.lang = this.deserialize.read_integer();
						break;
					case 7: 
						this.ud = this.deserialize.read_obj<global::SprotoType.common.PlatformCommon>();
						break;
					case 8: 
						this.client_type = this.deserialize.read_integer();
						break;
					// Tag 10 maps to client_channel, which is bit 8 through the setter.
					case 10: 
						this.client_channel = this.deserialize.read_string();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				// Open comes first. Fields are then written in bit order 0–8, which is also
				// ascending tag order, and close ends the message and its result is returned.
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (platform, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (account_type, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_string (account_id, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_string (token, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_string (pf, 5);
				}

				if (base.has_field.has_field (5)) {
					serialize.write_integer (lang, 6);
				}

				if (base.has_field.has_field (6)) {
					serialize.write_obj (ud, 7);
				}

				if (base.has_field.has_field (7)) {
					serialize.write_integer (client_type, 8);
				}

				// Guarded by bit 8 but written with tag 10, matching the decode case above, so
				// changing one requires changing the other.
				if (base.has_field.has_field (8)) {
					serialize.write_string (client_channel, 10);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// Prints the present request fields in bit order. For example, platform 1 and lang
				// 2 give "{platform:1;lang:2;}". The nested ud prints through its own ToString.
				if (base.has_field.has_field (0)) {
					ss = ss + "platform:" + this.platform.ToString() + ";";;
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
				if (base.has_field.has_field (4)) {
					ss = ss + "pf:" + this.pf.ToString() + ";";;
				}
				if (base.has_field.has_field (5)) {
					ss = ss + "lang:" + this.lang.ToString() + ";";;
				}
				if (base.has_field.has_field (6)) {
					ss = ss + "ud:" + this.ud.ToString() + ";";;
				}
				if (base.has_field.has_field (7)) {
					ss = ss + "client_type:" + this.client_type.ToString() + ";";;
				}
				if (base.has_field.has_field (8)) {
					ss = ss + "client_channel:" + this.client_channel.ToString() + ";";;
				}

				// Closes the braces, so a request with no fields set yields "{}".
				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// Second message type for PlatformLogin, holding only integer fields on tags 1 to 5, with
		/// bits 0–4 following tag − 1.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Six is the highest tag, 5, plus one.
			/// </summary>
			private static int max_field_count  = 6;
			public response() : base(max_field_count)
			{
				
			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				// Decodes as soon as the buffer is given.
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
					// An errcode of 0 assigned by the sender is encoded and reads back with
					// HasErrcode true. If errcode is never assigned it is also 0, but HasErrcode
					// is false.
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

			private long _uid;
			public long uid
			{
				get
				{
					return this._uid;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._uid = value;
				}
			}
			public bool HasUid
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _timestamp;
			public long timestamp
			{
				get
				{
					return this._timestamp;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._timestamp = value;
				}
			}
			public bool HasTimestamp
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			/// <summary>
			/// war_time and first_login use bits 3 and 4 and tags 4 and 5.
			/// </summary>
			private long _war_time;
			public long war_time
			{
				get
				{
					return this._war_time;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._war_time = value;
				}
			}
			public bool HasWar_time
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private long _first_login;
			public long first_login
			{
				get
				{
					return this._first_login;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._first_login = value;
				}
			}
			public bool HasFirst_login
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Unknown tags, including any above 5, are skipped so the known ones still decode.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.errcode = this.deserialize.read_integer();
						break;
					case 2: 
						this.uid = this.deserialize.read_integer();
						break;
					case 3: 
						this.timestamp = this.deserialize.read_integer();
						break;
					case 4: 
						this.war_time = this.deserialize.read_integer();
						break;
					case 5: 
						this.first_login = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				// Only marked fields are written, so an empty response produces no fields between
				// open and close.
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (errcode, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (uid, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (timestamp, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (war_time, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_integer (first_login, 5);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// For example, errcode 0 and uid 9 give "{errcode:0;uid:9;}".
				if (base.has_field.has_field (0)) {
					ss = ss + "errcode:" + this.errcode.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "uid:" + this.uid.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "timestamp:" + this.timestamp.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "war_time:" + this.war_time.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "first_login:" + this.first_login.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
