/*
 * World boss push message. Its request holds two nested records, Boss for the timetable and
 * BossUser for the player's own state. Each nested record is its own SprotoTypeBase with its own
 * has_field bits and tag numbering starting at 1. The outer request writes and reads them as whole
 * objects through write_obj and read_obj. The outer presence bits say only whether a nested record
 * was sent. Which of its fields were sent is tracked inside that record, so a caller checks
 * HasBoss first and then, for example, HasBoss_end_ts.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// World boss push: the boss timetable and the player's own state.
	/// </summary>
	public class BossNotify
	{
		public BossNotify()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Two slots: boss at index 0 and user at index 1.
			/// </summary>
			private static int max_field_count  = 2;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			/// <summary>
			/// Holds a reference to the nested record. Setting a field on that record later changes
			/// what encode writes, without touching this presence bit.
			/// </summary>
			private global::SprotoType.BossNotify.Boss _boss;
			public global::SprotoType.BossNotify.Boss boss
			{
				get
				{
					return this._boss;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._boss = value;
				}
			}
			/// <summary>
			/// True once boss is assigned, whether by a caller or by decode. An object left in
			/// _boss without the setter would not count.
			/// </summary>
			public bool HasBoss
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private global::SprotoType.BossNotify.BossUser _user;
			public global::SprotoType.BossNotify.BossUser user
			{
				get
				{
					return this._user;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._user = value;
				}
			}
			public bool HasUser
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
						// read_obj builds a new Boss from the nested bytes, and that constructor
						// decodes its own fields. Tag 1 here and tag 1 inside Boss are separate
						// numberings.
						this.boss = this.deserialize.read_obj<global::SprotoType.BossNotify.Boss>();
						break;
					case 2: 
						this.user = this.deserialize.read_obj<global::SprotoType.BossNotify.BossUser>();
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
					// write_obj encodes the nested record in place. Only the fields set on that
					// record end up inside it.
					serialize.write_obj (boss, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_obj (user, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// Nested records print through their own ToString. Example:
				// {boss:{boss_end_ts:100;};} when only boss_end_ts is set.
				if (base.has_field.has_field (0)) {
					ss = ss + "boss:" + this.boss.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "user:" + this.user.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// The world boss timetable: activity end, declaration end, declaration limit and the cooldown and fight lengths.
		/// </summary>
		public class Boss : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Five slots for the five integer fields, indexes 0 to 4, wire tags 1 to 5.
			/// </summary>
			private static int max_field_count  = 5;
			public Boss() : base(max_field_count)
			{

			}

			public Boss(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _boss_end_ts;
			public long boss_end_ts
			{
				get
				{
					return this._boss_end_ts;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._boss_end_ts = value;
				}
			}
			public bool HasBoss_end_ts
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _declare_end_ts;
			public long declare_end_ts
			{
				get
				{
					return this._declare_end_ts;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._declare_end_ts = value;
				}
			}
			public bool HasDeclare_end_ts
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// A count, not a time, unlike the fields around it.
			/// </summary>
			private long _declare_limit_num;
			public long declare_limit_num
			{
				get
				{
					return this._declare_limit_num;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._declare_limit_num = value;
				}
			}
			public bool HasDeclare_limit_num
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			/// <summary>
			/// declare_cd_time and fight_cd_time are lengths. The *_ts fields are points in time.
			/// </summary>
			private long _declare_cd_time;
			public long declare_cd_time
			{
				get
				{
					return this._declare_cd_time;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._declare_cd_time = value;
				}
			}
			public bool HasDeclare_cd_time
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private long _fight_cd_time;
			public long fight_cd_time
			{
				get
				{
					return this._fight_cd_time;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._fight_cd_time = value;
				}
			}
			public bool HasFight_cd_time
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			/// <summary>
			/// Decodes only the fields inside the nested record. Unknown tags are skipped here the
			/// same way as in the outer request.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.boss_end_ts = this.deserialize.read_integer();
						break;
					case 2: 
						this.declare_end_ts = this.deserialize.read_integer();
						break;
					case 3: 
						this.declare_limit_num = this.deserialize.read_integer();
						break;
					case 4: 
						this.declare_cd_time = this.deserialize.read_integer();
						break;
					case 5: 
						this.fight_cd_time = this.deserialize.read_integer();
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

				// Each field is written only if its bit is set, so a Boss with nothing set encodes
				// as an empty record.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (boss_end_ts, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (declare_end_ts, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (declare_limit_num, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (declare_cd_time, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_integer (fight_cd_time, 5);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// Prints only the set fields, in tag order.
				if (base.has_field.has_field (0)) {
					ss = ss + "boss_end_ts:" + this.boss_end_ts.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "declare_end_ts:" + this.declare_end_ts.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "declare_limit_num:" + this.declare_limit_num.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "declare_cd_time:" + this.declare_cd_time.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "fight_cd_time:" + this.fight_cd_time.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// The player's world boss state: score, declarations, status (0 not fighting) and fight times.
		/// </summary>
		public class BossUser : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Five slots for score, declare_num, status and the two fight times.
			/// </summary>
			private static int max_field_count  = 5;
			public BossUser() : base(max_field_count)
			{

			}

			public BossUser(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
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
					base.has_field.set_field(0, true);
					this._score = value;
				}
			}
			public bool HasScore
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _declare_num;
			public long declare_num
			{
				get
				{
					return this._declare_num;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._declare_num = value;
				}
			}
			public bool HasDeclare_num
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// Read with HasStatus: an unset status also reads as 0.
			/// </summary>
			private long _status;
			public long status
			{
				get
				{
					return this._status;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._status = value;
				}
			}
			public bool HasStatus
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			/// <summary>
			/// The end of the last fight and the start of the current one are separate fields.
			/// Either may be absent.
			/// </summary>
			private long _fight_last_end_ts;
			public long fight_last_end_ts
			{
				get
				{
					return this._fight_last_end_ts;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._fight_last_end_ts = value;
				}
			}
			public bool HasFight_last_end_ts
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private long _fight_cur_start_ts;
			public long fight_cur_start_ts
			{
				get
				{
					return this._fight_cur_start_ts;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._fight_cur_start_ts = value;
				}
			}
			public bool HasFight_cur_start_ts
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					// Each tag fills one field through its setter, which also marks it present.
					// Repeated tags keep the last value.
					case 1: 
						this.score = this.deserialize.read_integer();
						break;
					case 2: 
						this.declare_num = this.deserialize.read_integer();
						break;
					case 3: 
						this.status = this.deserialize.read_integer();
						break;
					case 4: 
						this.fight_last_end_ts = this.deserialize.read_integer();
						break;
					case 5: 
						this.fight_cur_start_ts = this.deserialize.read_integer();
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

				// Ascending tag order. Unset fields are left out instead of written as 0.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (score, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (declare_num, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (status, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (fight_last_end_ts, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_integer (fight_cur_start_ts, 5);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// Example: score 30 and status 0 set give {score:30;status:0;}.
				if (base.has_field.has_field (0)) {
					ss = ss + "score:" + this.score.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "declare_num:" + this.declare_num.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "status:" + this.status.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "fight_last_end_ts:" + this.fight_last_end_ts.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "fight_cur_start_ts:" + this.fight_cur_start_ts.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
