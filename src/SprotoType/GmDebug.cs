/*
 * Wraps one console command string in a Sproto message. A decoder fills it from bytes, encode
 * writes it back out, and ToString renders it for logs. The string travels as wire tag 1 and is
 * recorded as present in has_field slot 0.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// A game-master command for the server's debug console.
	/// </summary>
	public class GmDebug
	{
		public GmDebug()
		{
		}

		/// <summary>
		/// The command.
		/// </summary>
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

			/// <summary>
			/// The command line as typed.
			/// </summary>
			private string _args;
			public string args
			{
				get
				{
					return this._args;
				}
				set
				{
					// Marking slot 0 before storing is what lets encode and ToString include the
					// string, so assigning any value, even an empty one, marks it present.
					base.has_field.set_field(0, true);
					this._args = value;
				}
			}
			public bool HasArgs
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// read_tag yields -1 once no tags remain, which ends the loop.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.args = this.deserialize.read_string();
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
					serialize.write_string (args, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "args:" + this.args.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
