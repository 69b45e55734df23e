/*
 * Defines Ping as a request carrying one integer timestamp and a response carrying one integer
 * lag, each on tag 1 with presence bit 0. Both types decode on construction from bytes and write
 * their single field only when it has been assigned. Both print "{}" when it has not.
 */
using Sproto;

namespace SprotoType
{
	public class Ping
	{
		public Ping()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Two is the single tag, 1, plus one.
			/// </summary>
			private static int max_field_count  = 2;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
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
					base.has_field.set_field(0, true);
					this._timestamp = value;
				}
			}
			public bool HasTimestamp
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// The only known tag is 1, and anything else is skipped. A repeated tag 1 leaves
				// the last timestamp.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.timestamp = this.deserialize.read_integer();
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

				// An unassigned timestamp writes nothing between open and close.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (timestamp, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// A timestamp of 100 prints "{timestamp:100;}".
					ss = ss + "timestamp:" + this.timestamp.ToString() + ";";;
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

			private long _lag;
			public long lag
			{
				get
				{
					return this._lag;
				}
				set
				{
					// Bit 0 marks lag as present, and decode sets it through this setter when tag
					// 1 arrives.
					base.has_field.set_field(0, true);
					this._lag = value;
				}
			}
			public bool HasLag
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
						this.lag = this.deserialize.read_integer();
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
					// Written only when lag was assigned; an assigned 0 is still sent.
					serialize.write_integer (lag, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "lag:" + this.lag.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
