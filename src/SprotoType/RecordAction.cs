/*
 * Carries one logged action code and an optional list of integer values as a single sproto
 * request. Setting either property marks it present, so encode writes it under tag 1 or 2.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// One action of the player's behaviour log and its values.
	/// </summary>
	public class RecordAction
	{
		public RecordAction()
		{
		}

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

			private long _action;
			public long action
			{
				get
				{
					return this._action;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._action = value;
				}
			}
			public bool HasAction
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// Assigning this list sets bit 1 even when the list is empty or null, so presence does
			/// not depend on the list's contents.
			/// </summary>
			private List<long> _values;
			public List<long> values
			{
				get
				{
					return this._values;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._values = value;
				}
			}
			public bool HasValues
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
						this.action = this.deserialize.read_integer();
						break;
					case 2: 
						// Tag 2 is read as a whole list of integers in one call, matching the list
						// overload of write_integer used by encode.
						this.values = this.deserialize.read_integer_list();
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
					serialize.write_integer (action, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (values, 2);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "action:" + this.action.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					// Values are printed bare, each followed by ';', with no "values:" label,
					// unlike action.
					foreach( var sp in values )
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
