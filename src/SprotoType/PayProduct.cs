/*
 * Defines the PayProduct request with goods_id (tag 1), product_id (tag 2), receipt (tag 3) and
 * welfare_id (tag 4). The two strings and two integers have separate presence bits 0–3. decode
 * sets them from a buffer, encode writes only the marked fields, and ToString prints the marked
 * ones.
 */
using Sproto;

namespace SprotoType
{
	public class PayProduct
	{
		public PayProduct()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// One above the highest tag, 4.
			/// </summary>
			private static int max_field_count  = 5;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _goods_id;
			public long goods_id
			{
				get
				{
					return this._goods_id;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._goods_id = value;
				}
			}
			public bool HasGoods_id
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// product_id is a string in this message, read and written with the string calls on
			/// tag 2.
			/// </summary>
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

			private string _receipt;
			public string receipt
			{
				get
				{
					return this._receipt;
				}
				set
				{
					// Marks bit 2 whatever string is given, so an assigned empty receipt is still
					// encoded.
					base.has_field.set_field(2, true);
					this._receipt = value;
				}
			}
			public bool HasReceipt
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private long _welfare_id;
			public long welfare_id
			{
				get
				{
					return this._welfare_id;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._welfare_id = value;
				}
			}
			public bool HasWelfare_id
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Stops when read_tag returns -1. An unlisted tag is skipped rather than failing
				// the decode.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.goods_id = this.deserialize.read_integer();
						break;
					case 2: 
						this.product_id = this.deserialize.read_string();
						break;
					case 3: 
						this.receipt = this.deserialize.read_string();
						break;
					case 4: 
						this.welfare_id = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				// Fields go out in tag order 1 to 4, skipping any whose presence bit is clear. An
				// object with nothing set writes no fields before close.
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (goods_id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (product_id, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_string (receipt, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (welfare_id, 4);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// For example, goods_id 5 and welfare_id 0 both set give
					// "{goods_id:5;welfare_id:0;}".
					ss = ss + "goods_id:" + this.goods_id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "product_id:" + this.product_id.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "receipt:" + this.receipt.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "welfare_id:" + this.welfare_id.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
