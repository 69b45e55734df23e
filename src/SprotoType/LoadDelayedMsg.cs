/*
 * Fetches chat messages sent while the client was away. The request carries the send time of the
 * last message the client saw, and the response returns a list of guild message data under tag 1.
 * Both classes use the presence-bit pattern: only assigned fields are encoded, and decode restores
 * presence by assigning through the setters.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Chat messages sent while the client was away (id 531).
	/// </summary>
	public class LoadDelayedMsg
	{
		public LoadDelayedMsg()
		{
		}

		/// <summary>
		/// The send time of the last message seen.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Single presence bit for timestamp, sent as tag 1.
			/// </summary>
			private static int max_field_count  = 1;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _timestamp;
			public long timestamp
			{
				get
				{
					return this._timestamp;
				}
				set
				{
					// Setting timestamp, even to 0, causes it to be sent; leaving it unassigned
					// omits tag 1 and the receiver sees HasTimestamp false.
					base.has_field.set_field(0, true);
					this._timestamp = value;
				}
			}
			public bool HasTimestamp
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
						// Any integer is accepted as the timestamp; no comparison with the current
						// time happens here.
						this.timestamp = this.deserialize.read_integer();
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
					serialize.write_integer (timestamp, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "timestamp:" + this.timestamp.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// The messages after that time, oldest first.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// One bit, for the msgs list.
			/// </summary>
			private static int max_field_count  = 1;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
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
						// Decodes the list element by element with the message type's own decoder;
						// the element order in the buffer is kept in the list.
						this.msgs = this.deserialize.read_obj_list<global::SprotoType.guild.MsgData>();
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
					// Writes the messages in list order under tag 1, so the receiver rebuilds the
					// same ordering.
					serialize.write_obj<global::SprotoType.guild.MsgData>(msgs, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// Prints the list object's own ToString, not its individual messages.
					ss = ss + "msgs:" + this.msgs.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
