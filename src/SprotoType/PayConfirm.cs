/*
 * Defines the PayConfirm request with an integer order_id (tag 1) and a nested common.Checksum
 * (tag 2). The checksum is read with read_obj and written with write_obj as a sub-object. Like
 * order_id, it counts as present only after assignment, either by the caller or by decode.
 */
using Sproto;

namespace SprotoType
{
	public class PayConfirm
	{
		public PayConfirm()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 3;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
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

			private global::SprotoType.common.Checksum _checksum;
			public global::SprotoType.common.Checksum checksum
			{
				get
				{
					return this._checksum;
				}
				set
				{
					// Bit 1 is set even when the value is null.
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
						this.order_id = this.deserialize.read_integer();
						break;
					case 2: 
						// read_obj builds the Checksum from the embedded data, and the setter then
						// marks bit 1.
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
					serialize.write_integer (order_id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_obj (checksum, 2);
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
					// The Checksum's own ToString supplies the text after "checksum:".
					ss = ss + "checksum:" + this.checksum.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
