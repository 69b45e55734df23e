/*
 * Defines a single message, request, carrying a battle's state, id, rank, rewards, guilds and
 * players under tags 1 to 6. Setting a property flags it, and encode writes only the flagged
 * fields in tag order. The buffer constructor decodes incoming bytes straight away. Presence index
 * and tag differ by one throughout; for example, state uses index 0 and tag 1.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Pushed when a guild battle starts (state 1) or ends (state 2), with the player's rank, rewards and the players' results.
	/// </summary>
	public class LordWarNotify
	{
		public LordWarNotify()
		{
		}

		/// <summary>
		/// Six fields, with presence indexes 0 to 5 matching tags 1 to 6.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 6;
			public request() : base(max_field_count)
			{

			}

			/// <summary>
			/// Fills every field from the bytes before the constructor returns.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _state;
			public long state
			{
				get
				{
					return this._state;
				}
				set
				{
					// Sets flag 0 before storing, so a state of 0 is still sent once assigned.
					base.has_field.set_field(0, true);
					this._state = value;
				}
			}
			public bool HasState
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _battle_id;
			public long battle_id
			{
				get
				{
					return this._battle_id;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._battle_id = value;
				}
			}
			public bool HasBattle_id
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _rank;
			public long rank
			{
				get
				{
					return this._rank;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._rank = value;
				}
			}
			public bool HasRank
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private List<union.Reward> _rewards;
			public List<union.Reward> rewards
			{
				get
				{
					return this._rewards;
				}
				set
				{
					// Keeps the given list by reference, so items added after assignment are
					// included when encode runs.
					base.has_field.set_field(3, true);
					this._rewards = value;
				}
			}
			public bool HasRewards
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private List<union.WarGuild> _guilds;
			public List<union.WarGuild> guilds
			{
				get
				{
					return this._guilds;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._guilds = value;
				}
			}
			public bool HasGuilds
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			private List<union.WarPlayer> _players;
			public List<union.WarPlayer> players
			{
				get
				{
					return this._players;
				}
				set
				{
					base.has_field.set_field(5, true);
					this._players = value;
				}
			}
			public bool HasPlayers
			{
				get
				{
					return base.has_field.has_field (5);
				}
			}

			/// <summary>
			/// Tags this type does not list are skipped, and a repeated tag overwrites the earlier
			/// value through the setter.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.state = this.deserialize.read_integer();
						break;
					case 2: 
						this.battle_id = this.deserialize.read_integer();
						break;
					case 3: 
						this.rank = this.deserialize.read_integer();
						break;
					case 4: 
						this.rewards = this.deserialize.read_obj_list<union.Reward>();
						break;
					case 5: 
						this.guilds = this.deserialize.read_obj_list<union.WarGuild>();
						break;
					case 6: 
						// The players list under tag 6 is read as a whole into union.WarPlayer
						// objects.
						this.players = this.deserialize.read_obj_list<union.WarPlayer>();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Example: with only state 2 and rank 5 set, flags 0 and 2 are on, so tags 1 and 3 are
			/// written and tags 2, 4, 5 and 6 are left out.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (state, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (battle_id, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (rank, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_obj<union.Reward> (rewards, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_obj<union.WarGuild> (guilds, 5);
				}

				if (base.has_field.has_field (5)) {
					serialize.write_obj<union.WarPlayer> (players, 6);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Example: the same message prints "{state:2;rank:5;}"; list fields use the list's own
			/// ToString rather than printing each item.
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "state:" + this.state.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "battle_id:" + this.battle_id.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "rank:" + this.rank.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "rewards:" + this.rewards.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "guilds:" + this.guilds.ToString() + ";";;
				}
				if (base.has_field.has_field (5)) {
					ss = ss + "players:" + this.players.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
