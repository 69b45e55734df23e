/*
 * Carries the empty request that starts the level and the reply with gifts and town, each class
 * turning its fields to and from Sproto bytes. A setter marks its field present in has_field,
 * encode writes only present fields, and decode, run by the buffer constructor, reads tags until
 * read_tag returns -1. Wire tags are has_field indices plus one: gifts is index 0 and tag 1, town
 * is index 1 and tag 2.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Starts a castle-intrude level. The reply carries the enemy town and the third-star gifts.
	/// </summary>
	public class StartChallenge
	{
		public StartChallenge()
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

			protected override void decode()
			{
				int tag = -1;
				// The request has no fields, so read_unknow_data skips every tag read until
				// read_tag returns -1 at the end of the data.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				// Opens and closes the serializer with nothing between, so the encoded request
				// carries no fields.
				this.serialize.open (stream);

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";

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

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private List<global::SprotoType.common.GiftReward> _gifts;
			public List<global::SprotoType.common.GiftReward> gifts
			{
				get
				{
					return this._gifts;
				}
				set
				{
					// Any assignment, null included, marks the field present; set gifts only to a
					// non-null list, since encode and ToString use it whenever this bit is set.
					base.has_field.set_field(0, true);
					this._gifts = value;
				}
			}
			public bool HasGifts
			{
				get
				{
					return base.has_field.has_field (0);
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
						this.gifts = this.deserialize.read_obj_list<global::SprotoType.common.GiftReward>();
						break;
					case 2: 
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

				if (base.has_field.has_field (0)) {
					serialize.write_obj<global::SprotoType.common.GiftReward>(gifts, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_obj (town, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// Gifts print without a label, each followed by ';'.
					foreach( var sp in gifts )
					{
						ss = ss + (sp.ToString() + ";");
					}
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
