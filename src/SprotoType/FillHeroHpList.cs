/*
 * Defines the fill-hero-hp-list request, with a crystal amount under tag 1 and a list of hero ids
 * under tag 2. The list travels as an integer array through read_integer_list and the list form of
 * write_integer. Presence bits 0 and 1 decide what is encoded and printed.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Heals the listed heroes for the crystal given.
	/// </summary>
	public class FillHeroHpList
	{
		public FillHeroHpList()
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

			/// <summary>
			/// Stored by reference, so later changes to the list show up in the next encode.
			/// </summary>
			private List<long> _heros;
			public List<long> heros
			{
				get
				{
					return this._heros;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._heros = value;
				}
			}
			public bool HasHeros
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
						this.crystal = this.deserialize.read_integer();
						break;
					case 2: 
						this.heros = this.deserialize.read_integer_list();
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

				if (base.has_field.has_field (1)) {
					// This is the same write_integer name used for crystal, but given the list it
					// writes the whole array under tag 2.
					serialize.write_integer (heros, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "crystal:" + this.crystal.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					// Hero ids are printed without a name, each followed by a semicolon; crystal
					// 50 with heros 4 and 8 gives {crystal:50;4;8;}.
					foreach( var sp in heros )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
