/*
 * Loads game configuration from CSV text assets into static tables. These are item definitions
 * keyed by item name and three lists of turn groups, read from the Endless, Timing and Battle
 * resources. Each reader returns early on a null asset and otherwise clears its table before
 * parsing, so a reload replaces the data rather than appending to it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SnakeWar
{
	public class SnakeItems
	{
		public static readonly Dictionary<int, SnakeItem> items = new Dictionary<int, SnakeItem>();
		public static List<List<int>> TurnEndless = new List<List<int>>();
		public static List<List<int>> TurnTiming = new List<List<int>>();
		public static List<List<int>> TurnBattle = new List<List<int>>();

		public static void ReadConfig()
		{
			// turn group
			var endless = Resources.Load<TextAsset>("Endless");
			ReadTurnEndless(endless);
			var timing = Resources.Load<TextAsset>("Timing");
			ReadTurnTiming(timing);
			var battle = Resources.Load<TextAsset>("Battle");
			ReadTurnBattle(battle);
		}

		public static void ReadItems(TextAsset bin)
		{
			if (bin == null) return;
			items.Clear();
			string[][] grid = ReadCsv(bin);
			if (grid == null) return;
			// Row 0 is a header and is skipped. A later row with the same name overwrites an
			// earlier one.
			for (int i = 1; i < grid.Length; i++)
			{
				string[] row = grid[i];
				SnakeItem item = new SnakeItem();
				item.FromCsv(row);
				items[item.name] = item;
			}
		}

		public static void ReadTurnEndless(TextAsset bin)
		{
			ReadTurn(bin, TurnEndless);
		}

		public static void ReadTurnTiming(TextAsset bin)
		{
			ReadTurn(bin, TurnTiming);
		}

		public static void ReadTurnBattle(TextAsset bin)
		{
			ReadTurn(bin, TurnBattle);
		}

		private static void ReadTurn(TextAsset bin, List<List<int>> config)
		{
			if (bin == null) return;
			config.Clear();
			string[][] grid = ReadCsv(bin);
			if (grid == null) return;
			// The first two rows are skipped, and only the fourth column of each later row is
			// kept, parsed into an int list by SeTools.GetCsvList. Every row read must therefore
			// have at least four fields.
			for (int i = 2; i < grid.Length; i++)
			{
				string[] row = grid[i];
				List<int> turn = SeTools.GetCsvList(row[3]);
				config.Add(turn);
			}
		}

		public static string[][] ReadCsv(TextAsset binAsset)
		{
			// Splits on newlines, strips a trailing carriage return and drops blank lines. Fields
			// are split on every comma with no quoting, so no field can contain a comma.
			return binAsset.text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Trim().Length > 0).Select(l => l.Split(',')).ToArray();
		}
	}
}
