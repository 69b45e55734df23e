/*
 * Requests a guild by id and receives its full state in one response: errcode, a union.GuildInfo
 * profile, a list of union.MemberInfo and a list of union.ApplyInfo join requests. Request and
 * response share one pattern. Assigning a property flags its has_field slot, encode emits only
 * flagged slots under the wire tag one above the slot index, and the byte[] constructor runs
 * decode immediately. Any response field left out keeps its default, 0 or null, with its Has
 * property false, so HasGuild, HasMembers and HasApplies need testing before use.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Loads the player's own guild: its profile, members and join requests.
	/// </summary>
	public class GuildLoad
	{
		public GuildLoad()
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

			/// <summary>
			/// guild_id is sent as tag 1 only if assigned, and without it the request encodes no
			/// fields.
			/// </summary>
			private long _guild_id;
			public long guild_id
			{
				get
				{
					return this._guild_id;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._guild_id = value;
				}
			}
			public bool HasGuild_id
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
						this.guild_id = this.deserialize.read_integer();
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
					serialize.write_integer (guild_id, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "guild_id:" + this.guild_id.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Four slots, 0 to 3, map to tags 1 to 4: errcode, guild, members, applies.
			/// </summary>
			private static int max_field_count  = 4;
			public response() : base(max_field_count)
			{

			}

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

			private union.GuildInfo _guild;
			public union.GuildInfo guild
			{
				get
				{
					return this._guild;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._guild = value;
				}
			}
			public bool HasGuild
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private List<union.MemberInfo> _members;
			public List<union.MemberInfo> members
			{
				get
				{
					return this._members;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._members = value;
				}
			}
			public bool HasMembers
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			/// <summary>
			/// applies uses slot 3 and tag 4; a list that is assigned, even an empty one, is
			/// flagged and passed to write_obj, unlike one never assigned.
			/// </summary>
			private List<union.ApplyInfo> _applies;
			public List<union.ApplyInfo> applies
			{
				get
				{
					return this._applies;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._applies = value;
				}
			}
			public bool HasApplies
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Tags are matched one by one until read_tag returns -1. The two lists are built
				// by read_obj_list and the profile by read_obj, each assigned through its setter.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.errcode = this.deserialize.read_integer();
						break;
					case 2: 
						this.guild = this.deserialize.read_obj<union.GuildInfo>();
						break;
					case 3: 
						this.members = this.deserialize.read_obj_list<union.MemberInfo>();
						break;
					case 4: 
						this.applies = this.deserialize.read_obj_list<union.ApplyInfo>();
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

				if (base.has_field.has_field (1)) {
					serialize.write_obj (guild, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_obj<union.MemberInfo> (members, 3);
				}

				// Example: a response with errcode 0 and applies assigned, but guild and members
				// not assigned, writes tags 1 and 4 only.
				if (base.has_field.has_field (3)) {
					serialize.write_obj<union.ApplyInfo> (applies, 4);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "errcode:" + this.errcode.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "guild:" + this.guild.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "members:" + this.members.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					// The lists are rendered with their own ToString, not element by element.
					ss = ss + "applies:" + this.applies.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
