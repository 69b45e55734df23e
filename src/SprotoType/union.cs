/*
 * Defines the guild messages sent in the Sproto binary format: profiles, members, join requests,
 * reward lines, and the guilds, towns and players of a guild battle. Each nested type derives from
 * SprotoTypeBase and keeps one presence bit per field in has_field. Property setters set that bit
 * and the Has properties read it. The byte-array constructor decodes tagged values until read_tag
 * returns -1 and assigns them through the setters, so every decoded field ends up marked present.
 * Encoding opens the serializer on a stream the caller supplies, writes only the marked fields in
 * ascending tag order, and returns what close yields.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Guild structures: a guild's public profile, a member, a join request, a reward line and the guild battle's guilds and towns.
	/// </summary>
	public class union
	{
		/// <summary>
		/// The outer class holds no state and only groups the nested message types, so nothing has
		/// to construct it before using them.
		/// </summary>
		public union()
		{
		}

		/// <summary>
		/// A guild's public profile; banner holds background image, its colour, emblem image and its colour.
		/// </summary>
		public class GuildInfo : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// The number of presence slots handed to the base constructor. The properties below
			/// use indices 0 through 10, one per field, so a new field needs a new index and a
			/// larger count.
			/// </summary>
			private static int max_field_count  = 11;
			/// <summary>
			/// Starts with no field marked present, so every getter returns its type default (0 or
			/// null) until the field is assigned.
			/// </summary>
			public GuildInfo() : base(max_field_count)
			{

			}

			/// <summary>
			/// The base receives the buffer first and decode then fills the fields, so the profile
			/// is complete when the constructor returns.
			/// </summary>
			public GuildInfo(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _guild_id;
			/// <summary>
			/// Returns 0 both when the field is absent and when it was sent as zero; HasGuild_id is
			/// the only way to tell the two apart.
			/// </summary>
			public long guild_id
			{
				get
				{
					return this._guild_id;
				}
				set
				{
					// Presence index 0 pairs with wire tag 1 in decode and encode. Every field in
					// these classes follows the rule index plus one equals tag. Any assignment
					// marks the field present, including zero or null, and no setter clears the
					// bit.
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

			private string _name;
			public string name
			{
				get
				{
					return this._name;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._name = value;
				}
			}
			public bool HasName
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private string _description;
			public string description
			{
				get
				{
					return this._description;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._description = value;
				}
			}
			public bool HasDescription
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			/// <summary>
			/// Integer-list field. Decode stores the list returned by read_integer_list, and encode
			/// passes it to the write_integer overload that accepts a list.
			/// </summary>
			private List<long> _banner;
			public List<long> banner
			{
				get
				{
					return this._banner;
				}
				set
				{
					base.has_field.set_field(3, true);
					// The setter stores the caller's list reference without copying it. Later
					// changes to that list therefore show up in what encode writes.
					this._banner = value;
				}
			}
			public bool HasBanner
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private long _member_count;
			public long member_count
			{
				get
				{
					return this._member_count;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._member_count = value;
				}
			}
			public bool HasMember_count
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			private long _member_max;
			public long member_max
			{
				get
				{
					return this._member_max;
				}
				set
				{
					base.has_field.set_field(5, true);
					this._member_max = value;
				}
			}
			public bool HasMember_max
			{
				get
				{
					return base.has_field.has_field (5);
				}
			}

			private long _country;
			public long country
			{
				get
				{
					return this._country;
				}
				set
				{
					base.has_field.set_field(6, true);
					this._country = value;
				}
			}
			public bool HasCountry
			{
				get
				{
					return base.has_field.has_field (6);
				}
			}

			private long _invite_type;
			public long invite_type
			{
				get
				{
					return this._invite_type;
				}
				set
				{
					base.has_field.set_field(7, true);
					this._invite_type = value;
				}
			}
			public bool HasInvite_type
			{
				get
				{
					return base.has_field.has_field (7);
				}
			}

			private long _medal_min;
			public long medal_min
			{
				get
				{
					return this._medal_min;
				}
				set
				{
					base.has_field.set_field(8, true);
					this._medal_min = value;
				}
			}
			public bool HasMedal_min
			{
				get
				{
					return base.has_field.has_field (8);
				}
			}

			private long _medal_total;
			public long medal_total
			{
				get
				{
					return this._medal_total;
				}
				set
				{
					base.has_field.set_field(9, true);
					this._medal_total = value;
				}
			}
			public bool HasMedal_total
			{
				get
				{
					return base.has_field.has_field (9);
				}
			}

			private long _level;
			public long level
			{
				get
				{
					return this._level;
				}
				set
				{
					base.has_field.set_field(10, true);
					this._level = value;
				}
			}
			public bool HasLevel
			{
				get
				{
					return base.has_field.has_field (10);
				}
			}

			/// <summary>
			/// Reads tag/value pairs until read_tag returns -1. Each known tag goes through its
			/// setter, which sets the presence bit as a side effect. A tag that appears twice keeps
			/// its last value. Tags with no case are consumed by read_unknow_data, so the tags
			/// after them are still read in place.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						// Example: a buffer carrying only tags 2 and 11 sets name and level.
						// HasGuild_id stays false and guild_id reads 0.
						this.guild_id = this.deserialize.read_integer();
						break;
					case 2: 
						this.name = this.deserialize.read_string();
						break;
					case 3: 
						this.description = this.deserialize.read_string();
						break;
					case 4: 
						// Tag 4 is read with the list reader, unlike the scalar integer tags
						// around it.
						this.banner = this.deserialize.read_integer_list();
						break;
					case 5: 
						this.member_count = this.deserialize.read_integer();
						break;
					case 6: 
						this.member_max = this.deserialize.read_integer();
						break;
					case 7: 
						this.country = this.deserialize.read_integer();
						break;
					case 8: 
						this.invite_type = this.deserialize.read_integer();
						break;
					case 9: 
						this.medal_min = this.deserialize.read_integer();
						break;
					case 10: 
						this.medal_total = this.deserialize.read_integer();
						break;
					case 11: 
						this.level = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Writes only fields whose presence bit is set, each under its index plus one, in
			/// ascending tag order. Example: a profile with only name and level set writes tag 2,
			/// then tag 11, and nothing else. An unset field is left out instead of being sent as
			/// 0.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				// open must come before any write and close must end the sequence. The int
				// returned by close is handed back to the caller unchanged.
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (guild_id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (name, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_string (description, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (banner, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_integer (member_count, 5);
				}

				if (base.has_field.has_field (5)) {
					serialize.write_integer (member_max, 6);
				}

				if (base.has_field.has_field (6)) {
					serialize.write_integer (country, 7);
				}

				if (base.has_field.has_field (7)) {
					serialize.write_integer (invite_type, 8);
				}

				if (base.has_field.has_field (8)) {
					serialize.write_integer (medal_min, 9);
				}

				if (base.has_field.has_field (9)) {
					serialize.write_integer (medal_total, 10);
				}

				if (base.has_field.has_field (10)) {
					serialize.write_integer (level, 11);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Builds "{", then "field:value;" for each present field in index order, then "}".
			/// Example: guild_id 7 and level 3 give {guild_id:7;level:3;}, and a profile with
			/// nothing set gives {}.
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "guild_id:" + this.guild_id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "name:" + this.name.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "description:" + this.description.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "banner:" + this.banner.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "member_count:" + this.member_count.ToString() + ";";;
				}
				if (base.has_field.has_field (5)) {
					ss = ss + "member_max:" + this.member_max.ToString() + ";";;
				}
				if (base.has_field.has_field (6)) {
					ss = ss + "country:" + this.country.ToString() + ";";;
				}
				if (base.has_field.has_field (7)) {
					ss = ss + "invite_type:" + this.invite_type.ToString() + ";";;
				}
				if (base.has_field.has_field (8)) {
					ss = ss + "medal_min:" + this.medal_min.ToString() + ";";;
				}
				if (base.has_field.has_field (9)) {
					ss = ss + "medal_total:" + this.medal_total.ToString() + ";";;
				}
				if (base.has_field.has_field (10)) {
					ss = ss + "level:" + this.level.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// One member of a guild; position is an EGuildPostionType, last_login a server timestamp.
		/// </summary>
		public class MemberInfo : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Nine presence slots, indices 0 through 8, covering uid through boss_score in
			/// declaration order.
			/// </summary>
			private static int max_field_count  = 9;
			public MemberInfo() : base(max_field_count)
			{

			}

			/// <summary>
			/// Decodes straight from the buffer. Fields the message omits keep their defaults, and
			/// their Has flags stay false.
			/// </summary>
			public MemberInfo(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _uid;
			public long uid
			{
				get
				{
					return this._uid;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._uid = value;
				}
			}
			public bool HasUid
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private string _name;
			public string name
			{
				get
				{
					return this._name;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._name = value;
				}
			}
			public bool HasName
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _level;
			public long level
			{
				get
				{
					return this._level;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._level = value;
				}
			}
			public bool HasLevel
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private long _medal;
			public long medal
			{
				get
				{
					return this._medal;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._medal = value;
				}
			}
			public bool HasMedal
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			/// <summary>
			/// Index 4, wire tag 5. Like every long field here it accepts any value, and no range
			/// is checked on set, decode or encode.
			/// </summary>
			private long _contribute;
			public long contribute
			{
				get
				{
					return this._contribute;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._contribute = value;
				}
			}
			public bool HasContribute
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			private long _position;
			/// <summary>
			/// Kept as a raw long. Nothing here checks it against an enum, so unrecognised values
			/// pass through decode and encode unchanged.
			/// </summary>
			public long position
			{
				get
				{
					return this._position;
				}
				set
				{
					base.has_field.set_field(5, true);
					this._position = value;
				}
			}
			public bool HasPosition
			{
				get
				{
					return base.has_field.has_field (5);
				}
			}

			private long _last_login;
			/// <summary>
			/// Stored as given, with no unit conversion in either direction.
			/// </summary>
			public long last_login
			{
				get
				{
					return this._last_login;
				}
				set
				{
					base.has_field.set_field(6, true);
					this._last_login = value;
				}
			}
			public bool HasLast_login
			{
				get
				{
					return base.has_field.has_field (6);
				}
			}

			private long _country;
			public long country
			{
				get
				{
					return this._country;
				}
				set
				{
					base.has_field.set_field(7, true);
					this._country = value;
				}
			}
			public bool HasCountry
			{
				get
				{
					return base.has_field.has_field (7);
				}
			}

			/// <summary>
			/// The last field, at index 8 and tag 9, which matches max_field_count of 9.
			/// </summary>
			private long _boss_score;
			public long boss_score
			{
				get
				{
					return this._boss_score;
				}
				set
				{
					base.has_field.set_field(8, true);
					this._boss_score = value;
				}
			}
			public bool HasBoss_score
			{
				get
				{
					return base.has_field.has_field (8);
				}
			}

			/// <summary>
			/// Uses the same tag loop as the other types, with tags 1 to 9 mapped to the nine
			/// fields. Tag 2, name, is the only string and is read with read_string.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.uid = this.deserialize.read_integer();
						break;
					case 2: 
						this.name = this.deserialize.read_string();
						break;
					case 3: 
						this.level = this.deserialize.read_integer();
						break;
					case 4: 
						this.medal = this.deserialize.read_integer();
						break;
					case 5: 
						this.contribute = this.deserialize.read_integer();
						break;
					case 6: 
						this.position = this.deserialize.read_integer();
						break;
					case 7: 
						this.last_login = this.deserialize.read_integer();
						break;
					case 8: 
						this.country = this.deserialize.read_integer();
						break;
					case 9: 
						this.boss_score = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Presence decides what is written, not the value. Example: a member with uid 42,
			/// position 2 and boss_score 0 set writes tags 1, 6 and 9, and the explicit zero is
			/// still sent.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (uid, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (name, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (level, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (medal, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_integer (contribute, 5);
				}

				if (base.has_field.has_field (5)) {
					serialize.write_integer (position, 6);
				}

				if (base.has_field.has_field (6)) {
					serialize.write_integer (last_login, 7);
				}

				if (base.has_field.has_field (7)) {
					serialize.write_integer (country, 8);
				}

				if (base.has_field.has_field (8)) {
					serialize.write_integer (boss_score, 9);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Example: uid 5 and name set to a short text give {uid:5;name:&lt;text&gt;;}. Fields
			/// that were never assigned do not appear.
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "uid:" + this.uid.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "name:" + this.name.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "level:" + this.level.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "medal:" + this.medal.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "contribute:" + this.contribute.ToString() + ";";;
				}
				if (base.has_field.has_field (5)) {
					ss = ss + "position:" + this.position.ToString() + ";";;
				}
				if (base.has_field.has_field (6)) {
					ss = ss + "last_login:" + this.last_login.ToString() + ";";;
				}
				if (base.has_field.has_field (7)) {
					ss = ss + "country:" + this.country.ToString() + ";";;
				}
				if (base.has_field.has_field (8)) {
					ss = ss + "boss_score:" + this.boss_score.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// A pending join request.
		/// </summary>
		public class ApplyInfo : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Six presence slots, indices 0 to 5, for uid through apply_time.
			/// </summary>
			private static int max_field_count  = 6;
			public ApplyInfo() : base(max_field_count)
			{

			}

			/// <summary>
			/// Fills the request from the received bytes through decode. An empty message yields an
			/// object with every Has flag false.
			/// </summary>
			public ApplyInfo(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _uid;
			public long uid
			{
				get
				{
					return this._uid;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._uid = value;
				}
			}
			public bool HasUid
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private string _name;
			public string name
			{
				get
				{
					return this._name;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._name = value;
				}
			}
			public bool HasName
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _level;
			public long level
			{
				get
				{
					return this._level;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._level = value;
				}
			}
			public bool HasLevel
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private long _medal;
			public long medal
			{
				get
				{
					return this._medal;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._medal = value;
				}
			}
			public bool HasMedal
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private long _country;
			public long country
			{
				get
				{
					return this._country;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._country = value;
				}
			}
			public bool HasCountry
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			/// <summary>
			/// Index 5, wire tag 6. It is the last field and is stored as a plain long.
			/// </summary>
			private long _apply_time;
			public long apply_time
			{
				get
				{
					return this._apply_time;
				}
				set
				{
					base.has_field.set_field(5, true);
					this._apply_time = value;
				}
			}
			public bool HasApply_time
			{
				get
				{
					return base.has_field.has_field (5);
				}
			}

			/// <summary>
			/// Tags 1 to 4 mean the same as in MemberInfo, but from tag 5 on they differ: here 5 is
			/// country and 6 is apply_time. One type's buffer therefore does not decode field for
			/// field as the other.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.uid = this.deserialize.read_integer();
						break;
					case 2: 
						this.name = this.deserialize.read_string();
						break;
					case 3: 
						this.level = this.deserialize.read_integer();
						break;
					case 4: 
						this.medal = this.deserialize.read_integer();
						break;
					case 5: 
						this.country = this.deserialize.read_integer();
						break;
					case 6: 
						this.apply_time = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Example: a request with uid and apply_time set writes tag 1, then tag 6. Tags 2 to 5
			/// are skipped because their bits are clear.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (uid, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (name, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (level, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (medal, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_integer (country, 5);
				}

				if (base.has_field.has_field (5)) {
					serialize.write_integer (apply_time, 6);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Example: uid 9 and apply_time 100 give {uid:9;apply_time:100;}.
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "uid:" + this.uid.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "name:" + this.name.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "level:" + this.level.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "medal:" + this.medal.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "country:" + this.country.ToString() + ";";;
				}
				if (base.has_field.has_field (5)) {
					ss = ss + "apply_time:" + this.apply_time.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// One reward line: an ECurrencyType below 10001, otherwise an item template id.
		/// </summary>
		public class Reward : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Two presence slots: index 0 for type and index 1 for num.
			/// </summary>
			private static int max_field_count  = 2;
			public Reward() : base(max_field_count)
			{

			}

			public Reward(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			/// <summary>
			/// Reads 0 when absent. Check HasType before treating 0 as a real type value.
			/// </summary>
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

			/// <summary>
			/// The count paired with type. Any long is accepted, with no check for zero or negative
			/// amounts.
			/// </summary>
			private long _num;
			public long num
			{
				get
				{
					return this._num;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._num = value;
				}
			}
			public bool HasNum
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// A message holding only tag 2 sets num and leaves HasType false. Tags other than 1
			/// and 2 are skipped through read_unknow_data.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.type = this.deserialize.read_integer();
						break;
					case 2: 
						this.num = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// type and num are written independently, so either one may go out alone when the
			/// other was never assigned.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (type, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (num, 2);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Example: type 1 and num 5 give {type:1;num:5;}. If only num was set the result is
			/// {num:5;}.
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "type:" + this.type.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "num:" + this.num.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// One guild in a guild battle, with its score and its side of the map (orientation 0 to 3).
		/// </summary>
		public class WarGuild : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Six presence slots. Here banner is index 4 / tag 5, unlike GuildInfo where it is
			/// index 3 / tag 4.
			/// </summary>
			private static int max_field_count  = 6;
			public WarGuild() : base(max_field_count)
			{

			}

			/// <summary>
			/// Decodes the battle guild at once. Fields missing from the buffer keep their defaults
			/// with their Has flags false.
			/// </summary>
			public WarGuild(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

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

			private string _name;
			public string name
			{
				get
				{
					return this._name;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._name = value;
				}
			}
			public bool HasName
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// Index 2, tag 3. It is a plain long with no limits applied here.
			/// </summary>
			private long _score;
			public long score
			{
				get
				{
					return this._score;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._score = value;
				}
			}
			public bool HasScore
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			/// <summary>
			/// Index 3, tag 4. Assigning any value marks it present, including values outside the
			/// documented range.
			/// </summary>
			private long _orientation;
			public long orientation
			{
				get
				{
					return this._orientation;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._orientation = value;
				}
			}
			public bool HasOrientation
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			/// <summary>
			/// Stored as the list reference itself. Decode takes it from read_integer_list and
			/// encode writes it as a list under tag 5.
			/// </summary>
			private List<long> _banner;
			public List<long> banner
			{
				get
				{
					return this._banner;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._banner = value;
				}
			}
			public bool HasBanner
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			private long _country;
			public long country
			{
				get
				{
					return this._country;
				}
				set
				{
					base.has_field.set_field(5, true);
					this._country = value;
				}
			}
			public bool HasCountry
			{
				get
				{
					return base.has_field.has_field (5);
				}
			}

			/// <summary>
			/// Tags 1 to 6. Tag 2 is the only string and tag 5 the only list; every other known tag
			/// is read as a single integer.
			/// </summary>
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
					case 2: 
						this.name = this.deserialize.read_string();
						break;
					case 3: 
						this.score = this.deserialize.read_integer();
						break;
					case 4: 
						this.orientation = this.deserialize.read_integer();
						break;
					case 5: 
						this.banner = this.deserialize.read_integer_list();
						break;
					case 6: 
						this.country = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Example: a guild with guild_id, score and orientation set writes tags 1, 3 and 4 in
			/// that order. name, banner and country are omitted.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (guild_id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (name, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (score, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (orientation, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_integer (banner, 5);
				}

				if (base.has_field.has_field (5)) {
					serialize.write_integer (country, 6);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Appends each present field in index order, so banner comes after orientation and
			/// before country.
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "guild_id:" + this.guild_id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "name:" + this.name.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "score:" + this.score.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "orientation:" + this.orientation.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "banner:" + this.banner.ToString() + ";";;
				}
				if (base.has_field.has_field (5)) {
					ss = ss + "country:" + this.country.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// One town on the guild battle map: attack_status 0 open, 1 taken, 2 under attack.
		/// </summary>
		public class WarTown : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Eight presence slots, indices 0 through 7, from process_id to attack_status.
			/// </summary>
			private static int max_field_count  = 8;
			public WarTown() : base(max_field_count)
			{

			}

			/// <summary>
			/// Fills the town from the buffer. Any of the eight tags may be missing, and that field
			/// then keeps its default.
			/// </summary>
			public WarTown(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			/// <summary>
			/// Index 0, tag 1. On this type the first tag carries process_id, and uid sits at tag
			/// 3.
			/// </summary>
			private long _process_id;
			public long process_id
			{
				get
				{
					return this._process_id;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._process_id = value;
				}
			}
			public bool HasProcess_id
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _orientation;
			public long orientation
			{
				get
				{
					return this._orientation;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._orientation = value;
				}
			}
			public bool HasOrientation
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// Index 2, tag 3. Like the other integers, reading it while absent gives 0.
			/// </summary>
			private long _uid;
			public long uid
			{
				get
				{
					return this._uid;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._uid = value;
				}
			}
			public bool HasUid
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			/// <summary>
			/// Index 3, tag 4. On this type name is the only field read and written as a string.
			/// </summary>
			private string _name;
			public string name
			{
				get
				{
					return this._name;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._name = value;
				}
			}
			public bool HasName
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private long _level;
			public long level
			{
				get
				{
					return this._level;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._level = value;
				}
			}
			public bool HasLevel
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			private long _country;
			public long country
			{
				get
				{
					return this._country;
				}
				set
				{
					base.has_field.set_field(5, true);
					this._country = value;
				}
			}
			public bool HasCountry
			{
				get
				{
					return base.has_field.has_field (5);
				}
			}

			private long _position;
			public long position
			{
				get
				{
					return this._position;
				}
				set
				{
					base.has_field.set_field(6, true);
					this._position = value;
				}
			}
			public bool HasPosition
			{
				get
				{
					return base.has_field.has_field (6);
				}
			}

			/// <summary>
			/// Index 7, tag 8, the last slot. Values outside the documented set are stored and sent
			/// unchanged.
			/// </summary>
			private long _attack_status;
			public long attack_status
			{
				get
				{
					return this._attack_status;
				}
				set
				{
					base.has_field.set_field(7, true);
					this._attack_status = value;
				}
			}
			public bool HasAttack_status
			{
				get
				{
					return base.has_field.has_field (7);
				}
			}

			/// <summary>
			/// Tags 1 to 8 map one to one onto the eight fields. Tag 4 uses read_string, all others
			/// read_integer, and unknown tags are skipped.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.process_id = this.deserialize.read_integer();
						break;
					case 2: 
						this.orientation = this.deserialize.read_integer();
						break;
					case 3: 
						this.uid = this.deserialize.read_integer();
						break;
					case 4: 
						this.name = this.deserialize.read_string();
						break;
					case 5: 
						this.level = this.deserialize.read_integer();
						break;
					case 6: 
						this.country = this.deserialize.read_integer();
						break;
					case 7: 
						this.position = this.deserialize.read_integer();
						break;
					case 8: 
						this.attack_status = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Example: a town with process_id 3 and attack_status 2 set writes tag 1, then tag 8,
			/// and nothing in between.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (process_id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (orientation, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (uid, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_string (name, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_integer (level, 5);
				}

				if (base.has_field.has_field (5)) {
					serialize.write_integer (country, 6);
				}

				if (base.has_field.has_field (6)) {
					serialize.write_integer (position, 7);
				}

				if (base.has_field.has_field (7)) {
					serialize.write_integer (attack_status, 8);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Example: process_id 3 and attack_status 2 give {process_id:3;attack_status:2;}.
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "process_id:" + this.process_id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "orientation:" + this.orientation.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "uid:" + this.uid.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "name:" + this.name.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "level:" + this.level.ToString() + ";";;
				}
				if (base.has_field.has_field (5)) {
					ss = ss + "country:" + this.country.ToString() + ";";;
				}
				if (base.has_field.has_field (6)) {
					ss = ss + "position:" + this.position.ToString() + ";";;
				}
				if (base.has_field.has_field (7)) {
					ss = ss + "attack_status:" + this.attack_status.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// One player's guild battle result.
		/// </summary>
		public class WarPlayer : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Eight presence slots, indices 0 through 7, from uid to kill_sentry.
			/// </summary>
			private static int max_field_count  = 8;
			public WarPlayer() : base(max_field_count)
			{

			}

			/// <summary>
			/// Decodes a player's result from the buffer through the setters, so each field read is
			/// marked present.
			/// </summary>
			public WarPlayer(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _uid;
			public long uid
			{
				get
				{
					return this._uid;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._uid = value;
				}
			}
			public bool HasUid
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private string _name;
			public string name
			{
				get
				{
					return this._name;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._name = value;
				}
			}
			public bool HasName
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _level;
			public long level
			{
				get
				{
					return this._level;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._level = value;
				}
			}
			public bool HasLevel
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private long _country;
			public long country
			{
				get
				{
					return this._country;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._country = value;
				}
			}
			public bool HasCountry
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private long _position;
			public long position
			{
				get
				{
					return this._position;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._position = value;
				}
			}
			public bool HasPosition
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			/// <summary>
			/// Index 5, tag 6. Like the kill counters it is a plain long with no bounds applied.
			/// </summary>
			private long _score;
			public long score
			{
				get
				{
					return this._score;
				}
				set
				{
					base.has_field.set_field(5, true);
					this._score = value;
				}
			}
			public bool HasScore
			{
				get
				{
					return base.has_field.has_field (5);
				}
			}

			/// <summary>
			/// Index 6, tag 7. It is a raw count that is stored and sent as given.
			/// </summary>
			private long _kill_king;
			public long kill_king
			{
				get
				{
					return this._kill_king;
				}
				set
				{
					base.has_field.set_field(6, true);
					this._kill_king = value;
				}
			}
			public bool HasKill_king
			{
				get
				{
					return base.has_field.has_field (6);
				}
			}

			/// <summary>
			/// Index 7, tag 8, the last slot, which matches max_field_count of 8.
			/// </summary>
			private long _kill_sentry;
			public long kill_sentry
			{
				get
				{
					return this._kill_sentry;
				}
				set
				{
					base.has_field.set_field(7, true);
					this._kill_sentry = value;
				}
			}
			public bool HasKill_sentry
			{
				get
				{
					return base.has_field.has_field (7);
				}
			}

			/// <summary>
			/// Tags 1 to 8. Tag 2 is the only string. The order differs from WarTown's, where tag 4
			/// is name; here tag 4 is country.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.uid = this.deserialize.read_integer();
						break;
					case 2: 
						this.name = this.deserialize.read_string();
						break;
					case 3: 
						this.level = this.deserialize.read_integer();
						break;
					case 4: 
						this.country = this.deserialize.read_integer();
						break;
					case 5: 
						this.position = this.deserialize.read_integer();
						break;
					case 6: 
						this.score = this.deserialize.read_integer();
						break;
					case 7: 
						this.kill_king = this.deserialize.read_integer();
						break;
					case 8: 
						this.kill_sentry = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Presence alone decides what is written. Example: a player with uid, score 0 and
			/// kill_king 1 set writes tags 1, 6 and 7, and the zero score is still sent.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (uid, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (name, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (level, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (country, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_integer (position, 5);
				}

				if (base.has_field.has_field (5)) {
					serialize.write_integer (score, 6);
				}

				if (base.has_field.has_field (6)) {
					serialize.write_integer (kill_king, 7);
				}

				if (base.has_field.has_field (7)) {
					serialize.write_integer (kill_sentry, 8);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Example: uid 4 and kill_sentry 2 give {uid:4;kill_sentry:2;}. With nothing set the
			/// result is {}.
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "uid:" + this.uid.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "name:" + this.name.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "level:" + this.level.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "country:" + this.country.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "position:" + this.position.ToString() + ";";;
				}
				if (base.has_field.has_field (5)) {
					ss = ss + "score:" + this.score.ToString() + ";";;
				}
				if (base.has_field.has_field (6)) {
					ss = ss + "kill_king:" + this.kill_king.ToString() + ";";;
				}
				if (base.has_field.has_field (7)) {
					ss = ss + "kill_sentry:" + this.kill_sentry.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
