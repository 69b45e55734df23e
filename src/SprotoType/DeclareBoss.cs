/*
 * Defines only the response of the declare-boss call: a single integer ok, carried under tag 1 and
 * tracked at presence index 0. Setting ok marks it present, encode writes it only when present,
 * and decode fills it from tag 1 while skipping other tags.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Declares war on the world boss. ok 1 means refused.
	/// </summary>
	public class DeclareBoss
	{
		public DeclareBoss()
		{
		}

		public class response : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 1;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _ok;
			public long ok
			{
				get
				{
					return this._ok;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._ok = value;
				}
			}
			public bool HasOk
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
						// If tag 1 appears twice, the later value overwrites the first.
						this.ok = this.deserialize.read_integer();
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

				// An unset ok is left out of the message rather than sent as 0.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (ok, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "ok:" + this.ok.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
