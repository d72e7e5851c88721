using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace SnakeWar
{
	public class SnakeSkin
	{
		public int level;
		public int eye, mouth;
		public List<int> colors;
		public List<string> nodes;

		public static SnakeSkin FromJson(JsonData data)
		{
			SnakeSkin skin = new SnakeSkin();

			IDictionary dict = (IDictionary)data;

			if (dict.Contains("level"))
				skin.level = (int)data["level"];
			if (dict.Contains("eye"))
				skin.eye = (int)data["eye"];
			if (dict.Contains("mouth"))
				skin.mouth = (int)data["mouth"];

			if (dict.Contains("colors"))
				skin.colors = SeTools.JsonToIntArray(data["colors"]);

			if (dict.Contains("nodes"))
				skin.nodes = SeTools.JsonToStringArray(data["nodes"]);

			return skin;
		}

		public string ToJson()
		{
			JsonData data = new JsonData();
			if (level != 0)
			{
				data["level"] = level;
			}
			if (eye != 0)
			{
				data["eye"] = eye;
			}
			if (mouth != 0)
			{
				data["mouth"] = mouth;
			}

			if (colors != null)
			{
				JsonData _colors = new JsonData();
				foreach (int color in colors)
				{
					_colors.Add(color);
				}
				data["colors"] = _colors;
			}

			if (nodes != null)
			{
				JsonData _nodes = new JsonData();
				foreach (string node in nodes)
				{
					_nodes.Add(node);
				}
				data["nodes"] = _nodes;
			}

			return data.ToJson();
		}
	}
}
