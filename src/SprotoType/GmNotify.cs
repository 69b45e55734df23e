/*
 * Carries six integer switches pushed to the client, each an optional field the receiver can test
 * with its Has property. Setting a property flags its has_field slot, and encode then walks slots
 * 0 to 5 and writes only the flagged ones under wire tags 1 to 6. Decode does the reverse,
 * assigning through the setters so that every tag it reads also sets its flag. A switch the sender
 * never set stays unflagged and reads back as 0, so only the Has properties tell "not sent" apart
 * from an explicit 0.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// GM switches push: whether the GM panel shows and which challenge entries it turns on (1 = on).
	/// </summary>
	public class GmNotify
	{
		public GmNotify()
		{
		}

		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Six slots, indices 0 to 5, one per switch; a new switch needs a larger count and a
			/// fresh index and tag.
			/// </summary>
			private static int max_field_count  = 6;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _gm_panel;
			public long gm_panel
			{
				get
				{
					return this._gm_panel;
				}
				set
				{
					// Each setter flags its own slot, so even assigning 0 counts as sent and will
					// be encoded.
					base.has_field.set_field(0, true);
					this._gm_panel = value;
				}
			}
			public bool HasGm_panel
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _sam;
			public long sam
			{
				get
				{
					return this._sam;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._sam = value;
				}
			}
			public bool HasSam
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _jim;
			public long jim
			{
				get
				{
					return this._jim;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._jim = value;
				}
			}
			public bool HasJim
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private long _herosam;
			public long herosam
			{
				get
				{
					return this._herosam;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._herosam = value;
				}
			}
			public bool HasHerosam
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private long _challenge_boss;
			public long challenge_boss
			{
				get
				{
					return this._challenge_boss;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._challenge_boss = value;
				}
			}
			public bool HasChallenge_boss
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			private long _guild_league;
			public long guild_league
			{
				get
				{
					return this._guild_league;
				}
				set
				{
					base.has_field.set_field(5, true);
					this._guild_league = value;
				}
			}
			public bool HasGuild_league
			{
				get
				{
					return base.has_field.has_field (5);
				}
			}

			protected override void decode()
			{
				int tag = -1;
				// Tags may arrive in any order. Each case routes its integer through the matching
				// setter, and an unlisted tag goes to read_unknow_data before the loop reads the
				// next tag.
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.gm_panel = this.deserialize.read_integer();
						break;
					case 2: 
						this.sam = this.deserialize.read_integer();
						break;
					case 3: 
						this.jim = this.deserialize.read_integer();
						break;
					case 4: 
						this.herosam = this.deserialize.read_integer();
						break;
					case 5: 
						this.challenge_boss = this.deserialize.read_integer();
						break;
					case 6: 
						this.guild_league = this.deserialize.read_integer();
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

				// Slot index and wire tag differ by one: slot 0 (gm_panel) is written as tag 1 and
				// slot 5 as tag 6, matching the cases in decode.
				if (base.has_field.has_field (0)) {
					serialize.write_integer (gm_panel, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (sam, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (jim, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (herosam, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_integer (challenge_boss, 5);
				}

				if (base.has_field.has_field (5)) {
					serialize.write_integer (guild_league, 6);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				// Example: with only gm_panel=1 and jim=0 set, the result is {gm_panel:1;jim:0;},
				// and unset switches are left out.
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "gm_panel:" + this.gm_panel.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "sam:" + this.sam.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "jim:" + this.jim.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "herosam:" + this.herosam.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "challenge_boss:" + this.challenge_boss.ToString() + ";";;
				}
				if (base.has_field.has_field (5)) {
					ss = ss + "guild_league:" + this.guild_league.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
