/*
 * Defines one request with two text fields, device_addr under tag 1 and platform under tag 2.
 * Setters flag presence, and encode writes the flagged strings with write_string. The buffer
 * constructor decodes straight away.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Registers the device for push notices (id 10).
	/// </summary>
	public class PushBind
	{
		public PushBind()
		{
		}

		/// <summary>
		/// The device token (empty to stop pushes) and the platform number as text.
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

			private string _device_addr;
			public string device_addr
			{
				get
				{
					return this._device_addr;
				}
				set
				{
					// The flag is set for any assigned string, so an empty string is still written
					// under tag 1.
					base.has_field.set_field(0, true);
					this._device_addr = value;
				}
			}
			public bool HasDevice_addr
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private string _platform;
			public string platform
			{
				get
				{
					return this._platform;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._platform = value;
				}
			}
			public bool HasPlatform
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// Both listed tags decode as strings; any other tag is skipped.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.device_addr = this.deserialize.read_string();
						break;
					case 2: 
						this.platform = this.deserialize.read_string();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Example: with device_addr "a" and platform "2" both set, tags 1 and 2 are written;
			/// with neither set, no fields are written.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_string (device_addr, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (platform, 2);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Prints only assigned strings; for the example above it gives
			/// "{device_addr:a;platform:2;}".
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "device_addr:" + this.device_addr.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "platform:" + this.platform.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
