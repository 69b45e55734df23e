/*
 * Defines the request and the empty response for switching the formation in use, as Sproto
 * messages. The request's single field, layout_id, is written as tag 1 only once its setter has
 * marked it present. The response has no fields; it only consumes whatever a reply carries.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Makes a saved formation the one in use. Sent under 703.
	/// </summary>
	public class UseLayout
	{
		public UseLayout()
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

			private long _layout_id;
			public long layout_id
			{
				get
				{
					return this._layout_id;
				}
				set
				{
					// Any assigned value, 0 included, marks bit 0 so encode writes it; a request
					// never assigned encodes with no fields.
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

			protected override void decode()
			{
				int tag = -1;
				// Tag 1 is the only known tag; any other tag is skipped.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.layout_id = this.deserialize.read_integer();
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

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "layout_id:" + this.layout_id.ToString() + ";";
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
				// Every tag is skipped, so a reply that does carry fields still decodes to an
				// empty object and prints {}.
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					this.deserialize.read_unknow_data();
				}
			}

			public override int encode(SprotoStream stream)
			{
				// Opens and closes the serializer with no field in between, so the message is
				// always empty.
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
