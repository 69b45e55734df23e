/*
 * Defines the end-boss request with two integers: town_id under tag 1 and score under tag 2. Each
 * setter sets its presence bit, and encode writes only the flagged fields, in tag order. Decode
 * reads tags until -1 and ignores any tag it does not handle.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Reports the score of a world boss fight.
	/// </summary>
	public class EndBoss
	{
		public EndBoss()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Two fields: town_id at presence index 0 and score at index 1, each one below its
			/// wire tag.
			/// </summary>
			private static int max_field_count  = 2;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _town_id;
			public long town_id
			{
				get
				{
					return this._town_id;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._town_id = value;
				}
			}
			public bool HasTown_id
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _score;
			public long score
			{
				get
				{
					return this._score;
				}
				set
				{
					// Marks score present even when it is 0, so a zero score is still sent.
					base.has_field.set_field(1, true);
					this._score = value;
				}
			}
			public bool HasScore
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
						this.town_id = this.deserialize.read_integer();
						break;
					case 2: 
						this.score = this.deserialize.read_integer();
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

				// A field that was never set is skipped, so the receiver sees it as absent, not
				// zero.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (town_id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (score, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "town_id:" + this.town_id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					// Only set fields are listed; for example, town_id 3 and score 120 give
					// {town_id:3;score:120;}.
					ss = ss + "score:" + this.score.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
