/*
 * Defines the OopsNotify request with a string code (tag 1) and an integer otype (tag 2), both
 * optional. Presence is tracked apart from the values. An unset otype reads 0 but HasOtype is
 * false and encode omits it, while assigning 0 marks it present and it is sent.
 */
namespace SprotoType
{
	public class OopsNotify
	{ 
		public OopsNotify()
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

			private string _code;
			public string code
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

			private long _otype;
			public long otype
			{
				get
				{
					return this._otype;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._otype = value;
				}
			}
			public bool HasOtype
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
						// Assigning through the property rather than the backing field is what
						// sets the presence bit for decoded values.
						this.code = this.deserialize.read_string();
						break;
					case 2: 
						this.otype = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(global::Sproto.SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_string (code, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (otype, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				// Only present fields appear, so a request with just otype 3 prints "{otype:3;}"
				// and an empty one prints "{}".
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "code:" + this.code.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "otype:" + this.otype.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
