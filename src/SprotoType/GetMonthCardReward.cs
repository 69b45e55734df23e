/*
 * Defines the month-card reward request, with an integer type under tag 1 and an integer time
 * under tag 2. The setters record presence at indices 0 and 1. Encode writes only what was set, in
 * tag order. Decode fills the fields through the setters and skips other tags.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Claims the daily reward of a month card.
	/// </summary>
	public class GetMonthCardReward
	{
		public GetMonthCardReward()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Two fields, at presence indices 0 and 1.
			/// </summary>
			private static int max_field_count  = 2;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _type;
			public long type
			{
				get
				{
					return this._type;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._type = value;
				}
			}
			public bool HasType
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _time;
			public long time
			{
				get
				{
					return this._time;
				}
				set
				{
					// Marks time present on any assignment, so a time of 0 is sent rather than
					// dropped.
					base.has_field.set_field(1, true);
					this._time = value;
				}
			}
			public bool HasTime
			{
				get
				{
					return base.has_field.has_field (1);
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
						this.type = this.deserialize.read_integer();
						break;
					case 2: 
						// The value is taken as read_integer returns it; no range is checked here.
						this.time = this.deserialize.read_integer();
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
					serialize.write_integer (type, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (time, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "type:" + this.type.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					// With type 2 and time 0 both set, the output is {type:2;time:0;}.
					ss = ss + "time:" + this.time.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
