/*
 * Defines the Move request with three integer fields, ubid, x and y, on tags 1 to 3. Each setter
 * marks presence bit tag − 1. decode reads tags from a buffer and assigns through the setters, and
 * encode and ToString act only on the marked fields.
 */
using Sproto;

namespace SprotoType
{
	public class Move
	{
		public Move()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Four is the highest tag, 3, plus one.
			/// </summary>
			private static int max_field_count  = 4;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _ubid;
			public long ubid
			{
				get
				{
					return this._ubid;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._ubid = value;
				}
			}
			public bool HasUbid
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
				// Marks bit 1 even for 0, so a move to x = 0 is still sent once assigned.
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

			protected override void decode()
			{
				int tag = -1;
				// Ends when read_tag returns -1. Unlisted tags are skipped with read_unknow_data.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.ubid = this.deserialize.read_integer();
						break;
					case 2: 
						this.x = this.deserialize.read_integer();
						break;
					case 3: 
						this.y = this.deserialize.read_integer();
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

				// With x 0 and y 5 set but ubid unset, only tags 2 and 3 are written.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (ubid, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (x, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (y, 3);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// That same request prints "{x:0;y:5;}".
				if (base.has_field.has_field (0)) {
					ss = ss + "ubid:" + this.ubid.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "x:" + this.x.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "y:" + this.y.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
