/*
 * Defines the MsgNotify message as a nested request type that holds one optional list of
 * guild.MsgData under wire tag 1. The buffer constructor decodes at once. After that, or after
 * setting msgs by hand, encode writes the list only when its presence bit is set, and ToString
 * prints it.
 */
using System.Collections.Generic;

namespace SprotoType
{
	public class MsgNotify
	{
		public MsgNotify()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// One more than the highest tag read below (tag 1 → 2). It is passed to the base
			/// constructor.
			/// </summary>
			private static int max_field_count  = 2;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private List<global::SprotoType.guild.MsgData> _msgs;
			public List<global::SprotoType.guild.MsgData> msgs
			{
				get
				{
					return this._msgs;
				}
				set
				{
					// Any assignment, null included, sets presence bit 0, and that bit is what
					// encode and ToString check.
					base.has_field.set_field(0, true);
					this._msgs = value;
				}
			}
			public bool HasMsgs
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
						this.msgs = this.deserialize.read_obj_list<global::SprotoType.guild.MsgData>();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(global::Sproto.SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_obj<global::SprotoType.guild.MsgData>(msgs, 1);
				}

				return serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					foreach( var sp in msgs )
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
