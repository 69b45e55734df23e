/*
 * Loads the player's own town after login. The request is an empty object, and the response wraps
 * a single nested town object under tag 1. Encoding writes the town only when it was assigned, and
 * decoding assigns it through the setter, which sets HasTown.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Loads the player's own town after login.
	/// </summary>
	public class LoadTown
	{
		public LoadTown()
		{
		}

		/// <summary>
		/// Carries nothing; the server knows the account by the session.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Zero bits: the request has no fields, so encode only opens and closes an empty
			/// object.
			/// </summary>
			private static int max_field_count  = 0;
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
				// Any tag a sender includes is skipped, since no case matches.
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

		/// <summary>
		/// The whole town: profile, layout of buildings and the rest.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// A single bit, for the town object.
			/// </summary>
			private static int max_field_count  = 1;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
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
					base.has_field.set_field(0, true);
					this._town = value;
				}
			}
			public bool HasTown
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
						// The whole nested town is decoded in one call; afterwards HasTown is
						// true.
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
					// Writes the nested town only if it was assigned; otherwise the response
					// encodes as an empty object.
					serialize.write_obj (town, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "town:" + this.town.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
