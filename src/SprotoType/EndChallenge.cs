/*
 * Defines the end-challenge request: a star count, a common.Checksum object and an integer op_id,
 * under tags 1 to 3. The checksum is nested and goes through read_obj and write_obj, while the
 * integers use the integer calls. Presence bits 0 to 2 decide what encode writes and what ToString
 * prints.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Reports the stars won on the current castle-intrude level.
	/// </summary>
	public class EndChallenge
	{
		public EndChallenge()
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

			private long _star;
			public long star
			{
				get
				{
					return this._star;
				}
				set
				{
					// Any assignment, 0 included, marks the star count present.
					base.has_field.set_field(0, true);
					this._star = value;
				}
			}
			public bool HasStar
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// Held by reference, so the object is serialized as it stands when encode runs, not as
			/// it was when assigned.
			/// </summary>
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

			private long _op_id;
			public long op_id
			{
				get
				{
					return this._op_id;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._op_id = value;
				}
			}
			public bool HasOp_id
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
						this.star = this.deserialize.read_integer();
						break;
					case 2: 
						// The setter marks index 1 present once the nested object has been read.
						this.checksum = this.deserialize.read_obj<global::SprotoType.common.Checksum>();
						break;
					case 3: 
						this.op_id = this.deserialize.read_integer();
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
					serialize.write_integer (star, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_obj (checksum, 2);
				}

				// op_id is written last, under tag 3; tags stay ascending because the checks run
				// in index order.
				if (base.has_field.has_field (2)) {
					serialize.write_integer (op_id, 3);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "star:" + this.star.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "checksum:" + this.checksum.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					// With star 3, op_id 9 and no checksum, the result is {star:3;op_id:9;}.
					ss = ss + "op_id:" + this.op_id.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
