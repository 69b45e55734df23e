/*
 * Defines an empty request and a three-field response as Sproto types. The request has no fields,
 * so its encode opens and closes the stream with nothing written in between, and its decode only
 * skips. The response holds two integers and a string: setters flag slots 0 to 2, encode writes
 * the flagged ones under tags 1 to 3, and the byte-array constructor rebuilds them through decode.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Guest account creation, sent with no body under id 1.
	/// </summary>
	public class Create
	{
		public Create()
		{
		}

		/// <summary>
		/// Carries nothing; the server makes the account.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// There are zero slots because the request has no fields to flag.
			/// </summary>
			private static int max_field_count  = 0;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			protected override void decode()
			{
				int tag = -1;
				// Every tag falls to default and is skipped, so bytes given to the buffer
				// constructor never change the request.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// The new account: result is EStatusCode.OK on success, with its id and token.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 3;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _result;
			/// <summary>
			/// result stays 0 until it is decoded or assigned; HasResult is what tells a sent 0
			/// from a missing tag.
			/// </summary>
			public long result
			{
				get
				{
					return this._result;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._result = value;
				}
			}
			public bool HasResult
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

			private string _token;
			public string token
			{
				get
				{
					return this._token;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._token = value;
				}
			}
			public bool HasToken
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Tags 1 to 3 fill result, uid and token. If the reply lacks one of them, that
				// field's Has flag stays false and the field keeps its default, 0 for the integers
				// and null for token.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.result = this.deserialize.read_integer();
						break;
					case 2: 
						this.uid = this.deserialize.read_integer();
						break;
					case 3: 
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
					serialize.write_integer (result, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (uid, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_string (token, 3);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "result:" + this.result.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "uid:" + this.uid.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					// Like result and uid, token is printed in full, for example
					// {result:0;uid:42;token:abc;}.
					ss = ss + "token:" + this.token.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
