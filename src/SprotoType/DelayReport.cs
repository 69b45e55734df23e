/*
 * Defines the delay report request, which carries one list of debug.DelayInfo objects under tag 1.
 * The list is read and written as an object list through the base serializer. Presence index 0
 * records whether it was set, so a list that was never set is not encoded.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Client-side delay and reconnect counters (id 1011).
	/// </summary>
	public class DelayReport
	{
		public DelayReport()
		{
		}

		/// <summary>
		/// One entry per counter.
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

			private List<global::SprotoType.debug.DelayInfo> _delays;
			public List<global::SprotoType.debug.DelayInfo> delays
			{
				get
				{
					return this._delays;
				}
				set
				{
					// The list reference is stored as given, so changes made to the list after
					// assignment show up when the request is encoded.
					base.has_field.set_field(0, true);
					this._delays = value;
				}
			}
			public bool HasDelays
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
						// Goes through the setter, so a decoded list is marked present whatever
						// its length.
						this.delays = this.deserialize.read_obj_list<global::SprotoType.debug.DelayInfo>();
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
					serialize.write_obj<global::SprotoType.debug.DelayInfo>(delays, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "delays:" + this.delays.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
