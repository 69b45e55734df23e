using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Asks the server how many crystals paid orders have credited since the last query.
	/// </summary>
	public class OrderQuery
	{
		public OrderQuery()
		{
		}

		/// <summary>
		/// The crystals credited.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 2;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			/// <summary>
			/// Crystals credited; 0 while the server has credited none yet.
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
					base.has_field.set_field(0, true);
					this._crystal = value;
				}
			}
			public bool HasCrystal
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

				if (base.has_field.has_field (0)) {
					serialize.write_integer (crystal, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "crystal:" + this.crystal.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
