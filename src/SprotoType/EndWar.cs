/*
 * Defines the end-war request, whose only field is a common.Checksum object under tag 1 at
 * presence index 0. Encode writes that object only when it was set. Decode reads it as a nested
 * object and skips any other tag.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Ends the war on the player's side, with the currencies the battle left.
	/// </summary>
	public class EndWar
	{
		public EndWar()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// One field, so the presence set holds a single index.
			/// </summary>
			private static int max_field_count  = 1;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private global::SprotoType.common.Checksum _checksum;
			public global::SprotoType.common.Checksum checksum
			{
				get
				{
					return this._checksum;
				}
				set
				{
					// Any assignment, null included, marks the checksum present.
					base.has_field.set_field(0, true);
					this._checksum = value;
				}
			}
			public bool HasChecksum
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
						this.checksum = this.deserialize.read_obj<global::SprotoType.common.Checksum>();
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

				// Without a checksum, the request is sent with no fields at all.
				if (base.has_field.has_field (0)) {
					serialize.write_obj (checksum, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "checksum:" + this.checksum.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
