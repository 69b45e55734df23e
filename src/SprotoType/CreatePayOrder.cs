using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Asks the server for an order for one product before the store purchase; the reply carries the order id and the payload the store must return in its receipt.
	/// </summary>
	public class CreatePayOrder
	{
		public CreatePayOrder()
		{
		}

		/// <summary>
		/// The product to order.
		/// </summary>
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

			/// <summary>
			/// The PayTemplate id, sent as text.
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
					base.has_field.set_field(0, true);
					this._product_id = value;
				}
			}
			public bool HasProduct_id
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
					case 1: 
						this.product_id = this.deserialize.read_string();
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
					serialize.write_string (product_id, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "product_id:" + this.product_id.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// The order the server opened.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 3;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private string _order_id;
			public string order_id
			{
				get
				{
					return this._order_id;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._order_id = value;
				}
			}
			public bool HasOrder_id
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// Opaque text the server issued for this order; only a receipt carrying it is accepted.
			/// </summary>
			private string _payload;
			public string payload
			{
				get
				{
					return this._payload;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._payload = value;
				}
			}
			public bool HasPayload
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
						this.order_id = this.deserialize.read_string();
						break;
					case 2: 
						this.payload = this.deserialize.read_string();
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
					serialize.write_string (order_id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (payload, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "order_id:" + this.order_id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "payload:" + this.payload.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
