/*
 * Pairs a replay upload request with its reply as two sproto message classes. The request holds
 * the battle type as an integer, plus the recording and the client id as strings. The reply holds
 * the client id and the server's replay id. Each class marks a field present in its setter, reads
 * tags in decode until read_tag returns -1, and writes only present fields in encode. Tag numbers
 * are per message: local_id is tag 3 in the request but tag 1 in the reply.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Hands the server the recording of an ended battle under the client's own id for it; the reply
	/// names the id the server keeps it under.
	/// </summary>
	public class SaveReplay
	{
		public SaveReplay()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 3;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			/// <summary>
			/// battle_type is a plain integer on tag 1, and this class does not check its value.
			/// </summary>
			private long _battle_type;
			public long battle_type
			{
				get
				{
					return this._battle_type;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._battle_type = value;
				}
			}
			public bool HasBattle_type
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// The recording travels as one string under tag 2, and this class puts no bound on its
			/// length.
			/// </summary>
			private string _replay;
			public string replay
			{
				get
				{
					return this._replay;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._replay = value;
				}
			}
			public bool HasReplay
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// Bit 2, tag 3. It is read and written as a string and never parsed here.
			/// </summary>
			private string _local_id;
			public string local_id
			{
				get
				{
					return this._local_id;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._local_id = value;
				}
			}
			public bool HasLocal_id
			{
				get
				{
					return base.has_field.has_field (2);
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
						this.battle_type = this.deserialize.read_integer();
						break;
					case 2: 
						this.replay = this.deserialize.read_string();
						break;
					case 3: 
						this.local_id = this.deserialize.read_string();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Fields go out in tag order 1, 2, 3, each only when set. Leaving local_id unset sends
			/// the recording with no client id.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (battle_type, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (replay, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_string (local_id, 3);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "battle_type:" + this.battle_type.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "replay:" + this.replay.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "local_id:" + this.local_id.ToString() + ";";;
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

			/// <summary>
			/// Decodes at once, so HasLocal_id and HasReplay_id already tell which ids the server
			/// sent.
			/// </summary>
			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private string _local_id;
			public string local_id
			{
				get
				{
					return this._local_id;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._local_id = value;
				}
			}
			public bool HasLocal_id
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private string _replay_id;
			public string replay_id
			{
				get
				{
					return this._replay_id;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._replay_id = value;
				}
			}
			public bool HasReplay_id
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// Tag 1 fills local_id and tag 2 fills replay_id. Other tags are skipped, so a reply
			/// with extra fields still decodes.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.local_id = this.deserialize.read_string();
						break;
					case 2: 
						this.replay_id = this.deserialize.read_string();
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
					serialize.write_string (local_id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (replay_id, 2);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Each id prints under its name only when present, so an empty reply prints {}.
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "local_id:" + this.local_id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "replay_id:" + this.replay_id.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
