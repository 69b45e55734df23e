/*
 * Login with a stored account id and token. The request carries uid, token and language under tags
 * 1 to 3, and the response returns errcode, the server timestamp and the war time under tags 1 to
 * 3. Each property's setter sets a presence bit, encode emits only the flagged fields in tag
 * order, and decode repopulates them through the setters until read_tag returns -1.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Login with a saved account id and token (legacy path, id 2).
	/// </summary>
	public class Login
	{
		public Login()
		{
		}

		/// <summary>
		/// The saved account and the chosen language.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Three bits: uid 0, token 1, lang 2.
			/// </summary>
			private static int max_field_count  = 3;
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
					// uid is sent whenever assigned, including 0, because the bit is set
					// regardless of the value.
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

			private string _token;
			public string token
			{
				get
				{
					return this._token;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._token = value;
				}
			}
			public bool HasToken
			{
				get
				{
					return base.has_field.has_field (1);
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
					base.has_field.set_field(2, true);
					this._lang = value;
				}
			}
			public bool HasLang
			{
				get
				{
					return base.has_field.has_field (2);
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
						// Tag 1 is the integer uid; the remaining request fields follow as tags 2
						// and 3.
						this.uid = this.deserialize.read_integer();
						break;
					case 2: 
						this.token = this.deserialize.read_string();
						break;
					case 3: 
						this.lang = this.deserialize.read_integer();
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
					// The token is written as a string under tag 2, between the uid and lang
					// integers, which keeps the tags ascending.
					serialize.write_string (token, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (lang, 3);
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
					ss = ss + "token:" + this.token.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "lang:" + this.lang.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// errcode 0 on success, with the server clock and the war time.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Three bits: errcode 0, timestamp 1, war_time 2.
			/// </summary>
			private static int max_field_count  = 3;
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

			private long _timestamp;
			public long timestamp
			{
				get
				{
					return this._timestamp;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._timestamp = value;
				}
			}
			public bool HasTimestamp
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _war_time;
			public long war_time
			{
				get
				{
					return this._war_time;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._war_time = value;
				}
			}
			public bool HasWar_time
			{
				get
				{
					return base.has_field.has_field (2);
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
						// A response without tag 1 leaves errcode at 0 and HasErrcode false, which
						// looks like success unless the flag is checked.
						this.errcode = this.deserialize.read_integer();
						break;
					case 2: 
						this.timestamp = this.deserialize.read_integer();
						break;
					case 3: 
						// war_time is optional like the other fields; when absent it stays 0 with
						// HasWar_time false.
						this.war_time = this.deserialize.read_integer();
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
					serialize.write_integer (timestamp, 2);
				}

				if (base.has_field.has_field (2)) {
					// Each of the three integers is written only if its bit is set, in tag order
					// 1, 2, 3.
					serialize.write_integer (war_time, 3);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// For errcode 0 and timestamp 50 set, the text is {errcode:0;timestamp:50;}.
					ss = ss + "errcode:" + this.errcode.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "timestamp:" + this.timestamp.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "war_time:" + this.war_time.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
