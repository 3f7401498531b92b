// Stand-in for Prime31's Utils.logObject: logs an object (dictionaries and lists as JSON).
using System.Collections;
using UniParseJSON;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(obj is IDictionary || obj is IList ? JSONHelper.JsonEncode(obj) : obj);
		}
	}
}
