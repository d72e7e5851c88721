/*
 * Holds a snake's look and converts it to and from LitJson. FromJson accepts either a bare array,
 * read as the colour list, or an object whose keys are all optional. ToJson always writes the
 * object form and leaves out zero numbers and null lists, so those fields read back as defaults.
 * The sprite and scale are never written.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace SnakeWar
{
	public class SnakeSkin
	{
		public int level;
		public int eye, mouth;
		public List<int> colors;
		public List<string> nodes;
		// Index of the chosen colour in ResSnake.colors (the theme's colour toggles and preview bodies).
		public int currentColorIndex;
		[System.NonSerialized]
		public Sprite sprite;
		public Vector3 scale = Vector3.one;

		public SnakeSkin Clone()
		{
			// MemberwiseClone shares the list references, so both lists are copied to keep edits
			// on the clone away from the original. The sprite reference stays shared.
			SnakeSkin skin = (SnakeSkin)MemberwiseClone();
			skin.colors = colors == null ? null : new List<int>(colors);
			skin.nodes = nodes == null ? null : new List<string>(nodes);
			return skin;
		}

		public static SnakeSkin FromJson(JsonData data)
		{
			SnakeSkin skin = new SnakeSkin();
			// The stored default character is a bare colour list.
			if (data.IsArray)
			{
				skin.colors = SeTools.JsonToIntArray(data);
				return skin;
			}

			// Missing keys leave fields at their defaults. The "color" key maps to
			// currentColorIndex, not to the colors list.
			IDictionary dict = (IDictionary)data;

			if (dict.Contains("level"))
				skin.level = (int)data["level"];
			if (dict.Contains("eye"))
				skin.eye = (int)data["eye"];
			if (dict.Contains("mouth"))
				skin.mouth = (int)data["mouth"];
			if (dict.Contains("color"))
				skin.currentColorIndex = (int)data["color"];

			if (dict.Contains("colors"))
				skin.colors = SeTools.JsonToIntArray(data["colors"]);

			if (dict.Contains("nodes"))
				skin.nodes = SeTools.JsonToStringArray(data["nodes"]);

			return skin;
		}

		public string ToJson()
		{
			JsonData data = new JsonData();
			data.SetJsonType(JsonType.Object);
			// For example, eye 2 and colors [1,2], with everything else zero or null, produce an
			// object holding only "eye" and "colors".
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
			if (currentColorIndex != 0)
			{
				data["color"] = currentColorIndex;
			}

			// An empty list is still written as an empty array; only a null list is omitted.
			if (colors != null)
			{
				JsonData _colors = new JsonData();
				_colors.SetJsonType(JsonType.Array);
				foreach (int color in colors)
				{
					_colors.Add(color);
				}
				data["colors"] = _colors;
			}

			if (nodes != null)
			{
				JsonData _nodes = new JsonData();
				_nodes.SetJsonType(JsonType.Array);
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
