/*
 * Defines a request with one integer, lang, under tag 1, and a reply holding a list of
 * stat.Bulletin objects under tag 1. Setters flag presence, and encode writes only the flagged
 * fields. The buffer constructor decodes at once.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Asks for the bulletins in a language.
	/// </summary>
	public class QueryBulletin
	{
		public QueryBulletin()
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

			private long _lang;
			public long lang
			{
				get
				{
					return this._lang;
				}
				set
				{
					// A lang of 0 is still sent once assigned, since the flag is set whatever the
					// value.
					base.has_field.set_field(0, true);
					this._lang = value;
				}
			}
			public bool HasLang
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// Only tag 1 is read; any other tag is skipped.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.lang = this.deserialize.read_integer();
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
					serialize.write_integer (lang, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "lang:" + this.lang.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// Has one field, the bulletin list, at index 0 and tag 1.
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

			private List<global::SprotoType.stat.Bulletin> _bulletins;
			public List<global::SprotoType.stat.Bulletin> bulletins
			{
				get
				{
					return this._bulletins;
				}
				set
				{
					// Holds the list by reference, and an empty list still counts as present.
					base.has_field.set_field(0, true);
					this._bulletins = value;
				}
			}
			public bool HasBulletins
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
						// The global:: prefix resolves SprotoType.stat.Bulletin from the root
						// namespace.
						this.bulletins = this.deserialize.read_obj_list<global::SprotoType.stat.Bulletin>();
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
					// Example: a reply with two bulletins writes tag 1 once, holding both.
					serialize.write_obj<global::SprotoType.stat.Bulletin>(bulletins, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// Each bulletin prints through its own ToString followed by ";"; an unset list
					// prints "{}".
					foreach( var sp in bulletins )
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
