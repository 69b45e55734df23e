/*
 * Server push for a Jim challenge event with the same four optional integers as the hero treasure
 * push: end time, star, level and max level, as tags 1 to 4. Presence bits record which fields
 * were assigned or decoded, and encode writes only those. decode loops over tags until read_tag
 * returns -1 and ignores tags it does not know.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Jim challenge event push: when it ends and the level and stars reached.
	/// </summary>
	public class JimNotify
	{
		public JimNotify()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// One bit per field: end_time 0, star 1, level 2, max_level 3.
			/// </summary>
			private static int max_field_count  = 4;
			public request() : base(max_field_count)
			{

			}

			/// <summary>
			/// Builds and decodes in one step; an empty buffer yields an object with every Has flag
			/// false.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _end_time;
			public long end_time
			{
				get
				{
					return this._end_time;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._end_time = value;
				}
			}
			public bool HasEnd_time
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _star;
			public long star
			{
				get
				{
					return this._star;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._star = value;
				}
			}
			public bool HasStar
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
					// Assignment marks level present even when it equals its default of 0.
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

			private long _max_level;
			public long max_level
			{
				get
				{
					return this._max_level;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._max_level = value;
				}
			}
			public bool HasMax_level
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
						// Tags are independent of arrival order; each case simply assigns through
						// the setter and sets its bit.
						this.end_time = this.deserialize.read_integer();
						break;
					case 2: 
						this.star = this.deserialize.read_integer();
						break;
					case 3: 
						this.level = this.deserialize.read_integer();
						break;
					case 4: 
						this.max_level = this.deserialize.read_integer();
						break;
					default:
						// Unrecognized tags are consumed and dropped, so decoding continues past
						// them.
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (end_time, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (star, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (level, 3);
				}

				// Fields are written in ascending tag order, the same numbering decode switches
				// on; if only max_level is set, only tag 4 is written.
				if (base.has_field.has_field (3)) {
					serialize.write_integer (max_level, 4);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "end_time:" + this.end_time.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "star:" + this.star.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "level:" + this.level.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					// With end_time 100 and star 2 set, the output is {end_time:100;star:2;}.
					ss = ss + "max_level:" + this.max_level.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
