/*
 * Pairs the request that starts a level, with level_id and battle_type, and the reply with errcode
 * and gifts. Each class converts to and from Sproto bytes. Setting a property flips its has_field
 * bit, and encode writes only flagged fields in tag order. Decode, called by the buffer
 * constructor, sets each field it reads through the same setters. has_field indices run from 0
 * while wire tags run from 1.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Starts a campaign level; the reply carries the reward a won level pays.
	/// </summary>
	public class StartPve
	{
		public StartPve()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Sizes has_field for the two request fields, level_id at index 0 and battle_type at
			/// index 1.
			/// </summary>
			private static int max_field_count  = 2;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _level_id;
			public long level_id
			{
				get
				{
					return this._level_id;
				}
				set
				{
					// A value of 0 still counts as present once set, so HasLevel_id tells a sent 0
					// from an unsent field.
					base.has_field.set_field(0, true);
					this._level_id = value;
				}
			}
			public bool HasLevel_id
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _battle_type;
			public long battle_type
			{
				get
				{
					return this._battle_type;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._battle_type = value;
				}
			}
			public bool HasBattle_type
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
						// read_integer yields a long, matching the property type; tag 1 is
						// level_id and tag 2 is battle_type.
						this.level_id = this.deserialize.read_integer();
						break;
					case 2: 
						this.battle_type = this.deserialize.read_integer();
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

				// Each present field goes out with its wire tag, which is its index plus one:
				// level_id at index 0 goes as tag 1, and battle_type at index 1 goes as tag 2.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (level_id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (battle_type, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// Prints only present fields, so a request with only level_id 5 gives
				// {level_id:5;}.
				if (base.has_field.has_field (0)) {
					ss = ss + "level_id:" + this.level_id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "battle_type:" + this.battle_type.ToString() + ";";;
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

			private List<global::SprotoType.common.GiftReward> _gifts;
			public List<global::SprotoType.common.GiftReward> gifts
			{
				get
				{
					return this._gifts;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._gifts = value;
				}
			}
			public bool HasGifts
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
					// An errcode never sent stays 0 with HasErrcode false, so check HasErrcode
					// before reading it.
					case 1: 
						this.errcode = this.deserialize.read_integer();
						break;
					case 2: 
						this.gifts = this.deserialize.read_obj_list<global::SprotoType.common.GiftReward>();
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
					// The gifts list goes out as a list of GiftReward objects under tag 2, which
					// read_obj_list reads back.
					serialize.write_obj<global::SprotoType.common.GiftReward>(gifts, 2);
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
					// Gifts appear unlabelled after the errcode; set gifts to a non-null list
					// before relying on this output.
					foreach( var sp in gifts )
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
