/*
 * Parses pipe-separated integer lists, and converts LitJson data into int or string lists by
 * writing it out as JSON text and reading it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace SnakeWar
{
	public static class SeTools
	{
		// "1|2|3" -> [1, 2, 3]
		public static List<int> GetCsvList(string s)
		{
			// Entries are trimmed and empty ones dropped, so " 1||2 " gives [1, 2]. An entry that
			// is not a number makes int.Parse throw.
			return s.Split('|', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(int.Parse).ToList();
		}

		public static List<int> JsonToIntArray(JsonData jd)
		{
			return JsonMapper.ToObject<List<int>>(jd.ToJson());
		}

		public static List<string> JsonToStringArray(JsonData jd)
		{
			return JsonMapper.ToObject<List<string>>(jd.ToJson());
		}
	}
}
