/*
 * Sends a shop purchase as a sproto request with two optional fields: the template id on tag 1 and
 * a nested common.Checksum on tag 2. Setters record presence, and decode fills fields from a
 * buffer until read_tag returns -1. encode writes only the fields that are present.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// A shop buy: the shop row bought and the currencies after it.
	/// </summary>
	public class ShopBuy
	{
		public ShopBuy()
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

			/// <summary>
			/// The checksum is read and written as a whole object via read_obj and write_obj. This
			/// class does not compute or verify it.
			/// </summary>
			private global::SprotoType.common.Checksum _checksum;
			public global::SprotoType.common.Checksum checksum
			{
				get
				{
					return this._checksum;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._checksum = value;
				}
			}
			public bool HasChecksum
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
						this.template_id = this.deserialize.read_integer();
						break;
					case 2: 
						this.checksum = this.deserialize.read_obj<global::SprotoType.common.Checksum>();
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
					serialize.write_integer (template_id, 1);
				}

				// Written after template_id, so tags go out in rising order. An unset checksum is
				// simply left out.
				if (base.has_field.has_field (1)) {
					serialize.write_obj (checksum, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "template_id:" + this.template_id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					// Prints through common.Checksum's own ToString.
					ss = ss + "checksum:" + this.checksum.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
