/*
 * Models a chat send as a sproto request with four optional fields: integer type, string msg,
 * integer op and string op_data. Each setter records a presence bit, 0 to 3, that decode and
 * encode pair with wire tags 1 to 4. The byte[] constructor decodes immediately, and ToString
 * lists only the fields that are present.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// A chat message (id 530).
	/// </summary>
	public class Speak
	{
		public Speak()
		{
		}

		/// <summary>
		/// type 1 world, 2 guild, 3 language; op 1 with op_data marks a share.
		/// </summary>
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

			/// <summary>
			/// The text is carried unchanged, with no length limit or filtering in this class.
			/// </summary>
			private string _msg;
			public string msg
			{
				get
				{
					return this._msg;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._msg = value;
				}
			}
			public bool HasMsg
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _op;
			public long op
			{
				get
				{
					return this._op;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._op = value;
				}
			}
			public bool HasOp
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			/// <summary>
			/// op_data is independent of op here, so either can be set or sent without the other.
			/// </summary>
			private string _op_data;
			public string op_data
			{
				get
				{
					return this._op_data;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._op_data = value;
				}
			}
			public bool HasOp_data
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					// Each tag is matched on its own, so fields may arrive in any order. A
					// repeated tag overwrites the earlier value through the setter.
					switch(tag)
					{
					case 1: 
						this.type = this.deserialize.read_integer();
						break;
					case 2: 
						this.msg = this.deserialize.read_string();
						break;
					case 3: 
						this.op = this.deserialize.read_integer();
						break;
					case 4: 
						this.op_data = this.deserialize.read_string();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Writes present fields in the order type, msg, op, op_data, and returns the int from
			/// serialize.close.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (type, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (msg, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (op, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_string (op_data, 4);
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
					ss = ss + "msg:" + this.msg.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "op:" + this.op.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					// Printed under its name like the other fields, and a message with no fields
					// set prints {}.
					ss = ss + "op_data:" + this.op_data.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
