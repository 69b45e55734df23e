/*
 * Carries four fields in one Sproto request: a list of common.GiftReward objects, a nested
 * Checksum, an integer and a string. Each setter flags one of slots 0 to 3. encode writes the
 * flagged fields under tags 1 to 4 in that order, and the byte-array constructor reverses the
 * process through decode.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Claims a daily quest reward tier.
	/// </summary>
	public class ClaimDailyQuest
	{
		public ClaimDailyQuest()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 4;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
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
					// The list reference itself is stored, so items added to the list later are
					// written by encode without another assignment.
					base.has_field.set_field(0, true);
					this._gifts = value;
				}
			}
			public bool HasGifts
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private global::SprotoType.common.Checksum _checksum;
			public global::SprotoType.common.Checksum checksum
			{
				get
				{
					return this._checksum;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._checksum = value;
				}
			}
			public bool HasChecksum
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _task_num;
			public long task_num
			{
				get
				{
					return this._task_num;
				}
				// task_num is set on its own; the code never checks it against the length of
				// gifts.
				set
				{
					base.has_field.set_field(2, true);
					this._task_num = value;
				}
			}
			public bool HasTask_num
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private string _status;
			public string status
			{
				get
				{
					return this._status;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._status = value;
				}
			}
			public bool HasStatus
			{
				get
				{
					return base.has_field.has_field (3);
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
						// read_obj_list decodes tag 1 as a sequence of GiftReward objects and
						// replaces any list held before.
						this.gifts = this.deserialize.read_obj_list<global::SprotoType.common.GiftReward>();
						break;
					case 2: 
						this.checksum = this.deserialize.read_obj<global::SprotoType.common.Checksum>();
						break;
					case 3: 
						this.task_num = this.deserialize.read_integer();
						break;
					case 4: 
						this.status = this.deserialize.read_string();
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
					// The whole list goes out as a single field under tag 1, not as one field per
					// gift.
					serialize.write_obj<global::SprotoType.common.GiftReward>(gifts, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_obj (checksum, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (task_num, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_string (status, 4);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// Gift entries are appended with no gifts: label. With two gifts, task_num = 2
					// and nothing else set, the result is {g1;g2;task_num:2;}, where g1 and g2
					// stand for each gift's own ToString text.
					foreach( var sp in gifts )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "checksum:" + this.checksum.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "task_num:" + this.task_num.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "status:" + this.status.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
