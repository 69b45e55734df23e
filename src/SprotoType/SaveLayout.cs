/*
 * Encodes a formation save as a sproto request holding a layout id and a map of building profiles,
 * with an empty response. Decoding a map needs a way to key each value, which aggGetBid supplies.
 * Encoding writes the id under tag 1 and the dictionary under tag 2, each only if its presence bit
 * is set.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Saves one formation (layout): its id and the place of every building in it. Sent under 701.
	/// </summary>
	public class SaveLayout
	{
		public SaveLayout()
		{
		}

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

			private long _layout_id;
			public long layout_id
			{
				get
				{
					return this._layout_id;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._layout_id = value;
				}
			}
			public bool HasLayout_id
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// Setting this marks bit 1 even for an empty dictionary. Entries are not checked
			/// against their bid here.
			/// </summary>
			private Dictionary<long, town.BuildingProfile> _layout;
			public Dictionary<long, town.BuildingProfile> layout
			{
				get
				{
					return this._layout;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._layout = value;
				}
			}
			public bool HasLayout
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// Key function handed to read_map, so each decoded town.BuildingProfile is stored
			/// under its own bid.
			/// </summary>
			static Sproto.SprotoTypeDeserialize.gen_key_func<long, town.BuildingProfile> aggGetBid = v =>v.bid;

			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.layout_id = this.deserialize.read_integer();
						break;
					case 2: 
						// Map decoding goes through aggGetBid. Changing how profiles are keyed
						// means changing that delegate, not this line.
						this.layout = this.deserialize.read_map<long,town.BuildingProfile>(request.aggGetBid);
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
					serialize.write_integer (layout_id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_obj<long,town.BuildingProfile> (layout, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "layout_id:" + this.layout_id.ToString() + ";";
				}
				if (base.has_field.has_field (1)) {
					// The map prints as key,value pairs between "layout:{" and "};", one pair per
					// entry.
					ss = ss + "layout:{";
					foreach (KeyValuePair<long, town.BuildingProfile> element in this.layout) {
						ss = ss + element.Key.ToString() + "," + element.Value.ToString() + ";";
					}
					ss = ss + "};";
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// Empty reply.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// The reply has no fields. decode only drains any tags, and encode opens and closes an
			/// empty message.
			/// </summary>
			private static int max_field_count  = 0;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					this.deserialize.read_unknow_data();
				}
			}

			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);
				return this.serialize.close ();
			}

			public override string ToString()
			{
				return "{}";
			}
		}
	}
}
