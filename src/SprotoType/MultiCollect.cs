/*
 * Defines the MultiCollect message: a request carrying a list of town.CollectUnit at tag 1 and a
 * common.Checksum at tag 2, each optional. Constructing from bytes runs decode immediately. The
 * property setters record presence bits 0 and 1, and encode uses those bits to decide which tags
 * to emit, in tag order.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	public class MultiCollect
	{
		public MultiCollect()
		{
		}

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

			private List<global::SprotoType.town.CollectUnit> _units;
			public List<global::SprotoType.town.CollectUnit> units
			{
				get
				{
					return this._units;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._units = value;
				}
			}
			public bool HasUnits
			{
				get
				{
					return base.has_field.has_field (0);
				}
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
					base.has_field.set_field(1, true);
					this._checksum = value;
				}
			}
			public bool HasChecksum
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Loops until read_tag returns -1. A tag other than 1 or 2 is skipped with
				// read_unknow_data rather than ending the decode. A repeated tag overwrites the
				// earlier value.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.units = this.deserialize.read_obj_list<global::SprotoType.town.CollectUnit>();
						break;
					case 2: 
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

				if (base.has_field.has_field (0)) {
					serialize.write_obj<global::SprotoType.town.CollectUnit>(units, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_obj (checksum, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// List elements are printed without a field label, each followed by ';'. For
					// example, two units and a checksum give "{u1;u2;checksum:c;}".
					foreach( var sp in units )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "checksum:" + this.checksum.ToString() + ";";;
				}

				ss = ss + "}";
				return ss;
			}
		}
	}
}
