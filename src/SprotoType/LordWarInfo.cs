/*
 * Defines the request and reply messages for fetching one battle by battle_id, both built on
 * SprotoTypeBase. A sender sets properties, and each setter marks a presence flag. The sender then
 * calls encode, which writes only the flagged fields. A receiver passes the bytes to the buffer
 * constructor, which decodes them at once. A field's wire tag is always its presence index plus
 * one, so decode, encode and ToString must all keep the same index and tag pairs.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// The state of a guild battle: its guilds, their scores and the towns on its map.
	/// </summary>
	public class LordWarInfo
	{
		public LordWarInfo()
		{
		}

		/// <summary>
		/// Carries only the battle id; an instance with nothing set encodes as an empty field list.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Sizes the presence flags in the base class; it must equal the number of fields
			/// declared below, here one.
			/// </summary>
			private static int max_field_count  = 1;
			public request() : base(max_field_count)
			{

			}

			/// <summary>
			/// Decodes inside the constructor, so the instance is filled as soon as it exists and
			/// no separate call is needed.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _battle_id;
			public long battle_id
			{
				get
				{
					return this._battle_id;
				}
				set
				{
					// Marks the field present even when the value is 0, so assigning 0 still sends
					// tag 1 while never assigning sends nothing.
					base.has_field.set_field(0, true);
					this._battle_id = value;
				}
			}
			public bool HasBattle_id
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// Reads tags until read_tag returns -1; a tag seen twice goes through the setter
			/// again, so the last value wins.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.battle_id = this.deserialize.read_integer();
						break;
					// Skips tags this type does not list, so a peer that sends more fields still
					// decodes.
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				// Example: after battle_id = 7, flag 0 is set and tag 1 is written with 7; with no
				// assignment the message has no fields.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (battle_id, 1);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Lists only present fields, so a request with battle_id 7 prints "{battle_id:7;}" and
			/// an unset one prints "{}".
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "battle_id:" + this.battle_id.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// Holds the error code, the state and the lists of guilds and towns under tags 1 to 4.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Four presence flags, indexes 0 to 3, one per field below.
			/// </summary>
			private static int max_field_count  = 4;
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

			private long _state;
			public long state
			{
				get
				{
					return this._state;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._state = value;
				}
			}
			public bool HasState
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private List<union.WarGuild> _guilds;
			public List<union.WarGuild> guilds
			{
				get
				{
					return this._guilds;
				}
				set
				{
					// Assigning a list, even an empty one, marks tag 3 present; the list is held
					// by reference, so items added later are still written when encode runs.
					base.has_field.set_field(2, true);
					this._guilds = value;
				}
			}
			public bool HasGuilds
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private List<union.WarTown> _towns;
			public List<union.WarTown> towns
			{
				get
				{
					return this._towns;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._towns = value;
				}
			}
			public bool HasTowns
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			/// <summary>
			/// Feeds tags 1 to 4 through the setters, so every decoded field also gets its presence
			/// flag and would be written again by encode.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.errcode = this.deserialize.read_integer();
						break;
					case 2: 
						this.state = this.deserialize.read_integer();
						break;
					case 3: 
						// read_obj_list builds the whole union.WarGuild list carried under tag 3.
						this.guilds = this.deserialize.read_obj_list<union.WarGuild>();
						break;
					case 4: 
						this.towns = this.deserialize.read_obj_list<union.WarTown>();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Writes fields in ascending tag order, 1 through 4, the same tags decode maps back.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (errcode, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (state, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_obj<union.WarGuild> (guilds, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_obj<union.WarTown> (towns, 4);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Example: with errcode 0 and state 2 set and no lists, the result is
			/// "{errcode:0;state:2;}".
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "errcode:" + this.errcode.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "state:" + this.state.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "guilds:" + this.guilds.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "towns:" + this.towns.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
