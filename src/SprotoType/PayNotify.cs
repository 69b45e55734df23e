/*
 * Defines the PayNotify request with platform, code, order_serial, product_id and order_id on tags
 * 1 to 5; order_serial is the only string. Presence bits 0–4 mirror tags 1–5 one for one. decode
 * sets the bits as tags arrive, encode emits only the set fields in ascending tag order, and
 * ToString lists the same subset.
 */
using Sproto;

namespace SprotoType
{
	public class PayNotify
	{
		public PayNotify()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Equals the highest tag, 5, plus one.
			/// </summary>
			private static int max_field_count  = 6;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _platform;
			public long platform
			{
				get
				{
					return this._platform;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._platform = value;
				}
			}
			public bool HasPlatform
			{
				get
				{
					return base.has_field.has_field (0);
				}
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
					// Bit 1 is set whatever the value, so a code of 0 is still encoded once
					// assigned.
					base.has_field.set_field(1, true);
					this._code = value;
				}
			}
			public bool HasCode
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private string _order_serial;
			public string order_serial
			{
				get
				{
					return this._order_serial;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._order_serial = value;
				}
			}
			public bool HasOrder_serial
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private long _product_id;
			public long product_id
			{
				get
				{
					return this._product_id;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._product_id = value;
				}
			}
			public bool HasProduct_id
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private long _order_id;
			public long order_id
			{
				get
				{
					return this._order_id;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._order_id = value;
				}
			}
			public bool HasOrder_id
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Tags may arrive in any order and some may be missing. Each known tag is routed
				// to its setter, and anything else is skipped by read_unknow_data. A tag seen
				// twice keeps the last value.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.platform = this.deserialize.read_integer();
						break;
					case 2: 
						this.code = this.deserialize.read_integer();
						break;
					case 3: 
						this.order_serial = this.deserialize.read_string();
						break;
					case 4: 
						this.product_id = this.deserialize.read_integer();
						break;
					case 5: 
						// order_id is a long in this message, read as an integer.
						this.order_id = this.deserialize.read_integer();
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

				// Each check uses the bit index (tag − 1) while the write uses the tag itself, so
				// both must change together if a field is renumbered.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (platform, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (code, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_string (order_serial, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (product_id, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_integer (order_id, 5);
				}

				// Returns the value of serialize.close after the stream has received every present
				// field.
				return this.serialize.close ();
			}

			public override string ToString()
			{
				// A request with platform 1 and order_id 42 set prints
				// "{platform:1;order_id:42;}".
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "platform:" + this.platform.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "code:" + this.code.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "order_serial:" + this.order_serial.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "product_id:" + this.product_id.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "order_id:" + this.order_id.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
