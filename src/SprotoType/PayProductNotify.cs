/*
 * Defines the PayProductNotify request: an integer code (tag 1) and two strings, product_id (tag
 * 2) and order_id (tag 3). The values live in private fields, and the public setters also flip
 * presence bits 0–2. decode, encode and ToString all use those bits to decide which fields exist.
 */
using Sproto;

namespace SprotoType
{
	public class PayProductNotify
	{
		public PayProductNotify()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 4;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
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

			private string _product_id;
			public string product_id
			{
				get
				{
					return this._product_id;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._product_id = value;
				}
			}
			public bool HasProduct_id
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// order_id is a string here, unlike the integer order_id of PayNotify and PayConfirm,
			/// so tag 3 is read with read_string.
			/// </summary>
			private string _order_id;
			public string order_id
			{
				get
				{
					return this._order_id;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._order_id = value;
				}
			}
			public bool HasOrder_id
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Loops over tags until -1, assigning each known tag through its property and
				// skipping others with read_unknow_data.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.code = this.deserialize.read_integer();
						break;
					case 2: 
						this.product_id = this.deserialize.read_string();
						break;
					case 3: 
						this.order_id = this.deserialize.read_string();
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

				// The bit index is tag − 1: bit 0 guards tag 1 and bit 2 guards tag 3.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (code, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (product_id, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_string (order_id, 3);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// With code 0 and product_id "p" set, the result is "{code:0;product_id:p;}".
				if (base.has_field.has_field (0)) {
					ss = ss + "code:" + this.code.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "product_id:" + this.product_id.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "order_id:" + this.order_id.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
