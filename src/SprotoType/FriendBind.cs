/*
 * Defines the friend-bind request: a string id under tag 1 and an integer frd_type under tag 2.
 * The setters mark presence indices 0 and 1. Encode writes the present fields with write_string
 * and write_integer, and decode reads them back, skipping tags it does not handle.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Binds a friend-platform id to the account (id 11).
	/// </summary>
	public class FriendBind
	{
		public FriendBind()
		{
		}

		/// <summary>
		/// The platform id and its kind.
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

			private string _id;
			public string id
			{
				get
				{
					return this._id;
				}
				set
				{
					base.has_field.set_field(0, true);
					// Marks id present on any assignment, so HasId can be true while id is null.
					this._id = value;
				}
			}
			public bool HasId
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _frd_type;
			public long frd_type
			{
				get
				{
					return this._frd_type;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._frd_type = value;
				}
			}
			public bool HasFrd_type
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
						// The string is kept as read; a later tag 1 replaces it.
						this.id = this.deserialize.read_string();
						break;
					case 2: 
						this.frd_type = this.deserialize.read_integer();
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
					serialize.write_string (id, 1);
				}

				// frd_type goes out only when set, so an unset kind is absent from the message
				// rather than sent as 0.
				if (base.has_field.has_field (1)) {
					serialize.write_integer (frd_type, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "id:" + this.id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					// For id a1 and frd_type 2, the output is {id:a1;frd_type:2;}.
					ss = ss + "frd_type:" + this.frd_type.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
