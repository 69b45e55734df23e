/*
 * Request-only wire message with two integer fields. Each setter records presence in has_field.
 * encode writes only the present fields, each under wire tag index plus one. decode assigns
 * through the setters, so decoded fields also count as present and are written back if the object
 * is re-encoded.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Settles a bought package: pay_vp_type 1 promotional, 2 level package.
	/// </summary>
	public class AdjustVp
	{
		public AdjustVp()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 2;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _pay_tid;
			public long pay_tid
			{
				get
				{
					return this._pay_tid;
				}
				set
				{
					// Marking the field present is what lets encode and ToString include it.
					// Writing _pay_tid directly would leave the value out of the wire data.
					base.has_field.set_field(0, true);
					this._pay_tid = value;
				}
			}
			public bool HasPay_tid
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _pay_vp_type;
			public long pay_vp_type
			{
				get
				{
					return this._pay_vp_type;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._pay_vp_type = value;
				}
			}
			public bool HasPay_vp_type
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
					// Wire tag 1 maps to has_field index 0. The tags here and in encode must stay
					// in step, or values land in the wrong field.
					case 1: 
						this.pay_tid = this.deserialize.read_integer();
						break;
					case 2: 
						this.pay_vp_type = this.deserialize.read_integer();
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
					serialize.write_integer (pay_tid, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (pay_vp_type, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "pay_tid:" + this.pay_tid.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "pay_vp_type:" + this.pay_vp_type.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
