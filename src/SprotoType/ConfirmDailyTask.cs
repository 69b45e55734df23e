/*
 * Sends one integer tid as a Sproto request. The setter flags slot 0, encode emits it under tag 1
 * only if flagged, and the byte-array constructor reads it back through decode.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Confirms a daily reset.
	/// </summary>
	public class ConfirmDailyTask
	{
		public ConfirmDailyTask()
		{
		}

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

			private long _tid;
			public long tid
			{
				get
				{
					return this._tid;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._tid = value;
				}
			}
			public bool HasTid
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// Loops until read_tag returns -1: tag 1 fills tid and any other tag is skipped. An
			/// empty body leaves tid at 0 with HasTid false.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.tid = this.deserialize.read_integer();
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
					serialize.write_integer (tid, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// When tid is unset it is left out of the text entirely instead of being
					// printed as 0.
					ss = ss + "tid:" + this.tid.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
