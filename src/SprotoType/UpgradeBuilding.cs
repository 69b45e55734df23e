/*
 * Defines the request and response messages for a building upgrade, each a Sproto message whose
 * long fields are tracked by a presence bit that the property setter turns on. A caller fills
 * request.bid and worker_bid, and encode writes only the fields that were set, each tagged one
 * above its bit index. The reply is parsed by the response(byte[]) constructor, which decodes at
 * once. HasCode, HasBid and HasTimestamp then tell a value of zero apart from one that never
 * arrived. The outer class holds no state and only groups the two messages.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// An upgrade of a building of the player's town by the worker of a hut.
	/// </summary>
	public class UpgradeBuilding
	{
		public UpgradeBuilding()
		{
		}

		/// <summary>
		/// The building to upgrade and the worker hut that works on it.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 2;
			public request() : base(max_field_count)
			{

			}

			/// <summary>
			/// The base constructor runs before this body and takes the buffer, so decode can read
			/// from it right away; an instance built this way has only the fields that were on the
			/// wire marked present.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _bid;
			public long bid
			{
				get
				{
					return this._bid;
				}
				// The setter marks bit 0 even when the value is 0, so bid = 0 is still encoded as
				// tag 1 rather than dropped.
				set
				{
					base.has_field.set_field(0, true);
					this._bid = value;
				}
			}
			public bool HasBid
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _worker_bid;
			public long worker_bid
			{
				get
				{
					return this._worker_bid;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._worker_bid = value;
				}
			}
			public bool HasWorker_bid
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Reads tags until read_tag returns -1. Tag n is stored through its setter, which
				// marks bit n-1. A tag that appears twice keeps its last value, because the setter
				// just assigns.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.bid = this.deserialize.read_integer();
						break;
					case 2: 
						this.worker_bid = this.deserialize.read_integer();
						break;
					// Tags other than 1 and 2 are skipped, so a message carrying extra fields
					// still decodes here.
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				// Example: with only bid = 5 set, only tag 1 is written; the decoded copy reports
				// HasWorker_bid false and worker_bid 0.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (bid, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (worker_bid, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				// Lists present fields in bit order, for example {bid:5;worker_bid:9;}; with
				// nothing set it yields {}.
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "bid:" + this.bid.ToString() + ";";
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "worker_bid:" + this.worker_bid.ToString() + ";";
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// code is 0 when the upgrade started; timestamp is when it ends (game-clock seconds).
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

			private long _code;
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

			private long _bid;
			public long bid
			{
				get
				{
					return this._bid;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._bid = value;
				}
			}
			public bool HasBid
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

			protected override void decode()
			{
				int tag = -1;
				// Tags 1 to 3 map to code, bid and timestamp at bits 0 to 2. These numbers must
				// match the tags encode writes, or a round trip misplaces or drops fields.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.code = this.deserialize.read_integer();
						break;
					case 2: 
						this.bid = this.deserialize.read_integer();
						break;
					case 3: 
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
				// Writes code, bid and timestamp as tags 1, 2 and 3, each only when its bit is
				// set; a fresh response encodes no fields.
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (code, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (bid, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (timestamp, 3);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "code:" + this.code.ToString() + ";";
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "bid:" + this.bid.ToString() + ";";
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "timestamp:" + this.timestamp.ToString() + ";";
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
