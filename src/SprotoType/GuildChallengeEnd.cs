/*
 * Sends the result of a finished challenge as a single integer, win, and receives a single integer
 * errcode back. Both message classes store one long in has_field slot 0 under wire tag 1. Each
 * encodes its value only after it has been assigned and decodes it through the setter, so the
 * presence flag mirrors what arrived.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Reports the end of a challenge against a guild member.
	/// </summary>
	public class GuildChallengeEnd
	{
		public GuildChallengeEnd()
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

			private long _win;
			public long win
			{
				get
				{
					return this._win;
				}
				set
				{
					// win is a long, not a bool, and the encoding keeps whatever number is
					// assigned.
					base.has_field.set_field(0, true);
					this._win = value;
				}
			}
			public bool HasWin
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// The loop ends when read_tag returns -1, and tags other than 1 are passed to
				// read_unknow_data instead of failing.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.win = this.deserialize.read_integer();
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

				// Leaving win unassigned sends an empty message rather than a 0, so the receiver's
				// HasWin will be false.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (win, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "win:" + this.win.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		public class response : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 1;
			public response() : base(max_field_count)
			{

			}

			/// <summary>
			/// Decoding happens inside this constructor, so errcode and HasErrcode are ready as
			/// soon as it returns.
			/// </summary>
			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _errcode;
			public long errcode
			{
				get
				{
					return this._errcode;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._errcode = value;
				}
			}
			public bool HasErrcode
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
						this.errcode = this.deserialize.read_integer();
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
					serialize.write_integer (errcode, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "errcode:" + this.errcode.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
