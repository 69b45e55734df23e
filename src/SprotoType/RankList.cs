/*
 * Defines the message pair for fetching a ranking. The request carries one integer, type, and the
 * response carries a player list, a guild list, or both. Each nested class derives from
 * SprotoTypeBase and keeps one presence bit per field in has_field. The byte[] constructor fills
 * the object by calling decode, and encode writes it back. Presence bits decide what is encoded or
 * printed, not field values, so a field only counts once its setter has run.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// A ranking by its type (1 players by medals, 2 guilds by medal total, 4 players by world boss
	/// score): the rows in rank order.
	/// </summary>
	public class RankList
	{
		public RankList()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Sizes the presence bitmap. Bit 0 backs type, whose wire tag is 1, so the bit index
			/// is always one less than the tag.
			/// </summary>
			private static int max_field_count  = 1;
			public request() : base(max_field_count)
			{

			}

			/// <summary>
			/// Decodes at once, so a request built from bytes already has type and HasType filled
			/// from the buffer.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _type;
			public long type
			{
				get
				{
					return this._type;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._type = value;
				}
			}
			public bool HasType
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Reads tags until read_tag returns -1. Any tag other than 1 is consumed by
				// read_unknow_data, so fields this class does not know are passed over rather than
				// failing the read.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.type = this.deserialize.read_integer();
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
					serialize.write_integer (type, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "type:" + this.type.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		public class response : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 2;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private List<union.MemberInfo> _players;
			public List<union.MemberInfo> players
			{
				get
				{
					return this._players;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._players = value;
				}
			}
			public bool HasPlayers
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private List<union.GuildInfo> _guilds;
			public List<union.GuildInfo> guilds
			{
				get
				{
					return this._guilds;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._guilds = value;
				}
			}
			public bool HasGuilds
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
						// Tag 1 becomes a list of MemberInfo and tag 2 a list of GuildInfo. A
						// message carrying neither leaves both lists null and both Has flags
						// false.
						this.players = this.deserialize.read_obj_list<union.MemberInfo>();
						break;
					case 2: 
						this.guilds = this.deserialize.read_obj_list<union.GuildInfo>();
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
					serialize.write_obj<union.MemberInfo> (players, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_obj<union.GuildInfo> (guilds, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// List<T>.ToString yields the list's type name, so this text shows that
					// players is present, not its rows.
					ss = ss + "players:" + this.players.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "guilds:" + this.guilds.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
