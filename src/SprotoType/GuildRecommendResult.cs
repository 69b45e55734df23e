/*
 * Sends the player's answer to a guild recommendation as one integer under tag 1; this file
 * defines no response type. Presence tracking, encoding and decoding follow the same has_field
 * pattern as the other SprotoType messages.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Reports the player's answer to a guild recommendation.
	/// </summary>
	public class GuildRecommendResult
	{
		public GuildRecommendResult()
		{
		}

		/// <summary>
		/// The answer.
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
			/// An ERecommendFinishType value: join or reject.
			/// </summary>
			private long _rtype;
			public long rtype
			{
				get
				{
					return this._rtype;
				}
				set
				{
					// Presence is set before the value is stored, so rtype is sent whenever it has
					// been assigned, including a value of 0.
					base.has_field.set_field(0, true);
					this._rtype = value;
				}
			}
			public bool HasRtype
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
						// Stores whatever integer arrives; nothing here checks it against the join
						// or reject values.
						this.rtype = this.deserialize.read_integer();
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

				// If rtype was never assigned, the encoded request is an empty object and the
				// receiver sees HasRtype false.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (rtype, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "rtype:" + this.rtype.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
