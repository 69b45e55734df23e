/*
 * Carries a hero summon, with key_type in the request and errcode, hero_type and keys in the
 * reply, each turned to and from Sproto bytes. Setters flag fields in has_field, and encode writes
 * flagged fields only. Decode, called from the buffer constructor, reads tags until read_tag
 * returns -1 and skips unknown ones. Field indices start at 0 and wire tags at 1.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Summons a hero with one key of a kind (key_type 1 to 3; 0 summons nothing and only asks for
	/// the keys); the reply carries the hero summoned (0 for none) and the keys left of each kind.
	/// </summary>
	public class SummonHero
	{
		public SummonHero()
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

			private long _key_type;
			public long key_type
			{
				get
				{
					return this._key_type;
				}
				set
				{
					// Marks key_type present even for 0, so a key query sends tag 1 with value 0
					// rather than nothing.
					base.has_field.set_field(0, true);
					this._key_type = value;
				}
			}
			public bool HasKey_type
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
						this.key_type = this.deserialize.read_integer();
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
					serialize.write_integer (key_type, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "key_type:" + this.key_type.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Sizes has_field for the three reply fields: errcode at 0, hero_type at 1 and keys at
			/// 2.
			/// </summary>
			private static int max_field_count  = 3;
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

			private long _hero_type;
			public long hero_type
			{
				get
				{
					return this._hero_type;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._hero_type = value;
				}
			}
			public bool HasHero_type
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private List<long> _keys;
			public List<long> keys
			{
				get
				{
					return this._keys;
				}
				set
				{
					// Assigning keys stores the list reference, so later changes to that same list
					// show up in encode and ToString.
					base.has_field.set_field(2, true);
					this._keys = value;
				}
			}
			public bool HasKeys
			{
				get
				{
					return base.has_field.has_field (2);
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
					case 2: 
						// hero_type comes as tag 2 and is stored at has_field index 1.
						this.hero_type = this.deserialize.read_integer();
						break;
					case 3: 
						// Keys arrive as a list of integers, decoded as List<long>.
						this.keys = this.deserialize.read_integer_list();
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
					serialize.write_integer (errcode, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (hero_type, 2);
				}

				if (base.has_field.has_field (2)) {
					// This write_integer call takes the whole keys list, the counterpart of
					// read_integer_list in decode.
					serialize.write_integer (keys, 3);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "errcode:" + this.errcode.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "hero_type:" + this.hero_type.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					// Keys print as bare numbers, so keys 2, 0 and 1 give '2;0;1;' after the other
					// fields; keys must be non-null whenever HasKeys is true.
					foreach( var sp in keys )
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
