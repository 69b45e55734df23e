/*
 * Defines the dismiss message pair: the request carries the target member's uid and the response
 * carries an errcode. Each is a single optional long in slot 0 under wire tag 1. Constructing
 * either class from a byte buffer decodes it at once. Constructing it empty and assigning the
 * property prepares it for encode, which writes the field only if it was assigned.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Dismisses a member from a position back to commoner.
	/// </summary>
	public class GuildFire
	{
		public GuildFire()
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

			private long _uid;
			public long uid
			{
				get
				{
					return this._uid;
				}
				set
				{
					// Assigning uid is what makes encode include it, so a request built without it
					// encodes no fields.
					base.has_field.set_field(0, true);
					this._uid = value;
				}
			}
			public bool HasUid
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Each pass reads one tag until read_tag returns -1; tag 1 fills uid through the
				// setter and any other tag goes to read_unknow_data.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.uid = this.deserialize.read_integer();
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
					serialize.write_integer (uid, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				// Produces {uid:N;}, or {} when uid was never set.
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "uid:" + this.uid.ToString() + ";";;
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
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				// Example: errcode set to 0 writes tag 1 with value 0, while an errcode never set
				// writes nothing and the reader sees HasErrcode false.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (errcode, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "errcode:" + this.errcode.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
