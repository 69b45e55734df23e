/*
 * Defines the wire messages for the deactivate call: a request with no fields and a response
 * holding one integer result. Each message derives from SprotoTypeBase, which holds the presence
 * bits and the serialize and deserialize helpers used here. Encoding writes only the fields marked
 * present. Decoding walks the tags until read_tag gives -1 and passes any tag it does not handle
 * to read_unknow_data.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Deactivates the account for good.
	/// </summary>
	public class Deactivate
	{
		public Deactivate()
		{
		}

		/// <summary>
		/// Carries nothing.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// No fields, so the presence set is sized zero and encode writes an empty message.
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
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					default:
						// Every tag that arrives goes here, so the request keeps no data from the
						// message.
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
		/// result is EStatusCode.OK when the account is gone.
		/// </summary>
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

			private long _result;
			public long result
			{
				get
				{
					return this._result;
				}
				set
				{
					// Any assignment marks index 0 present, even 0, so HasResult tells an unset
					// result from a zero one.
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

			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.result = this.deserialize.read_integer();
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

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "result:" + this.result.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
