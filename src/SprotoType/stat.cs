/*
 * Defines the statistics and activity message records for Sproto encoding: bulletins, activity
 * progress, daily quests and the continuous sign-in state. Each record keeps one presence bit per
 * field in the base's has_field, and every property setter sets that bit, so encode emits only the
 * fields whose bit is set. The byte-array constructors decode at once, reading tags until read_tag
 * returns -1 and assigning through the setters, so decoded and hand-built records behave the same.
 * TxActivityView holds a list of TxActivityTargetView records, which are read and written as whole
 * sub-objects.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// Shared types of the statistics and activity messages.
	/// </summary>
	public class stat
	{
		/// <summary>
		/// The outer class holds no state. It only groups the nested record types.
		/// </summary>
		public stat()
		{
		}

		/// <summary>
		/// One bulletin: text, images, link, times and the activity ids it shows.
		/// </summary>
		public class Bulletin : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Ten presence slots, indices 0 to 9, one per property. Wire tags run from 1 to 10.
			/// </summary>
			private static int max_field_count  = 10;
			public Bulletin() : base(max_field_count)
			{

			}

			/// <summary>
			/// Decodes immediately, so the record is fully populated when the constructor returns,
			/// and any decode exception comes out of the constructor.
			/// </summary>
			public Bulletin(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _id;
			public long id
			{
				get
				{
					return this._id;
				}
				set
				{
					// Setting id, even to 0, marks it present, so encode writes it under tag 1.
					base.has_field.set_field(0, true);
					this._id = value;
				}
			}
			public bool HasId
			{
				get
				{
					// Tells an absent id apart from one set to 0, since the getter returns 0 in
					// both cases.
					return base.has_field.has_field (0);
				}
			}

			private string _title;
			public string title
			{
				get
				{
					return this._title;
				}
				set
				{
					// A null title still sets bit 1, and ToString then needs a non-null value.
					base.has_field.set_field(1, true);
					this._title = value;
				}
			}
			public bool HasTitle
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private string _content;
			public string content
			{
				get
				{
					return this._content;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._content = value;
				}
			}
			public bool HasContent
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private string _img_big;
			public string img_big
			{
				get
				{
					return this._img_big;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._img_big = value;
				}
			}
			public bool HasImg_big
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			private string _img_small;
			public string img_small
			{
				get
				{
					return this._img_small;
				}
				set
				{
					base.has_field.set_field(4, true);
					this._img_small = value;
				}
			}
			public bool HasImg_small
			{
				get
				{
					return base.has_field.has_field (4);
				}
			}

			private string _link;
			public string link
			{
				get
				{
					return this._link;
				}
				set
				{
					base.has_field.set_field(5, true);
					this._link = value;
				}
			}
			public bool HasLink
			{
				get
				{
					return base.has_field.has_field (5);
				}
			}

			private long _countdown_visible;
			public long countdown_visible
			{
				get
				{
					return this._countdown_visible;
				}
				set
				{
					base.has_field.set_field(6, true);
					// countdown_visible is stored as a long and passed through unchanged. Nothing
					// here reads its value.
					this._countdown_visible = value;
				}
			}
			public bool HasCountdown_visible
			{
				get
				{
					return base.has_field.has_field (6);
				}
			}

			private long _start_time;
			public long start_time
			{
				get
				{
					return this._start_time;
				}
				set
				{
					base.has_field.set_field(7, true);
					this._start_time = value;
				}
			}
			public bool HasStart_time
			{
				get
				{
					return base.has_field.has_field (7);
				}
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
					base.has_field.set_field(8, true);
					this._end_time = value;
				}
			}
			public bool HasEnd_time
			{
				get
				{
					return base.has_field.has_field (8);
				}
			}

			private List<long> _actids;
			public List<long> actids
			{
				get
				{
					return this._actids;
				}
				set
				{
					base.has_field.set_field(9, true);
					// The list is stored by reference. Changes made to it after assignment appear
					// in the next encode and ToString without another set.
					this._actids = value;
				}
			}
			public bool HasActids
			{
				get
				{
					return base.has_field.has_field (9);
				}
			}

			/// <summary>
			/// Each tag maps to the property whose presence index is one lower; for example, tag 7
			/// maps to countdown_visible at index 6. Unknown tags are skipped with
			/// read_unknow_data. A repeated tag leaves the last value read.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.id = this.deserialize.read_integer();
						break;
					case 2: 
						this.title = this.deserialize.read_string();
						break;
					case 3: 
						this.content = this.deserialize.read_string();
						break;
					case 4: 
						this.img_big = this.deserialize.read_string();
						break;
					case 5: 
						this.img_small = this.deserialize.read_string();
						break;
					case 6: 
						this.link = this.deserialize.read_string();
						break;
					case 7: 
						this.countdown_visible = this.deserialize.read_integer();
						break;
					case 8: 
						this.start_time = this.deserialize.read_integer();
						break;
					case 9: 
						this.end_time = this.deserialize.read_integer();
						break;
					case 10: 
						// The whole integer list arrives as one field and replaces any earlier
						// actids reference.
						this.actids = this.deserialize.read_integer_list();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Writes the present fields in tag order. actids uses the write_integer overload that
			/// takes a list, which pairs with read_integer_list in decode.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (title, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_string (content, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_string (img_big, 4);
				}

				if (base.has_field.has_field (4)) {
					serialize.write_string (img_small, 5);
				}

				if (base.has_field.has_field (5)) {
					serialize.write_string (link, 6);
				}

				if (base.has_field.has_field (6)) {
					serialize.write_integer (countdown_visible, 7);
				}

				if (base.has_field.has_field (7)) {
					serialize.write_integer (start_time, 8);
				}

				if (base.has_field.has_field (8)) {
					serialize.write_integer (end_time, 9);
				}

				if (base.has_field.has_field (9)) {
					// Tag 10 carries the full list. An empty but present list is still written,
					// because the presence bit decides.
					serialize.write_integer (actids, 10);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Labels each present scalar, as in "{id:5;title:x;}". The actids elements are
			/// appended without a label, each followed by ";", so a list [3, 4] adds "3;4;".
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "id:" + this.id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "title:" + this.title.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "content:" + this.content.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "img_big:" + this.img_big.ToString() + ";";;
				}
				if (base.has_field.has_field (4)) {
					ss = ss + "img_small:" + this.img_small.ToString() + ";";;
				}
				if (base.has_field.has_field (5)) {
					ss = ss + "link:" + this.link.ToString() + ";";;
				}
				if (base.has_field.has_field (6)) {
					ss = ss + "countdown_visible:" + this.countdown_visible.ToString() + ";";;
				}
				if (base.has_field.has_field (7)) {
					ss = ss + "start_time:" + this.start_time.ToString() + ";";;
				}
				if (base.has_field.has_field (8)) {
					ss = ss + "end_time:" + this.end_time.ToString() + ";";;
				}
				if (base.has_field.has_field (9)) {
					// A present actids must be non-null, or this foreach throws.
					foreach( var sp in actids )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// Progress of one activity: one target view per target.
		/// </summary>
		public class TxActivityView : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Three slots, indices 0 to 2, used by actid, notice_key and targets.
			/// </summary>
			private static int max_field_count  = 3;
			public TxActivityView() : base(max_field_count)
			{

			}

			/// <summary>
			/// Decodes at once. The nested target records are decoded as part of this call.
			/// </summary>
			public TxActivityView(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _actid;
			public long actid
			{
				get
				{
					return this._actid;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._actid = value;
				}
			}
			public bool HasActid
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private string _notice_key;
			public string notice_key
			{
				get
				{
					return this._notice_key;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._notice_key = value;
				}
			}
			public bool HasNotice_key
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			/// <summary>
			/// Each element is a full TxActivityTargetView with its own presence bits, written as a
			/// sub-object.
			/// </summary>
			private List<global::SprotoType.stat.TxActivityTargetView> _targets;
			public List<global::SprotoType.stat.TxActivityTargetView> targets
			{
				get
				{
					return this._targets;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._targets = value;
				}
			}
			public bool HasTargets
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			/// <summary>
			/// Tag 1 is an integer, tag 2 a string and tag 3 a list of TxActivityTargetView records
			/// built by read_obj_list. Anything else is skipped.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.actid = this.deserialize.read_integer();
						break;
					case 2: 
						this.notice_key = this.deserialize.read_string();
						break;
					case 3: 
						this.targets = this.deserialize.read_obj_list<global::SprotoType.stat.TxActivityTargetView>();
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
					serialize.write_integer (actid, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_string (notice_key, 2);
				}

				if (base.has_field.has_field (2)) {
					// targets is written with write_obj under tag 3, the counterpart of
					// read_obj_list in decode.
					serialize.write_obj<global::SprotoType.stat.TxActivityTargetView>(targets, 3);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Each target adds its own "{...}" text plus ";" with no label. For one target with
			/// values [10, 5], the output ends in "{10;5;};}".
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "actid:" + this.actid.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "notice_key:" + this.notice_key.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					// A present targets list must be non-null, and so must each element, since
					// ToString is called on each one.
					foreach( var sp in targets )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// values[0] is the progress reached and values[1] the progress claimed.
		/// </summary>
		public class TxActivityTargetView : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// One slot, index 0, for the values list at wire tag 1.
			/// </summary>
			private static int max_field_count  = 1;
			public TxActivityTargetView() : base(max_field_count)
			{

			}

			public TxActivityTargetView(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private List<long> _values;
			public List<long> values
			{
				get
				{
					return this._values;
				}
				set
				{
					base.has_field.set_field(0, true);
					// Stores the list by reference. The existing summary fixes which index means
					// what, so keep index 0 and 1 in that order when filling it.
					this._values = value;
				}
			}
			public bool HasValues
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			/// <summary>
			/// Only tag 1 is known. Every other tag is skipped.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.values = this.deserialize.read_integer_list();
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
					// Writes the list through the list overload of write_integer, which pairs with
					// read_integer_list.
					serialize.write_integer (values, 1);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Prints the values without labels: [7, 2] becomes "{7;2;}".
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					foreach( var sp in values )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// Today's daily quests, their saved status string and the time to the next refresh.
		/// </summary>
		public class DailyQuests : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Four slots: refresh_time, recv_time, quests and status at indices 0 to 3.
			/// </summary>
			private static int max_field_count  = 4;
			public DailyQuests() : base(max_field_count)
			{

			}

			public DailyQuests(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _refresh_time;
			public long refresh_time
			{
				get
				{
					return this._refresh_time;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._refresh_time = value;
				}
			}
			public bool HasRefresh_time
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _recv_time;
			public long recv_time
			{
				get
				{
					return this._recv_time;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._recv_time = value;
				}
			}
			public bool HasRecv_time
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private List<long> _quests;
			public List<long> quests
			{
				get
				{
					return this._quests;
				}
				set
				{
					base.has_field.set_field(2, true);
					// Stored by reference, so the caller and this record share the same list of
					// quest ids.
					this._quests = value;
				}
			}
			public bool HasQuests
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private string _status;
			public string status
			{
				get
				{
					return this._status;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._status = value;
				}
			}
			public bool HasStatus
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			/// <summary>
			/// Tags 1 and 2 are integers, tag 3 an integer list and tag 4 a string. Unknown tags
			/// are skipped.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.refresh_time = this.deserialize.read_integer();
						break;
					case 2: 
						this.recv_time = this.deserialize.read_integer();
						break;
					case 3: 
						this.quests = this.deserialize.read_integer_list();
						break;
					case 4: 
						this.status = this.deserialize.read_string();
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
					serialize.write_integer (refresh_time, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (recv_time, 2);
				}

				if (base.has_field.has_field (2)) {
					// quests goes out as an integer list under tag 3, matching read_integer_list.
					serialize.write_integer (quests, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_string (status, 4);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// Output follows presence index order, with quest ids unlabeled in the middle. For
			/// example, refresh_time 100, quests [1, 2] and status "s" give
			/// "{refresh_time:100;1;2;status:s;}".
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "refresh_time:" + this.refresh_time.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "recv_time:" + this.recv_time.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					foreach( var sp in quests )
					{
						ss = ss + (sp.ToString() + ";");
					}
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "status:" + this.status.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}

		/// <summary>
		/// The 7-day sign-in: days signed, days claimed, the last refresh time and whether it is closed.
		/// </summary>
		public class ContinueSign : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Four integer slots at indices 0 to 3, sent as tags 1 to 4.
			/// </summary>
			private static int max_field_count  = 4;
			public ContinueSign() : base(max_field_count)
			{

			}

			public ContinueSign(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode ();
			}

			private long _sign_id;
			public long sign_id
			{
				get
				{
					return this._sign_id;
				}
				set
				{
					base.has_field.set_field(0, true);
					this._sign_id = value;
				}
			}
			public bool HasSign_id
			{
				get
				{
					return base.has_field.has_field (0);
				}
			}

			private long _get_id;
			public long get_id
			{
				get
				{
					return this._get_id;
				}
				set
				{
					base.has_field.set_field(1, true);
					this._get_id = value;
				}
			}
			public bool HasGet_id
			{
				get
				{
					return base.has_field.has_field (1);
				}
			}

			private long _refresh_time;
			public long refresh_time
			{
				get
				{
					return this._refresh_time;
				}
				set
				{
					base.has_field.set_field(2, true);
					this._refresh_time = value;
				}
			}
			public bool HasRefresh_time
			{
				get
				{
					return base.has_field.has_field (2);
				}
			}

			private long _close;
			/// <summary>
			/// close is a long rather than a bool, so once set, any value including 0 is carried as
			/// is.
			/// </summary>
			public long close
			{
				get
				{
					return this._close;
				}
				set
				{
					base.has_field.set_field(3, true);
					this._close = value;
				}
			}
			public bool HasClose
			{
				get
				{
					return base.has_field.has_field (3);
				}
			}

			/// <summary>
			/// Every known tag reads an integer. Tag n fills the property at index n-1, so tag 3
			/// sets refresh_time.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = this.deserialize.read_tag()))
				{
					switch(tag)
					{
					case 1: 
						this.sign_id = this.deserialize.read_integer();
						break;
					case 2: 
						this.get_id = this.deserialize.read_integer();
						break;
					case 3: 
						this.refresh_time = this.deserialize.read_integer();
						break;
					case 4: 
						this.close = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// The property close is written under tag 4 before serialize.close ends the record.
			/// The two are unrelated despite the shared name.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);

				if (base.has_field.has_field (0)) {
					serialize.write_integer (sign_id, 1);
				}

				if (base.has_field.has_field (1)) {
					serialize.write_integer (get_id, 2);
				}

				if (base.has_field.has_field (2)) {
					serialize.write_integer (refresh_time, 3);
				}

				if (base.has_field.has_field (3)) {
					serialize.write_integer (close, 4);
				}

				return this.serialize.close ();
			}

			/// <summary>
			/// sign_id 3 with close 0 gives "{sign_id:3;close:0;}". The 0 still prints because
			/// presence, not value, decides.
			/// </summary>
			public override string ToString()
			{
				string ss = "{";
				if (base.has_field.has_field (0)) {
					ss = ss + "sign_id:" + this.sign_id.ToString() + ";";;
				}
				if (base.has_field.has_field (1)) {
					ss = ss + "get_id:" + this.get_id.ToString() + ";";;
				}
				if (base.has_field.has_field (2)) {
					ss = ss + "refresh_time:" + this.refresh_time.ToString() + ";";;
				}
				if (base.has_field.has_field (3)) {
					ss = ss + "close:" + this.close.ToString() + ";";;
				}

				ss = ss + "}";

				return ss;
			}
		}
	}
}
