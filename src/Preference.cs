using UnityEngine;

/// <summary>
/// 本地存储
/// </summary>
public class Preference
{
    /// <summary>
    /// 保存背景音乐
    /// </summary>
    /// <param name="value"></param>
    public static void SetMusicVol(float value)
    {
        PlayerPrefs.SetFloat("MusicVol", value);
    }

    /// <summary>
    /// 获取背景音乐
    /// </summary>
    /// <param name="def"></param>
    /// <returns></returns>
    public static float GetMusicVol(float def = 1)
    {
        return PlayerPrefs.GetFloat("MusicVol", def);
    }

    /// <summary>
    /// 设置音效音量
    /// </summary>
    /// <param name="value"></param>
    public static void SetSoundVol(float value)
    {
        PlayerPrefs.SetFloat("SoundVol", value);
    }

    /// <summary>
    /// 获取音效音量
    /// </summary>
    /// <param name="def"></param>
    /// <returns></returns>
    public static float GetSoundVol(float def = 1)
    {
        return PlayerPrefs.GetFloat("SoundVol", def);
    }
    /// <summary>
    /// 保存音效静音
    /// </summary>
    /// <param name="value"></param>
    public static void SetSoundMute(bool value)
    {
        PutBool("SoundMute", value);
    }

    /// <summary>
    /// 获取音效静音
    /// </summary>
    /// <returns></returns>
    public static bool GetSoundMute()
    {
        return GetBool("SoundMute");
    }

    /// <summary>
    /// 获取背景音乐静音
    /// </summary>
    /// <returns></returns>
    public static bool GetMusicMute()
    {
        return GetBool("MusicMute");
    }

    /// <summary>
    /// 设置背景音乐静音
    /// </summary>
    /// <param name="value"></param>
    public static void SetMusicMute(bool value, float openVol = 1)
    {
        PutBool("MusicMute", value);
    }

    /// <summary>
    /// 获取字符串
    /// </summary>
    /// <param name="key"></param>
    /// <param name="dv"></param>
    /// <returns></returns>
    public static string GetString(string key, string dv = "")
    {
        return PlayerPrefs.GetString(key, dv);
    }

    /// <summary>
    /// 保存字符串
    /// </summary>
    /// <param name="key"></param>
    /// <param name="v"></param>
    public static void PutString(string key, string v)
    {
        PlayerPrefs.SetString(key, v != null ? v : "");
    }

    /// <summary>
    /// 保存布尔值
    /// </summary>
    /// <param name="key"></param>
    /// <param name="v"></param>
    public static void PutBool(string key, bool v)
    {
        PlayerPrefs.SetInt(key, v ? 1 : 0);
    }

    /// <summary>
    /// 获取布尔值
    /// </summary>
    /// <param name="key"></param>
    /// <param name="dv"></param>
    /// <returns></returns>
    public static bool GetBool(string key, bool dv = false)
    {
        return PlayerPrefs.GetInt(key, dv ? 1 : 0) != 0;
    }

    public static void PutInt(string key, int v)
    {
        PlayerPrefs.SetInt(key, v);
    }

    public static int GetInt(string key, int dv = 0)
    {
        return PlayerPrefs.GetInt(key, dv);
    }

    public static void PutLong(string key, long v)
    {
        PlayerPrefs.SetString(key, v.ToString());
    }

    public static long GetLong(string key, long dv = 0)
    {
        string value = PlayerPrefs.GetString(key, dv.ToString());
        if (long.TryParse(value, out long result))
        {
            return result;
        }

        return dv;
    }

    /// <summary>
    /// 保存浮点数
    /// </summary>
    /// <param name="key"></param>
    /// <param name="v"></param>
    public static void PutFloat(string key, float v)
    {
        PlayerPrefs.SetFloat(key, v);
    }

    public static float GetFloat(string key, float dv = 0f)
    {
        return PlayerPrefs.GetFloat(key, dv);
    }

    // Each Set returns the value stored, each Add the new total.
    public static int Set(string key, int v)
    {
        PutInt(key, v);
        return v;
    }

    public static string Set(string key, string v)
    {
        PutString(key, v);
        return v;
    }

    public static bool Set(string key, bool v)
    {
        PutBool(key, v);
        return v;
    }

    public static int Get(string key, int dv)
    {
        return GetInt(key, dv);
    }

    public static string Get(string key, string dv = "")
    {
        return GetString(key, dv);
    }

    public static bool Get(string key, bool dv)
    {
        return GetBool(key, dv);
    }

    public static int Add(string key, int delta = 1)
    {
        return Set(key, GetInt(key) + delta);
    }
}
