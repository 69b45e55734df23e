/*
 * Holds two Sproto combat structures under a plain outer class: BossRule, which declares no
 * fields, and CombatUnit, which carries seven long counters. In CombatUnit, each setter marks a
 * presence bit, from 0 for combat_type up to 6 for shadow_dead_count. Encode writes the present
 * fields with a tag one above the bit, and decode maps tags 1 to 7 back through the setters, so
 * the Has properties reflect exactly what arrived. Both types skip unknown tags.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Combat structures: the boss rule of a world boss fight and one unit line of a battle report.
	/// </summary>
	public class fight
	{
		public fight()
		{
		}

		/// <summary>
		/// The rule of a world boss fight, carried as it arrives.
		/// </summary>
		public class BossRule : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 1;
			public BossRule() : base(max_field_count)
			{

			}

			/// <summary>
			/// Any buffer passed in is read to its end, but no field of it is kept.
			/// </summary>
			public BossRule(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			protected override void decode()
			{
				int tag = -1;
				// Every tag falls to the default branch and is discarded, so a decoded BossRule
				// re-encodes as empty and prints {}.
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

		/// <summary>
		/// One unit line of a battle: its ECombatUnitType, type and level, how many fought and died, shadow copies counted apart.
		/// </summary>
		public class CombatUnit : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 7;
			public CombatUnit() : base(max_field_count)
			{

			}

			/// <summary>
			/// Decodes at once from the buffer that the base constructor has already taken.
			/// </summary>
			public CombatUnit(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _combat_type;
			public long combat_type
			{
				get
				{
					return this._combat_type;
				}
				set
				{
					// combat_type is bit 0 and tag 1; a zero value still counts as present.
					base.has_field.set_field(0, true);
					this._combat_type = value;
				}
			}
			public bool HasCombat_type
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _unit_type;
			public long unit_type
			{
				get
				{
					return this._unit_type;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._unit_type = value;
				}
			}
			public bool HasUnit_type
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _level;
			public long level
			{
				get
				{
					return this._level;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._level = value;
				}
			}
			public bool HasLevel
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			/// <summary>
			/// count and dead_count are stored independently. Nothing here checks that dead_count
			/// stays at or below count, and the shadow pair at bits 5 and 6 is kept apart from
			/// both.
			/// </summary>
			private long _count;
			public long count
			{
				get
				{
					return this._count;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._count = value;
				}
			}
			public bool HasCount
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private long _dead_count;
			public long dead_count
			{
				get
				{
					return this._dead_count;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._dead_count = value;
				}
			}
			public bool HasDead_count
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			private long _shadow_count;
			public long shadow_count
			{
				get
				{
					return this._shadow_count;
				}
				set
				{
					base.has_field.set_field(5, true);
					this._shadow_count = value;
				}
			}
			public bool HasShadow_count
			{
				get
				{
					return base.has_field.has_field (5);
				}
			}

			private long _shadow_dead_count;
			public long shadow_dead_count
			{
				get
				{
					return this._shadow_dead_count;
				}
				set
				{
					base.has_field.set_field(6, true);
					this._shadow_dead_count = value;
				}
			}
			public bool HasShadow_dead_count
			{
				get
				{
					return base.has_field.has_field (6);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Reads until read_tag returns -1. Tag n goes to bit n-1 through its setter, a
				// repeated tag keeps its last value, and tags past 7 are skipped.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.combat_type = this.deserialize.read_integer();
						break;
					case 2: 
						this.unit_type = this.deserialize.read_integer();
						break;
					case 3: 
						this.level = this.deserialize.read_integer();
						break;
					case 4: 
						this.count = this.deserialize.read_integer();
						break;
					case 5: 
						this.dead_count = this.deserialize.read_integer();
						break;
					case 6: 
						this.shadow_count = this.deserialize.read_integer();
						break;
					case 7: 
						this.shadow_dead_count = this.deserialize.read_integer();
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

				// Example: combat_type 1, unit_type 3, count 10 and dead_count 4 write tags 1, 2,
				// 4 and 5. level and the shadow counters stay absent and decode as 0 with Has
				// false.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (combat_type, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (unit_type, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (level, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (count, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_integer (dead_count, 5);
				}

				if (base.has_field.has_field (5)) {
					serialize.write_integer (shadow_count, 6);
				}

				if (base.has_field.has_field (6)) {
					serialize.write_integer (shadow_dead_count, 7);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				// Prints present fields in bit order, so the example above gives
				// {combat_type:1;unit_type:3;count:10;dead_count:4;}.
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "combat_type:" + this.combat_type.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "unit_type:" + this.unit_type.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "level:" + this.level.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "count:" + this.count.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "dead_count:" + this.dead_count.ToString() + ";";;
				}
				if (base.has_field.has_field (5)) {
					ss = ss + "shadow_count:" + this.shadow_count.ToString() + ";";;
				}
				if (base.has_field.has_field (6)) {
					ss = ss + "shadow_dead_count:" + this.shadow_dead_count.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
