/*
 * Request-only message with four integer fields: uid, battle_type, star and medal. Tags 1 to 4 map
 * to has_field indexes 0 to 3. encode sends only the fields whose presence bit is set. decode sets
 * each field it reads through its property, so a decoded message reports HasX true for exactly the
 * fields the sender wrote.
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// The result of a battle against another player (uid); the server keeps it with the recording
	/// saved last.
	/// </summary>
	public class BattleResult
	{
		public BattleResult()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Number of presence slots in has_field. It must cover the highest index used below,
			/// which is 3.
			/// </summary>
			private static int max_field_count  = 4;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _uid;
			public long uid
			{
				get
				{
					return this._uid;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._uid = value;
				}
			}
			public bool HasUid
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _battle_type;
			public long battle_type
			{
				get
				{
					return this._battle_type;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._battle_type = value;
				}
			}
			public bool HasBattle_type
			{
				get
				{
					return base.has_field.has_field (1);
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
					base.has_field.set_field(2, true);
					this._star = value;
				}
			}
			public bool HasStar
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private long _medal;
			public long medal
			{
				get
				{
					return this._medal;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._medal = value;
				}
			}
			public bool HasMedal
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
					// Tags can arrive in any order, and each case stands alone. A repeated tag
					// overwrites the earlier value through the setter.
					case 1: 
						this.uid = this.deserialize.read_integer();
						break;
					case 2: 
						this.battle_type = this.deserialize.read_integer();
						break;
					case 3: 
						this.star = this.deserialize.read_integer();
						break;
					case 4: 
						this.medal = this.deserialize.read_integer();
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

				// Fields go out in ascending tag order. An unset field is left out of the wire
				// data rather than sent as 0.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (uid, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (battle_type, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (star, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (medal, 4);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				// Example: with uid 5 and star 3 set, the result is {uid:5;star:3;}.
				if (base.has_field.has_field (0)) {
					ss = ss + "uid:" + this.uid.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "battle_type:" + this.battle_type.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "star:" + this.star.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "medal:" + this.medal.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
