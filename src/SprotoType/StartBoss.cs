/*
 * Defines the world boss start exchange as an empty request and a response of up to four optional
 * fields. These are an integer ok, an integer town id, a nested town.Town and a nested
 * fight.BossRule. Both classes follow the same sproto pattern: setters set presence bits, decode
 * reads tags until -1, and encode writes only present fields. A response may therefore carry just
 * ok, or the full town and rule.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Starts a world boss fight. ok 1 means refused; otherwise the boss town and its rule.
	/// </summary>
	public class StartBoss
	{
		public StartBoss()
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
			/// The request has no fields. decode only drains whatever tags arrive, and encode opens
			/// and closes the stream with nothing in between.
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

			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				return this.serialize.close ();
			}

			/// <summary>
			/// Always yields "{}" since there is nothing to print.
			/// </summary>
			public override string ToString()
			{
				string ss = "{";

				ss = ss + "}";

				return ss;
			}
		}

		public class response : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 4;
			public response() : base(max_field_count)
			{

			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			/// <summary>
			/// Read as a plain long. When tag 1 is missing, ok stays 0 and HasOk is false, so HasOk
			/// separates an absent value from a sent 0.
			/// </summary>
			private long _ok;
			public long ok
			{
				get
				{
					return this._ok;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._ok = value;
				}
			}
			public bool HasOk
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _town_id;
			public long town_id
			{
				get
				{
					return this._town_id;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._town_id = value;
				}
			}
			public bool HasTown_id
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// Decoded whole by read_obj as a town.Town on tag 3, and only HasTown shows whether
			/// one arrived.
			/// </summary>
			private global::SprotoType.town.Town _town;
			public global::SprotoType.town.Town town
			{
				get
				{
					return this._town;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._town = value;
				}
			}
			public bool HasTown
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			/// <summary>
			/// Nested fight.BossRule on tag 4, read and written as an object like town.
			/// </summary>
			private global::SprotoType.fight.BossRule _rule;
			public global::SprotoType.fight.BossRule rule
			{
				get
				{
					return this._rule;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._rule = value;
				}
			}
			public bool HasRule
			{
				get
				{
					return base.has_field.has_field (3);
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
						this.ok = this.deserialize.read_integer();
						break;
					case 2: 
						this.town_id = this.deserialize.read_integer();
						break;
					case 3: 
						this.town = this.deserialize.read_obj<global::SprotoType.town.Town>();
						break;
					case 4: 
						this.rule = this.deserialize.read_obj<global::SprotoType.fight.BossRule>();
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
					serialize.write_integer (ok, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (town_id, 2);
				}

				// town and rule are written through write_obj as nested objects, after the two
				// integers, in tag order.
				if (base.has_field.has_field (2)) {
					serialize.write_obj (town, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_obj (rule, 4);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "ok:" + this.ok.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "town_id:" + this.town_id.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					// Nested objects print through their own ToString.
					ss = ss + "town:" + this.town.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "rule:" + this.rule.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
