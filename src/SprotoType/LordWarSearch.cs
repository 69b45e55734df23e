/*
 * Defines a request naming a battle and a player by war_id and uid, and a reply with errcode and a
 * town.Town object. Setters flag presence, and encode writes the flagged fields under their index
 * plus one. The buffer constructor decodes immediately. The reply nests a whole object under tag
 * 2, read with read_obj and written with write_obj.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Loads the town of a player on the guild battle map to attack it.
	/// </summary>
	public class LordWarSearch
	{
		public LordWarSearch()
		{
		}

		/// <summary>
		/// Tags are war_id 1 and uid 2.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 2;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _war_id;
			public long war_id
			{
				get
				{
					return this._war_id;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._war_id = value;
				}
			}
			public bool HasWar_id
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
					// Flag 1 marks uid present, so a uid of 0 is still sent once assigned.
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

			/// <summary>
			/// Tags this type does not list are skipped, and a repeated tag keeps the last value.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.war_id = this.deserialize.read_integer();
						break;
					case 2: 
						this.uid = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Example: war_id 4 with uid unset writes tag 1 only, and ToString then gives
			/// "{war_id:4;}".
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (war_id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (uid, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "war_id:" + this.war_id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "uid:" + this.uid.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// Tags are errcode 1 and town 2.
		/// </summary>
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

			private town.Town _town;
			public town.Town town
			{
				get
				{
					return this._town;
				}
				set
				{
					// Assigning marks tag 2 present whatever the value; the object is held by
					// reference until encode reads it.
					base.has_field.set_field(1, true);
					this._town = value;
				}
			}
			public bool HasTown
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
						this.errcode = this.deserialize.read_integer();
						break;
					case 2: 
						// Decodes one town.Town object from tag 2 through read_obj.
						this.town = this.deserialize.read_obj<town.Town>();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Writes errcode before town so the tags stay in ascending order.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (errcode, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_obj (town, 2);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// The town part of the text comes from town.Town's own ToString.
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "errcode:" + this.errcode.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "town:" + this.town.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
