/*
 * Requests the player's daily state after the town has loaded. The request is empty, and the
 * response packs a list of promotional package integers, two nested objects for daily quests and
 * the 7-day sign-in, two share counters and the 30-day sign-in counters, under tags 1 to 7. Every
 * response field is optional: setters set a presence bit, encode writes only present fields, and
 * decode restores the bits by assigning through the setters. Nested objects are encoded and
 * decoded by their own types, so their internal tags do not clash with this message's tags.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Asks, after the town is loaded, for the player's daily state: the promotional package
	/// (open flag, USL, UPC, effective flag, template id, start time, uneffective time), the daily quests,
	/// the share counts, the 30-day sign-in (days signed, 1 when today is signed) and the 7-day sign-in.
	/// </summary>
	public class LoadActivity
	{
		public LoadActivity()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// One bit is reserved, but the request declares no properties, so no bit is ever set
			/// and encode always produces an empty object.
			/// </summary>
			private static int max_field_count  = 1;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			/// <summary>
			/// With no cases of its own, every incoming field falls to the default branch and is
			/// skipped.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";

				ss = ss + "}";

				return ss;
			}
		}

		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Seven bits in tag order: gift_package, daily_quests, share, pvp_share, sign_days,
			/// sign_today, continue_sign.
			/// </summary>
			private static int max_field_count  = 7;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			/// <summary>
			/// Kept as raw integers; neither decode nor encode looks at individual positions in the
			/// list.
			/// </summary>
			private List<long> _gift_package;
			public List<long> gift_package
			{
				get
				{
					return this._gift_package;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._gift_package = value;
				}
			}
			public bool HasGift_package
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// A nested object under tag 2; its own fields are tracked by its own presence bits,
			/// separate from this response's bits.
			/// </summary>
			private global::SprotoType.stat.DailyQuests _daily_quests;
			public global::SprotoType.stat.DailyQuests daily_quests
			{
				get
				{
					return this._daily_quests;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._daily_quests = value;
				}
			}
			public bool HasDaily_quests
			{
				get
				{
					return base.has_field.has_field (1);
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
					base.has_field.set_field(2, true);
					this._share = value;
				}
			}
			public bool HasShare
			{
				get
				{
					return base.has_field.has_field (2);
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
					base.has_field.set_field(3, true);
					this._pvp_share = value;
				}
			}
			public bool HasPvp_share
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			/// <summary>
			/// Counts of days signed in the 30-day sign-in; like every field here, HasSign_days
			/// distinguishes an absent value from a real 0.
			/// </summary>
			private long _sign_days;
			public long sign_days
			{
				get
				{
					return this._sign_days;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._sign_days = value;
				}
			}
			public bool HasSign_days
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			private long _sign_today;
			public long sign_today
			{
				get
				{
					return this._sign_today;
				}
				set
				{
					base.has_field.set_field(5, true);
					this._sign_today = value;
				}
			}
			public bool HasSign_today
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
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						// Read with the integer-list reader; this must stay paired with the list
						// overload of write_integer used in encode under tag 1.
						this.gift_package = this.deserialize.read_integer_list();
						break;
					case 2: 
						// Decoded by the nested type's own decoder in one call, which then marks
						// bit 1.
						this.daily_quests = this.deserialize.read_obj<global::SprotoType.stat.DailyQuests>();
						break;
					case 3: 
						this.share = this.deserialize.read_integer();
						break;
					case 4: 
						this.pvp_share = this.deserialize.read_integer();
						break;
					case 5: 
						this.sign_days = this.deserialize.read_integer();
						break;
					case 6: 
						this.sign_today = this.deserialize.read_integer();
						break;
					case 7: 
						// The 7-day sign-in state also arrives as a nested object, here under tag
						// 7.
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
					// The list overload of write_integer puts every element under the single tag
					// 1.
					serialize.write_integer (gift_package, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_obj (daily_quests, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (share, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (pvp_share, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_integer (sign_days, 5);
				}

				if (base.has_field.has_field (5)) {
					serialize.write_integer (sign_today, 6);
				}

				if (base.has_field.has_field (6)) {
					serialize.write_obj (continue_sign, 7);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// Package values are appended without a field label, each followed by a
					// semicolon; for a list [2, 5] the text begins {2;5; before any later fields.
					foreach( var sp in gift_package )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "daily_quests:" + this.daily_quests.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "share:" + this.share.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "pvp_share:" + this.pvp_share.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "sign_days:" + this.sign_days.ToString() + ";";;
				}
				if (base.has_field.has_field (5)) {
					ss = ss + "sign_today:" + this.sign_today.ToString() + ";";;
				}
				if (base.has_field.has_field (6)) {
					// Uses the nested object's own ToString for the 7-day sign-in part.
					ss = ss + "continue_sign:" + this.continue_sign.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
