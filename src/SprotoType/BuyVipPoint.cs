/*
 * Request and response for buying VIP points. The request sends three integers, and the response
 * returns an error code with the VIP level and points. Both bodies use the same presence-bit
 * scheme. Setters mark fields. encode sends only marked fields under tag index plus one. decode
 * reads tags until -1, assigns through the setters and skips unknown tags.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Buys VIP points of a product with its price in crystals; the reply carries the VIP level and
	/// points the server counts.
	/// </summary>
	public class BuyVipPoint
	{
		public BuyVipPoint()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Three slots: template_id, point and crystal at indexes 0 to 2.
			/// </summary>
			private static int max_field_count  = 3;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			/// <summary>
			/// Tag 1 on the wire. The name and slot must stay matched with decode and encode.
			/// </summary>
			private long _template_id;
			public long template_id
			{
				get
				{
					return this._template_id;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._template_id = value;
				}
			}
			public bool HasTemplate_id
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _point;
			public long point
			{
				get
				{
					return this._point;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._point = value;
				}
			}
			public bool HasPoint
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// Index 2, tag 3. Left unset, it is not sent at all rather than sent as 0.
			/// </summary>
			private long _crystal;
			public long crystal
			{
				get
				{
					return this._crystal;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._crystal = value;
				}
			}
			public bool HasCrystal
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					// Each case fills one field and marks it present. A tag sent twice keeps the
					// later value.
					case 1: 
						this.template_id = this.deserialize.read_integer();
						break;
					case 2: 
						this.point = this.deserialize.read_integer();
						break;
					case 3: 
						this.crystal = this.deserialize.read_integer();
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

				// Written in tag order 1 to 3, each only if its bit is set.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (template_id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (point, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (crystal, 3);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// Example: template_id 4, point 100 and crystal 50 give
				// {template_id:4;point:100;crystal:50;}.
				if (base.has_field.has_field (0)) {
					ss = ss + "template_id:" + this.template_id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "point:" + this.point.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "crystal:" + this.crystal.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Three slots: errcode, vip_level and vip_point.
			/// </summary>
			private static int max_field_count  = 3;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			/// <summary>
			/// Use HasErrcode to tell a missing code from a sent 0, since both read as 0.
			/// </summary>
			private long _errcode;
			public long errcode
			{
				get
				{
					return this._errcode;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._errcode = value;
				}
			}
			public bool HasErrcode
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _vip_level;
			public long vip_level
			{
				get
				{
					return this._vip_level;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._vip_level = value;
				}
			}
			public bool HasVip_level
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _vip_point;
			public long vip_point
			{
				get
				{
					return this._vip_point;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._vip_point = value;
				}
			}
			public bool HasVip_point
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			/// <summary>
			/// Response decoding follows the request pattern. vip_level and vip_point stay 0 and
			/// unmarked when the server leaves them out.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.errcode = this.deserialize.read_integer();
						break;
					case 2: 
						this.vip_level = this.deserialize.read_integer();
						break;
					case 3: 
						this.vip_point = this.deserialize.read_integer();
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

				// Only the fields the caller set are written, so a reply built with only errcode
				// carries that one field.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (errcode, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (vip_level, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (vip_point, 3);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// Example: errcode 0, vip_level 2 and vip_point 300 print as
				// {errcode:0;vip_level:2;vip_point:300;}.
				if (base.has_field.has_field (0)) {
					ss = ss + "errcode:" + this.errcode.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "vip_level:" + this.vip_level.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "vip_point:" + this.vip_point.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
