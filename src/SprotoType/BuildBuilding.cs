/*
 * Request-only message for placing a building. It has four integer fields, tags 1 to 4, tracked by
 * has_field indexes 0 to 3. encode skips fields never set. decode marks each read field present
 * through its setter. ToString lists the set fields in order.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// A new building placed in the player's town: its id, place and level. It has only a request body.
	/// </summary>
	public class BuildBuilding
	{
		public BuildBuilding()
		{
		}

		/// <summary>
		/// bid is the new building's id (its low byte is the type); x and y its row and column.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Four presence slots, one per field. Adding a field means raising this count.
			/// </summary>
			private static int max_field_count  = 4;
			public request() : base(max_field_count)
			{

			}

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
				set
				{
					// Index 0 here pairs with wire tag 1 in decode and encode.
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

			private long _x;
			public long x
			{
				get
				{
					return this._x;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._x = value;
				}
			}
			public bool HasX
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _y;
			public long y
			{
				get
				{
					return this._y;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._y = value;
				}
			}
			public bool HasY
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private long _level;
			public long level
			{
				get
				{
					return this._level;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._level = value;
				}
			}
			public bool HasLevel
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
					// Tags may come in any order. Unknown tags are consumed by read_unknow_data so
					// the loop can go on to later fields.
					case 1: 
						this.bid = this.deserialize.read_integer();
						break;
					case 2: 
						this.x = this.deserialize.read_integer();
						break;
					case 3: 
						this.y = this.deserialize.read_integer();
						break;
					case 4: 
						this.level = this.deserialize.read_integer();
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

				// A field that is 0 but was set is still sent, since the check is the presence
				// bit, not the value.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (bid, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (x, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (y, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (level, 4);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// Example: bid 7, x 3 and y 4 set, with level unset, give {bid:7;x:3;y:4;}.
				if (base.has_field.has_field (0)) {
					ss = ss + "bid:" + this.bid.ToString() + ";";
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "x:" + this.x.ToString() + ";";
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "y:" + this.y.ToString() + ";";
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "level:" + this.level.ToString() + ";";
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
