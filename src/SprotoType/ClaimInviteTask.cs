/*
 * Sends a single integer task_id as a Sproto request. Assigning it flags slot 0, encode writes it
 * as tag 1 only when flagged, and the byte-array constructor restores it through decode.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Claims the reward of an invite task by its level (id 335).
	/// </summary>
	public class ClaimInviteTask
	{
		public ClaimInviteTask()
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

			private long _task_id;
			public long task_id
			{
				get
				{
					return this._task_id;
				}
				set
				{
					// Any assignment, 0 included, flags the field, so the number is encoded even
					// when it is 0.
					base.has_field.set_field(0, true);
					this._task_id = value;
				}
			}
			public bool HasTask_id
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
						this.task_id = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// If nothing was assigned, the encoded message holds no fields, and a reader of it
			/// gets HasTask_id false.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (task_id, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "task_id:" + this.task_id.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
