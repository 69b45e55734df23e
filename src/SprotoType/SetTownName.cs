/*
 * Holds the rename exchange as two sproto messages, each with a single optional field at tag 1.
 * The request carries the new name and the response carries one integer code. Construction from
 * bytes decodes right away. encode writes the field only once its setter has run, so an untouched
 * message encodes empty.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Renames the player's town (id 102).
	/// </summary>
	public class SetTownName
	{
		public SetTownName()
		{
		}

		/// <summary>
		/// The new name.
		/// </summary>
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

			/// <summary>
			/// No length or content check is made here, and any string, empty included, is sent as
			/// given.
			/// </summary>
			private string _name;
			public string name
			{
				get
				{
					return this._name;
				}
				set
				{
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

				// Skipped when name was never set, so the server then receives an empty request.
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

		/// <summary>
		/// code is EStatusCode.OK when the name was taken.
		/// </summary>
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

			private long _code;
			/// <summary>
			/// Read as a plain long. A reply without tag 1 leaves code at 0 and HasCode false, so
			/// check HasCode before trusting a 0.
			/// </summary>
			public long code
			{
				get
				{
					return this._code;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._code = value;
				}
			}
			public bool HasCode
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Reads until read_tag returns -1, and tags other than 1 are skipped through
				// read_unknow_data.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.code = this.deserialize.read_integer();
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
					serialize.write_integer (code, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// Prints the raw number, not a status name.
					ss = ss + "code:" + this.code.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
