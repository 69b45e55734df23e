/*
 * Defines only a reply, holding a list of stat.TxActivityView objects under tag 1. Setting acts
 * flags it present, and encode writes the list with write_obj. The buffer constructor decodes on
 * creation.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Asks for the progress of the running activities.
	/// </summary>
	public class QueryTxActivity
	{
		public QueryTxActivity()
		{
		}

		/// <summary>
		/// Has one field, acts, at index 0 and tag 1.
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

			private List<global::SprotoType.stat.TxActivityView> _acts;
			public List<global::SprotoType.stat.TxActivityView> acts
			{
				get
				{
					return this._acts;
				}
				set
				{
					// Even an empty list marks the field present and is written by encode.
					base.has_field.set_field(0, true);
					this._acts = value;
				}
			}
			public bool HasActs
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
						// Reads the whole list at once; any other tag is skipped.
						this.acts = this.deserialize.read_obj_list<global::SprotoType.stat.TxActivityView>();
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
					serialize.write_obj<global::SprotoType.stat.TxActivityView>(acts, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// Each item prints through its own ToString followed by ";"; an unset list
					// leaves just "{}".
					foreach( var sp in acts )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
