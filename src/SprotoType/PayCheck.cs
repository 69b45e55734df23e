/*
 * Defines the PayCheck request with five optional fields: platform (tag 1), order_serial (tag 2),
 * order_data (tag 3), product_id (tag 4) and device_id (tag 5). Each property setter marks bit tag
 * − 1 in base.has_field. decode fills the properties from a byte buffer through those setters, and
 * encode walks bits 0 to 4 and writes only the marked ones. ToString reports the same present
 * subset.
 */
using Sproto;

namespace SprotoType
{
	public class PayCheck
	{
		public PayCheck()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Six is one more than the highest tag, 5. The base class receives it through both
			/// constructors.
			/// </summary>
			private static int max_field_count  = 6;
			public request() : base(max_field_count)
			{

			}

			/// <summary>
			/// Decodes right away, so the object is usable as soon as it is built from received
			/// bytes.
			/// </summary>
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

			private string _order_serial;
			public string order_serial
			{
				get
				{
					return this._order_serial;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._order_serial = value;
				}
			}
			public bool HasOrder_serial
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private string _order_data;
			public string order_data
			{
				get
				{
					return this._order_data;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._order_data = value;
				}
			}
			public bool HasOrder_data
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			/// <summary>
			/// product_id is an integer in this message and goes through read_integer/write_integer
			/// on tag 4.
			/// </summary>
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

			private string _device_id;
			public string device_id
			{
				get
				{
					return this._device_id;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._device_id = value;
				}
			}
			public bool HasDevice_id
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// read_tag yields -1 when no tag is left, which ends the loop. Unknown tags are
				// consumed by read_unknow_data rather than ending the decode.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.platform = this.deserialize.read_integer();
						break;
					case 2: 
						this.order_serial = this.deserialize.read_string();
						break;
					case 3: 
						this.order_data = this.deserialize.read_string();
						break;
					case 4: 
						this.product_id = this.deserialize.read_integer();
						break;
					case 5: 
						this.device_id = this.deserialize.read_string();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				// open must come before any write and close after the last one. The method returns
				// what close returns.
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (platform, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (order_serial, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_string (order_data, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (product_id, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_string (device_id, 5);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// Fields print in tag order. For example, platform 2 and device_id "d" give
				// "{platform:2;device_id:d;}".
				if (base.has_field.has_field (0)) {
					ss = ss + "platform:" + this.platform.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "order_serial:" + this.order_serial.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "order_data:" + this.order_data.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "product_id:" + this.product_id.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "device_id:" + this.device_id.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
