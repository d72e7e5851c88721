/*
 * Wraps the Preference key-value store with typed getters and setters, mostly one method per key
 * with a default on read. The keys cover scores, coins, experience, play counts, options, the
 * character, bot unlocks, sign-in, rating, tasks, keys and chest state. The lucky-wheel timestamp
 * written by SetWheelTap shares the "play_time" key with AddPlayTime, and GetWheelTap reads it
 * back through GetPlayTime. AddCoin and GetCoin share "add_coin", which CollectDlg reads right
 * after a chest claim to find the starting balance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SnakeWar
{
	public class StorageSnake : Preference
	{
		public static void SetMaxScore(int max)
		{
			Set("max_score", max);
		}

		public static int GetMaxScore(int def = 0)
		{
			return Get("max_score", def);
		}

		public static int SetMaxSurvival(int survival)
		{
			return Set("max_survival", survival);
		}

		public static int GetMaxSurvival(int def = 0)
		{
			return Get("max_survival", def);
		}

		public static int AddCoin(int delta)
		{
			return Add("add_coin", delta);
		}

		public static int GetCoin()
		{
			return Get("add_coin", 0);
		}

		public static int AddGameExp(int delta)
		{
			return Add("game_exp", delta);
		}

		public static int GetGameExp(int def = 0)
		{
			return Get("game_exp", def);
		}

		public static int AddPlayTime(int delta)
		{
			return Add("play_time", delta);
		}

		public static int GetPlayTime(int def = 0)
		{
			return Get("play_time", def);
		}

		public static int AddPlayNum(int delta = 1)
		{
			return Add("play_num", delta);
		}

		public static int GetPlayNum(int def = 0)
		{
			return Get("play_num", def);
		}

		public static int AddKillers(int delta = 1)
		{
			return Add("killers", delta);
		}

		public static int GetKillers(int def = 0)
		{
			return Get("killers", def);
		}

		/// <summary>
		///     设置用户昵称
		/// </summary>
		public static string SetNick(string nick)
		{
			return Set("nick", nick);
		}

		public static string GetNick()
		{
			return Get("nick");
		}

		/// <summary>
		///     操作界面
		/// </summary>
		public static void SetOptInterface(bool value)
		{
			Set("opt_interface", value);
		}

		public static bool GetOptInterface(bool def = true)
		{
			return Get("opt_interface", def);
		}

		/// <summary>
		///     操作覆盖
		/// </summary>
		public static void SetOptOverlay(bool value)
		{
			Set("opt_overlay", value);
		}

		public static bool GetOptOverlay(bool def = true)
		{
			return Get("opt_overlay", def);
		}

		/// <summary>
		///     操作摇杆
		/// </summary>
		public static void SetOptJoystick(bool value)
		{
			Set("opt_joystick", value);
		}

		public static bool GetOptJoystick(bool def = true)
		{
			return Get("opt_joystick", def);
		}

		/// <summary>
		///     背景选项
		/// </summary>
		public static int SetOptBG(int value = 0)
		{
			return Set("opt_bg", value);
		}

		public static int GetOptBG(int def = 0)
		{
			return Get("opt_bg", def);
		}

		/// <summary>
		///     界面选项
		/// </summary>
		public static void SetOptFace(int value = 0)
		{
			Set("opt_face", value);
		}

		public static int GetOptFace(int def = 0)
		{
			return Get("opt_face", def);
		}

		/// <summary>
		///     人物选项
		/// </summary>
		public static void SetCharacter(string value)
		{
			Set("character", value);
		}

		public static string GetCharacter()
		{
			// When unset, the character reads as a JSON array of three integers rather than as an
			// object.
			return Get("character", "[140,141,142]");
		}

		/// <summary>
		///     已经解锁的
		/// </summary>
		public static int AddBotLvl(FoodId bot)
		{
			// The first list in SnakeSkuConfig.characters that contains 1 marks bots treated as
			// already unlocked. For those bots, 2 is returned and nothing is stored. Any other bot
			// increments its own key, named from the enum value.
			List<int> list = SnakeSkuConfig.characters.Find((x) => x.Contains(1));
			if (list != null && list.Contains((int)bot))
			{
				return 2;
			}
			return Add("bot_lvl_" + bot.ToString());
		}

		public static int GetBotLvl(FoodId bot, int def = 0)
		{
			// This repeats the check in AddBotLvl, so reads and writes agree for those bots.
			List<int> list = SnakeSkuConfig.characters.Find((x) => x.Contains(1));
			if (list != null && list.Contains((int)bot))
			{
				return 2;
			}
			return Get("bot_lvl_" + bot.ToString(), def);
		}

		/// <summary>
		///     去除广告
		/// </summary>
		public static void SetNoAd()
		{
			Set("no_ad", true);
		}

		public static bool GetNoAd()
		{
			return Get("no_ad", false);
		}

		/// <summary>
		///     刷新签到天数
		/// </summary>
		public static void SetSignInDay(int day)
		{
			Set("sign_in_day", day);
		}

		/// <summary>
		///     获取签到的天数
		/// </summary>
		public static int GetSignInDay()
		{
			return Get("sign_in_day", 0);
		}

		/// <summary>
		///     签到时间,延迟跨零点问题
		/// </summary>
		public static void SetSignInTime(long time)
		{
			// The long is stored as a string and parsed back with long.Parse, reading "0" when
			// unset. SetRateTip and GetRateTip use the same scheme.
			Set("sign_in_time", time.ToString());
		}

		public static long GetSignInTime()
		{
			return long.Parse(Get("sign_in_time", "0"));
		}

		/// <summary>
		///     当前签到的天数
		/// </summary>
		public static void SetSignInIndex(int index)
		{
			Set("sign_in_index", index);
		}

		public static int GetSignInIndex()
		{
			return Get("sign_in_index", 0);
		}

		/// <summary>
		///     检查是否评过分
		/// </summary>
		public static void SetRateStar()
		{
			Set("rate_star", true);
		}

		public static bool GetRateStar()
		{
			return Get("rate_star", false);
		}

		/// <summary>
		///     评分提示时间
		/// </summary>
		public static void SetRateTip(long time)
		{
			Set("rate_tip", time.ToString());
		}

		public static long GetRateTip()
		{
			return long.Parse(Get("rate_tip", "0"));
		}

		public static void SetTaskDay(int day)
		{
			Set("task_day", day);
		}

		public static int GetTaskDay()
		{
			return Get("task_day", 0);
		}

		/// <summary>
		///     最大进度：-1，奖励领取：-2
		/// </summary>
		public static void SetTaskItem(int taskId, string value)
		{
			Set($"task_{taskId}", value);
		}

		public static string GetTaskItem(int taskId)
		{
			// Unset tasks read as "0|0". At this level the value is only a string.
			return Get($"task_{taskId}", "0|0");
		}

		/// <summary>
		///     解锁钥匙(实际增减)
		/// </summary>
		public static void AddKeys(int value)
		{
			// The value is added, so a negative value subtracts; ClearKeys resets the count to
			// zero.
			Add("survival_keys", value);
		}

		public static void ClearKeys()
		{
			Set("survival_keys", 0);
		}

		public static int GetKeys()
		{
			return Get("survival_keys", 0);
		}

		/// <summary>
		///     获取获得幸运轮盘实时数值(0,1,2,3)
		/// </summary>
		public static int GetWheelTap()
		{
			// The seconds elapsed since the time stored by SetWheelTap are divided into 30-second
			// steps and capped at 3. For example, 75 seconds gives 2, and 90 or more gives 3. A
			// negative difference gives zero or less.
			int lastSeedTime = GetPlayTime();
			int currSeedTime = (int)DateUtil.CurrentSecondsI();
			int deltaSeed = currSeedTime - lastSeedTime;
			if (deltaSeed >= 90)
			{
				return 3;
			}
			return deltaSeed / 30;
		}

		public static void SetWheelTap()
		{
			int currSeedTime = (int)DateUtil.CurrentSecondsI();
			Set("play_time", currSeedTime);
		}

		// The online chest's current reward (OnlineChest.DataReward entry).
		public static int GetOnlineChest()
		{
			return Get("online_chest", 0);
		}

		public static void SetOnlineChest(int value)
		{
			Set("online_chest", value);
		}
	}
}
