/*
 * Carries seven fields in one Sproto request: four integers, two nested stat objects and a list of
 * integers. Each setter flags one of slots 0 to 6, encode writes only the flagged fields under
 * tags 1 to 7 in order, and the byte-array constructor runs decode to fill them from the incoming
 * bytes. A field the sender leaves out keeps its Has flag false and its default value, so the Has
 * properties are the way to tell a missing field from a real 0 or null.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Daily reset push: share counts, medal gift, daily quests, black market and 7-day sign-in. The client confirms tid.
	/// </summary>
	public class DailyTaskNotify
	{
		public DailyTaskNotify()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Must cover slots 0 to 6, which the seven setters use.
			/// </summary>
			private static int max_field_count  = 7;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _tid;
			public long tid
			{
				get
				{
					return this._tid;
				}
				set
				{
					// Because flagging happens on every set, a tid of 0 is still encoded.
					base.has_field.set_field(0, true);
					this._tid = value;
				}
			}
			public bool HasTid
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _share;
			public long share
			{
				get
				{
					return this._share;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._share = value;
				}
			}
			public bool HasShare
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _pvp_share;
			public long pvp_share
			{
				get
				{
					return this._pvp_share;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._pvp_share = value;
				}
			}
			public bool HasPvp_share
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private long _daily_medal;
			public long daily_medal
			{
				get
				{
					return this._daily_medal;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._daily_medal = value;
				}
			}
			public bool HasDaily_medal
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private global::SprotoType.stat.DailyQuests _daily_quests;
			public global::SprotoType.stat.DailyQuests daily_quests
			{
				get
				{
					return this._daily_quests;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._daily_quests = value;
				}
			}
			public bool HasDaily_quests
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			private List<long> _black_market;
			public List<long> black_market
			{
				get
				{
					return this._black_market;
				}
				set
				{
					base.has_field.set_field(5, true);
					// The list reference is kept as given, so later changes to the list appear in
					// the next encode.
					this._black_market = value;
				}
			}
			public bool HasBlack_market
			{
				get
				{
					return base.has_field.has_field (5);
				}
			}

			private global::SprotoType.stat.ContinueSign _continue_sign;
			public global::SprotoType.stat.ContinueSign continue_sign
			{
				get
				{
					return this._continue_sign;
				}
				set
				{
					base.has_field.set_field(6, true);
					this._continue_sign = value;
				}
			}
			public bool HasContinue_sign
			{
				get
				{
					return base.has_field.has_field (6);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Tags 1 to 7 map to slots 0 to 6. A tag outside that range is passed to
				// read_unknow_data, and the loop goes on until read_tag returns -1.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.tid = this.deserialize.read_integer();
						break;
					case 2: 
						this.share = this.deserialize.read_integer();
						break;
					case 3: 
						this.pvp_share = this.deserialize.read_integer();
						break;
					case 4: 
						this.daily_medal = this.deserialize.read_integer();
						break;
					case 5: 
						this.daily_quests = this.deserialize.read_obj<global::SprotoType.stat.DailyQuests>();
						break;
					case 6: 
						// Tag 6 comes back as a whole list of integers, which replaces any list
						// held before.
						this.black_market = this.deserialize.read_integer_list();
						break;
					case 7: 
						this.continue_sign = this.deserialize.read_obj<global::SprotoType.stat.ContinueSign>();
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
					serialize.write_integer (tid, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (share, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (pvp_share, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (daily_medal, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_obj (daily_quests, 5);
				}

				if (base.has_field.has_field (5)) {
					// The whole list is written under the single tag 6, through the integer
					// writer's list overload.
					serialize.write_integer (black_market, 6);
				}

				if (base.has_field.has_field (6)) {
					serialize.write_obj (continue_sign, 7);
				}

				// Returns the value from serialize.close once all flagged fields have been
				// written.
				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "tid:" + this.tid.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "share:" + this.share.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "pvp_share:" + this.pvp_share.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "daily_medal:" + this.daily_medal.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					// Each of the two nested objects is rendered by its own ToString, between its
					// label and the semicolon.
					ss = ss + "daily_quests:" + this.daily_quests.ToString() + ";";;
				}
				if (base.has_field.has_field (5)) {
					// Market entries are appended with no label. With black_market = [5, 9], tid =
					// 1 and nothing else set, the result is {tid:1;5;9;}.
					foreach( var sp in black_market )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}
				if (base.has_field.has_field (6)) {
					ss = ss + "continue_sign:" + this.continue_sign.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
