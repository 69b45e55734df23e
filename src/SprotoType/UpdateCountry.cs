/*
 * Holds the request that sets the shown flag, with country and update_type, turned to and from
 * Sproto bytes; there is no reply class. Setters flag has_field indices 0 and 1, and encode writes
 * those fields as tags 1 and 2.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Sets the country flag the player shows.
	/// </summary>
	public class UpdateCountry
	{
		public UpdateCountry()
		{
		}

		/// <summary>
		/// The flag to show.
		/// </summary>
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
			/// The ECountryCode value.
			/// </summary>
			private long _country;
			public long country
			{
				get
				{
					return this._country;
				}
				set
				{
					// Marks country present, so country 0 is still sent as tag 1.
					base.has_field.set_field(0, true);
					this._country = value;
				}
			}
			public bool HasCountry
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// How the flag was chosen; 2 is the player's own pick in the settings.
			/// </summary>
			private long _update_type;
			public long update_type
			{
				get
				{
					return this._update_type;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._update_type = value;
				}
			}
			public bool HasUpdate_type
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
						// Tags 1 and 2 fill country and update_type through their setters; other
						// tags are skipped.
						this.country = this.deserialize.read_integer();
						break;
					case 2: 
						this.update_type = this.deserialize.read_integer();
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
					serialize.write_integer (country, 1);
				}

				// update_type is sent only once set, so leaving it unset omits tag 2 altogether.
				if (base.has_field.has_field (1)) {
					serialize.write_integer (update_type, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// Country 7 with update_type 2 prints as {country:7;update_type:2;}.
					ss = ss + "country:" + this.country.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "update_type:" + this.update_type.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
