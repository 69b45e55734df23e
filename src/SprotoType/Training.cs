/*
 * Holds the training request with bid, training, troops and checksum, turning it to and from
 * Sproto bytes. Each setter flags its has_field index (bid 0, training 1, troops 2, checksum 3),
 * and encode writes flagged fields as tags 1 to 4. The buffer constructor decodes straight away.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Troops queued or trained in a barracks of the player's town. It has only a request body.
	/// </summary>
	public class Training
	{
		public Training()
		{
		}

		/// <summary>
		/// bid is the barracks. Without troops, training holds the troops queued and the second
		/// (Unix) they are trained; with troops (the town's troops after them), the troops trained.
		/// checksum is the currencies after the cost.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Four presence slots, one per field.
			/// </summary>
			private static int max_field_count  = 4;
			public request() : base(max_field_count)
			{

			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				// Decodes in the constructor; fields absent from the buffer keep their defaults
				// and stay unflagged.
				this.decode ();
			}

			private long _bid;
			public long bid
			{
				get
				{
					return this._bid;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._bid = value;
				}
			}
			public bool HasBid
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private global::SprotoType.town.TrainingProduce _training;
			public global::SprotoType.town.TrainingProduce training
			{
				get
				{
					return this._training;
				}
				set
				{
					// Marks training present; the object is written whole with write_obj under tag
					// 2.
					base.has_field.set_field(1, true);
					this._training = value;
				}
			}
			public bool HasTraining
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private List<global::SprotoType.common.Troop> _troops;
			public List<global::SprotoType.common.Troop> troops
			{
				get
				{
					return this._troops;
				}
				set
				{
					base.has_field.set_field(2, true);
					// Setting troops, even to an empty list, flags the field and sends tag 3, so
					// leave it unset when no troops go with the request.
					this._troops = value;
				}
			}
			public bool HasTroops
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private global::SprotoType.common.Checksum _checksum;
			public global::SprotoType.common.Checksum checksum
			{
				get
				{
					return this._checksum;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._checksum = value;
				}
			}
			public bool HasChecksum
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
						this.bid = this.deserialize.read_integer();
						break;
					case 2: 
						// Each nested object is decoded by its own type through read_obj.
						this.training = this.deserialize.read_obj<global::SprotoType.town.TrainingProduce>();
						break;
					case 3: 
						// Tag 3 decodes a list of Troop objects; tag 4 decodes the Checksum.
						this.troops = this.deserialize.read_obj_list<global::SprotoType.common.Troop>();
						break;
					case 4: 
						this.checksum = this.deserialize.read_obj<global::SprotoType.common.Checksum>();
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
					serialize.write_integer (bid, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_obj (training, 2);
				}

				if (base.has_field.has_field (2)) {
					// The Troop list is written under tag 3 and read back by read_obj_list.
					serialize.write_obj<global::SprotoType.common.Troop>(troops, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_obj (checksum, 4);
				}

				return this.serialize.close ();
			}

			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					// A request with only bid 3 prints {bid:3;}.
					ss = ss + "bid:" + this.bid.ToString() + ";";
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "training:" + this.training.ToString() + ";";
				}
				if (base.has_field.has_field (2)) {
					// Troops print unlabelled between training and checksum; troops must be
					// non-null while HasTroops is true.
					foreach( var sp in troops )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "checksum:" + this.checksum.ToString() + ";";
				}

				ss = ss + "}";
				return ss;
			}
		}
	}
}
