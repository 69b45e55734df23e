/*
 * Wire message whose request body has no fields. encode writes an empty record, and decode reads
 * past every tag it meets, so fields a sender adds are skipped without error.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Notice that the account is frozen.
	/// </summary>
	public class AccountLock
	{
		public AccountLock()
		{
		}

		/// <summary>
		/// Carries nothing.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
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
				// read_tag returns -1 after the last field. Every tag falls to the default branch,
				// where read_unknow_data consumes it.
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
	}
}
