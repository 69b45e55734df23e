/*
 * Defines the welfare-state call: a request with no fields and a response reporting eight welfare
 * values. The response mixes plain strings, integers and string lists, under tags 1 to 8 with
 * presence indices 0 to 7. Decode sends each tag to read_string, read_integer or read_string_list
 * and stores the value through the setters. Encode mirrors this, using write_string for both
 * single strings and string lists and write_integer for integers. It writes only the fields marked
 * present, always in tag order. ToString prints scalars with their names and list items without a
 * name.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Asks for the state of the welfare offers.
	/// </summary>
	public class GetWelfareState
	{
		public GetWelfareState()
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

			/// <summary>
			/// There is no case besides default, so every incoming tag is skipped and the request
			/// stays empty.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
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

			/// <summary>
			/// Writes no fields, so the encoded request is an empty message.
			/// </summary>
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

		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Eight fields, at indices 0 to 7, each one below its wire tag.
			/// </summary>
			private static int max_field_count  = 8;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			/// <summary>
			/// A single string, unlike the list-valued welfare_2_payed and welfare_5_payed.
			/// </summary>
			private string _welfare_1_payed;
			public string welfare_1_payed
			{
				get
				{
					return this._welfare_1_payed;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._welfare_1_payed = value;
				}
			}
			public bool HasWelfare_1_payed
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private List<string> _welfare_2_payed;
			public List<string> welfare_2_payed
			{
				get
				{
					return this._welfare_2_payed;
				}
				set
				{
					base.has_field.set_field(1, true);
					// Stores the list by reference and marks index 1 present, even for an empty
					// list.
					this._welfare_2_payed = value;
				}
			}
			public bool HasWelfare_2_payed
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _welfare_3_exp;
			public long welfare_3_exp
			{
				get
				{
					return this._welfare_3_exp;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._welfare_3_exp = value;
				}
			}
			public bool HasWelfare_3_exp
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private long _welfare_4_exp;
			public long welfare_4_exp
			{
				get
				{
					return this._welfare_4_exp;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._welfare_4_exp = value;
				}
			}
			public bool HasWelfare_4_exp
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private List<string> _welfare_5_ids;
			public List<string> welfare_5_ids
			{
				get
				{
					return this._welfare_5_ids;
				}
				set
				{
					// Marks index 4 present; decode sets this from tag 5.
					base.has_field.set_field(4, true);
					this._welfare_5_ids = value;
				}
			}
			public bool HasWelfare_5_ids
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			private List<string> _welfare_5_payed;
			public List<string> welfare_5_payed
			{
				get
				{
					return this._welfare_5_payed;
				}
				set
				{
					base.has_field.set_field(5, true);
					this._welfare_5_payed = value;
				}
			}
			public bool HasWelfare_5_payed
			{
				get
				{
					return base.has_field.has_field (5);
				}
			}

			private long _welfare_5_refresh_time;
			public long welfare_5_refresh_time
			{
				get
				{
					return this._welfare_5_refresh_time;
				}
				set
				{
					// Marks the refresh time present even when it is 0.
					base.has_field.set_field(6, true);
					this._welfare_5_refresh_time = value;
				}
			}
			public bool HasWelfare_5_refresh_time
			{
				get
				{
					return base.has_field.has_field (6);
				}
			}

			private List<string> _welfare_5_next_ids;
			public List<string> welfare_5_next_ids
			{
				get
				{
					return this._welfare_5_next_ids;
				}
				set
				{
					// The last index, 7, matches tag 8.
					base.has_field.set_field(7, true);
					this._welfare_5_next_ids = value;
				}
			}
			public bool HasWelfare_5_next_ids
			{
				get
				{
					return base.has_field.has_field (7);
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
						this.welfare_1_payed = this.deserialize.read_string();
						break;
					case 2: 
						// Tag 2 is always read as a string list; the reader is chosen by tag
						// alone.
						this.welfare_2_payed = this.deserialize.read_string_list();
						break;
					case 3: 
						this.welfare_3_exp = this.deserialize.read_integer();
						break;
					case 4: 
						this.welfare_4_exp = this.deserialize.read_integer();
						break;
					case 5: 
						this.welfare_5_ids = this.deserialize.read_string_list();
						break;
					case 6: 
						this.welfare_5_payed = this.deserialize.read_string_list();
						break;
					case 7: 
						// This is the only integer among tags 5 to 8; the others are string lists.
						this.welfare_5_refresh_time = this.deserialize.read_integer();
						break;
					case 8: 
						this.welfare_5_next_ids = this.deserialize.read_string_list();
						break;
					default:
						this.deserialize.read_unknow_data();
						// Tags not handled here, such as any above 8, are skipped so the loop
						// keeps going.
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_string (welfare_1_payed, 1);
				}

				if (base.has_field.has_field (1)) {
					// write_string is also used for lists; given a List<string>, it writes the
					// whole array under tag 2.
					serialize.write_string (welfare_2_payed, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (welfare_3_exp, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (welfare_4_exp, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_string (welfare_5_ids, 5);
				}

				if (base.has_field.has_field (5)) {
					serialize.write_string (welfare_5_payed, 6);
				}

				if (base.has_field.has_field (6)) {
					// Written with write_integer, unlike the string fields around it.
					serialize.write_integer (welfare_5_refresh_time, 7);
				}

				if (base.has_field.has_field (7)) {
					// Tag 8 is the last write before close, so the fields go out in ascending tag
					// order.
					serialize.write_string (welfare_5_next_ids, 8);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "welfare_1_payed:" + this.welfare_1_payed.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					// List items print without the field name, each followed by a semicolon.
					foreach( var sp in welfare_2_payed )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "welfare_3_exp:" + this.welfare_3_exp.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "welfare_4_exp:" + this.welfare_4_exp.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					// With welfare_3_exp 10 and welfare_5_ids x and y set, the result is
					// {welfare_3_exp:10;x;y;}.
					foreach( var sp in welfare_5_ids )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}
				if (base.has_field.has_field (5)) {
					foreach( var sp in welfare_5_payed )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}
				if (base.has_field.has_field (6)) {
					// Printed with its name, like the other integers.
					ss = ss + "welfare_5_refresh_time:" + this.welfare_5_refresh_time.ToString() + ";";;
				}
				if (base.has_field.has_field (7)) {
					foreach( var sp in welfare_5_next_ids )
					{
						// This is the last list printed; if no field was set, the result is just
						// {}.
						ss = ss + (sp.ToString() + ";");
					}
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
