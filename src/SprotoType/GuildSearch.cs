/*
 * Searches guilds by name. The request holds an optional name string under tag 1, and the response
 * holds a list of guild info, also under tag 1. Presence bits decide what encode writes, and
 * decode restores those bits by assigning through the setters, so an encode and decode round trip
 * keeps the Has flags unchanged.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Searches guilds by name; an empty name asks for the recommended guilds.
	/// </summary>
	public class GuildSearch
	{
		public GuildSearch()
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

			private string _name;
			public string name
			{
				get
				{
					return this._name;
				}
				set
				{
					// Assigning an empty string still sets the bit, so the empty name that asks
					// for recommendations is sent; leaving name unassigned sends no field at all.
					base.has_field.set_field(0, true);
					this._name = value;
				}
			}
			public bool HasName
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
						// A buffer without tag 1 leaves name null and HasName false.
						this.name = this.deserialize.read_string();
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
					serialize.write_string (name, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "name:" + this.name.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		public class response : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 1;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private List<union.GuildInfo> _guilds;
			public List<union.GuildInfo> guilds
			{
				get
				{
					return this._guilds;
				}
				set
				{
					// Bit 0 is the only presence bit in the response, so HasGuilds alone decides
					// whether tag 1 is written.
					base.has_field.set_field(0, true);
					this._guilds = value;
				}
			}
			public bool HasGuilds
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
						// Reads the entire guild list in one call; when tag 1 is absent, guilds
						// stays null and HasGuilds stays false.
						this.guilds = this.deserialize.read_obj_list<union.GuildInfo>();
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
					// Writes the list under tag 1 only once guilds has been assigned, even if the
					// list is empty.
					serialize.write_obj<union.GuildInfo> (guilds, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "guilds:" + this.guilds.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
