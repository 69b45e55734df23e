/*
 * Defines only a reply, holding boss_hp as one integer under tag 1 and scores as an integer list
 * under tag 2. Setters flag presence, and encode writes only the flagged fields. The buffer
 * constructor decodes straight away.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Asks for the world boss hp (percent) and the player's recorded scores.
	/// </summary>
	public class QueryBossHp
	{
		public QueryBossHp()
		{
		}

		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Two presence flags: boss_hp at index 0 and scores at index 1.
			/// </summary>
			private static int max_field_count  = 2;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _boss_hp;
			public long boss_hp
			{
				get
				{
					return this._boss_hp;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._boss_hp = value;
				}
			}
			public bool HasBoss_hp
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private List<long> _scores;
			public List<long> scores
			{
				get
				{
					return this._scores;
				}
				set
				{
					// Holds the list by reference, and an empty list still counts as present.
					base.has_field.set_field(1, true);
					this._scores = value;
				}
			}
			public bool HasScores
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
						this.boss_hp = this.deserialize.read_integer();
						break;
					case 2: 
						// Reads tag 2 as a list of integers with read_integer_list.
						this.scores = this.deserialize.read_integer_list();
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
					serialize.write_integer (boss_hp, 1);
				}

				if (base.has_field.has_field (1)) {
					// Passes the whole list to write_integer under tag 2.
					serialize.write_integer (scores, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "boss_hp:" + this.boss_hp.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					// Items print without a label, so boss_hp 40 and scores [3, 7] give
					// "{boss_hp:40;3;7;}"; an empty list adds nothing.
					foreach( var sp in scores )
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
