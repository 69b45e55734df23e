/*
 * Wraps a single string, status, in a sproto request with one optional field at tag 1. The byte[]
 * constructor decodes at once, and encode writes status only after its setter has run.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Saves the daily quest progress string.
	/// </summary>
	public class RefeshDailyQuest
	{
		public RefeshDailyQuest()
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

			private string _status;
			public string status
			{
				get
				{
					return this._status;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._status = value;
				}
			}
			public bool HasStatus
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Loops until read_tag returns -1. Tags other than 1 are consumed by
				// read_unknow_data, so unexpected fields are skipped.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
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
					// Encodes status as a string under tag 1. With the bit unset, the message
					// closes empty.
					serialize.write_string (status, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "status:" + this.status.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
