/*
 * Defines a request that reports an attack's outcome by row, col, result and battle_id, and a
 * reply that returns only errcode. Each setter raises a presence flag, and encode writes the
 * flagged fields under their index plus one. The buffer constructor decodes on creation. All four
 * request fields are plain integers, read with read_integer and written with write_integer.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Reports the result of an attack on a guild battle town (row and column of its process id).
	/// </summary>
	public class LordWarResult
	{
		public LordWarResult()
		{
		}

		/// <summary>
		/// Tags are row 1, col 2, result 3 and battle_id 4; presence indexes run one lower.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			private static int max_field_count  = 4;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _row;
			public long row
			{
				get
				{
					return this._row;
				}
				set
				{
					// Flag 0 is set even for row 0, so a zero coordinate is sent rather than
					// dropped.
					base.has_field.set_field(0, true);
					this._row = value;
				}
			}
			public bool HasRow
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _col;
			public long col
			{
				get
				{
					return this._col;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._col = value;
				}
			}
			public bool HasCol
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _result;
			public long result
			{
				get
				{
					return this._result;
				}
				set
				{
					// A result of 0 assigned here is still written, unlike a result never
					// assigned.
					base.has_field.set_field(2, true);
					this._result = value;
				}
			}
			public bool HasResult
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private long _battle_id;
			public long battle_id
			{
				get
				{
					return this._battle_id;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._battle_id = value;
				}
			}
			public bool HasBattle_id
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			/// <summary>
			/// Each case goes through the setter, so a decoded message re-encodes with the same
			/// fields present.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.row = this.deserialize.read_integer();
						break;
					case 2: 
						this.col = this.deserialize.read_integer();
						break;
					case 3: 
						this.result = this.deserialize.read_integer();
						break;
					case 4: 
						this.battle_id = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Example: row 3, col 4, result 1 and battle_id 9 all set produce tags 1 to 4 in that
			/// order; leaving col unset drops only tag 2.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (row, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (col, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (result, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (battle_id, 4);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Example: the full message above prints "{row:3;col:4;result:1;battle_id:9;}".
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "row:" + this.row.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "col:" + this.col.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "result:" + this.result.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "battle_id:" + this.battle_id.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// Has a single field, errcode under tag 1; when it is unset, encode writes no fields.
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

			/// <summary>
			/// Any tag other than 1 is skipped, so extra reply fields from a peer are passed over.
			/// </summary>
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
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Returns whatever serialize.close returns, after the one optional field is written.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (errcode, 1);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "errcode:" + this.errcode.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
