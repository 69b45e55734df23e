/*
 * Wraps one nested town.Factors object in a Sproto request. Assigning it flags slot 0, encode
 * writes it under tag 1 only when flagged, and the byte-array constructor decodes tag 1 back into
 * a Factors object.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Push of new city buffs; the client confirms the session.
	/// </summary>
	public class CityFactorChangeNotify
	{
		public CityFactorChangeNotify()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 1;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private global::SprotoType.town.Factors _factors;
			public global::SprotoType.town.Factors factors
			{
				get
				{
					return this._factors;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._factors = value;
				}
			}
			public bool HasFactors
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
						// read_obj builds the nested object from its own encoded bytes. Every
						// other tag is skipped, and a repeated tag 1 replaces the earlier object.
						this.factors = this.deserialize.read_obj<global::SprotoType.town.Factors>();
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
					serialize.write_obj (factors, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// The text between factors: and the semicolon comes from the nested type's own
					// ToString.
					ss = ss + "factors:" + this.factors.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
