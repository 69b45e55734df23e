/*
 * Sends back one integer session as a Sproto request. Setting it flags slot 0, encode writes tag 1
 * only when that flag is set, and the byte-array constructor rebuilds the value through decode.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Confirms the city buffs of a session.
	/// </summary>
	public class ConfirmCityFactorChange
	{
		public ConfirmCityFactorChange()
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

			private long _session;
			public long session
			{
				get
				{
					return this._session;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._session = value;
				}
			}
			public bool HasSession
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
						// Only tag 1 is used. A second tag 1 overwrites the first, and unknown
						// tags are skipped without stopping the loop.
						this.session = this.deserialize.read_integer();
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
					serialize.write_integer (session, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// With session = 7 this returns {session:7;}; with nothing set it returns {}.
					ss = ss + "session:" + this.session.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
