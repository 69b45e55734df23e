/*
 * Extension methods that pass Hashtables and string dictionaries to MiniJSON.jsonEncode and decode
 * JSON text through MiniJSON.jsonDecode; the decoders return null, via as, when the result is not
 * the requested collection type.
 */
using System.Collections;
using System.Collections.Generic;


namespace GarvaRel
{
	public static class MiniJsonExtensions
	{
		public static string toJson(this Hashtable obj)
		{
			return MiniJSON.jsonEncode(obj);
		}


		public static string toJson(this Dictionary<string,string> obj)
		{
			return MiniJSON.jsonEncode(obj);
		}


		public static ArrayList arrayListFromJson(this string json)
		{
			return MiniJSON.jsonDecode(json) as ArrayList;
		}


		public static Hashtable hashtableFromJson(this string json)
		{
			return MiniJSON.jsonDecode(json) as Hashtable;
		}
	}
}
