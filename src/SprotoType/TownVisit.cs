/*
 * Holds the town visit: a request naming the uid and a reply with errcode, uid and town, each
 * turned to and from Sproto bytes. Setters record presence in has_field, and encode writes only
 * present fields. Decode, run by the buffer constructor, applies each read value through the
 * setters. Indices 0 to 2 map to wire tags 1 to 3.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Asks for another player's town to visit; errcode 0 with the town when it is found.
	/// </summary>
	public class TownVisit
	{
		public TownVisit()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// One presence slot, for uid at index 0.
			/// </summary>
			private static int max_field_count  = 1;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _uid;
			public long uid
			{
				get
				{
					return this._uid;
				}
				set
				{
					// Assigning any uid flags it, so a default-built request that skips this
					// setter encodes no uid at all.
					base.has_field.set_field(0, true);
					this._uid = value;
				}
			}
			public bool HasUid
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
						this.uid = this.deserialize.read_integer();
						break;
					default:
						// Other tags are skipped, so the uid still decodes when unknown fields
						// come along.
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (uid, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "uid:" + this.uid.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		public class response : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 3;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				// Decoding runs in the constructor, so the Has properties reflect the buffer as
				// soon as it returns.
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

			private long _uid;
			public long uid
			{
				get
				{
					return this._uid;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._uid = value;
				}
			}
			public bool HasUid
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private global::SprotoType.town.Town _town;
			public global::SprotoType.town.Town town
			{
				get
				{
					return this._town;
				}
				set
				{
					base.has_field.set_field(2, true);
					// Any assignment flags the town, null included; keep it non-null while HasTown
					// holds, since encode and ToString use it.
					this._town = value;
				}
			}
			public bool HasTown
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Loops until read_tag returns -1; a tag sent twice overwrites the earlier value
				// through the setter.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.errcode = this.deserialize.read_integer();
						break;
					case 2: 
						this.uid = this.deserialize.read_integer();
						break;
					case 3: 
						this.town = this.deserialize.read_obj<global::SprotoType.town.Town>();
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

				// A reply with only errcode set encodes as just tag 1.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (errcode, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (uid, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_obj (town, 3);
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
					ss = ss + "uid:" + this.uid.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					// A full reply prints as {errcode:0;uid:N;town:...;}, with the town text
					// coming from Town.ToString.
					ss = ss + "town:" + this.town.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
