/*
 * Request-only message carrying one integer, end_ts. The setter marks it present. encode writes it
 * under tag 1 only when it is marked, and decode skips any other tag.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Notice that the player may not chat until a time.
	/// </summary>
	public class BanSpeakNofity
	{
		public BanSpeakNofity()
		{
		}

		/// <summary>
		/// When the ban ends.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 1;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _end_ts;
			public long end_ts
			{
				get
				{
					return this._end_ts;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._end_ts = value;
				}
			}
			public bool HasEnd_ts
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
					// A message without tag 1 leaves end_ts at 0 and HasEnd_ts false, so test
					// HasEnd_ts before trusting the time.
					case 1: 
						this.end_ts = this.deserialize.read_integer();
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
					serialize.write_integer (end_ts, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// With end_ts unset the result is just {}.
				if (base.has_field.has_field (0)) {
					ss = ss + "end_ts:" + this.end_ts.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
