/*
 * Extension helpers for LitJson JsonData: lenient reads by key or index that fall back to a
 * default, plus JObject and JArray containers whose Parse accepts null or empty text. The same
 * file adds second-count formatting, dictionary and list access that does not throw, conversion of
 * packed RGBA integers to Unity colors, Transform and RectTransform shortcuts, and a DOTween score
 * counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public static class ExtJson {
    /// <summary>
    /// Returns dv when jd is null or not an object, when key is null or absent, or when the value
    /// is null. An int is returned as is. A long is cast and keeps its low 32 bits. A double is
    /// truncated toward zero, so 4.9 gives 4. Any other value is parsed from its text.
    /// </summary>
    public static int OptInt(this JsonData jd, string key, int dv = 0) {
        // Checking the key through IDictionary first means a missing key returns dv rather than
        // reaching the indexer.
        if (jd == null || !jd.IsObject || key == null || !((IDictionary) jd).Contains(key)) {
            return dv;
        }
        JsonData v = jd[key];
        if (v == null) {
            return dv;
        }
        if (v.IsInt) {
            return (int) v;
        }
        if (v.IsLong) {
            return (int) (long) v;
        }
        if (v.IsDouble) {
            return (int) (double) v;
        }
        int result;
        // A string value "42" parses to 42, while "4.5" or a boolean fails to parse and gives dv.
        return int.TryParse(v.ToString(), out result) ? result : dv;
    }
    /// <summary>
    /// Strings come back unchanged, objects and arrays are turned back into JSON text, and other
    /// scalars use ToString, so the number 5 gives "5".
    /// </summary>
    public static string OptString(this JsonData jd, string key, string dv = "") {
        if (jd == null || !jd.IsObject || key == null || !((IDictionary) jd).Contains(key)) {
            return dv;
        }
        JsonData v = jd[key];
        if (v == null) {
            return dv;
        }
        if (v.IsString) {
            return (string) v;
        }
        return (v.IsObject || v.IsArray) ? v.ToJson() : v.ToString();
    }
    /// <summary>
    /// Uses the indexer, so an existing key is overwritten.
    /// </summary>
    public static void Put(this JsonData jd, string key, JsonData v) {
        jd[key] = v;
    }
    /// <summary>
    /// Appends v, treating jd as an array.
    /// </summary>
    public static void Put(this JsonData jd, JsonData v) {
        jd.Add(v);
    }
    /// <summary>
    /// Index-based twin of the key lookup: jd must be an array and index must lie in 0..Count-1, or
    /// dv is returned. The conversion rules are the same.
    /// </summary>
    public static int OptInt(this JsonData jd, int index, int dv = 0) {
        if (jd == null || !jd.IsArray || index < 0 || index >= jd.Count) {
            return dv;
        }
        JsonData v = jd[index];
        if (v == null) {
            return dv;
        }
        if (v.IsInt) {
            return (int) v;
        }
        if (v.IsLong) {
            return (int) (long) v;
        }
        if (v.IsDouble) {
            return (int) (double) v;
        }
        int result;
        return int.TryParse(v.ToString(), out result) ? result : dv;
    }
    /// <summary>
    /// Index-based twin of the key OptString, with the same array and range checks.
    /// </summary>
    public static string OptString(this JsonData jd, int index, string dv = "") {
        if (jd == null || !jd.IsArray || index < 0 || index >= jd.Count) {
            return dv;
        }
        JsonData v = jd[index];
        if (v == null) {
            return dv;
        }
        if (v.IsString) {
            return (string) v;
        }
        return (v.IsObject || v.IsArray) ? v.ToJson() : v.ToString();
    }
    /// <summary>
    /// Returns null rather than throwing when jd is not an array or index is out of range.
    /// </summary>
    public static JsonData OptJsonData(this JsonData jd, int index) {
        if (jd == null || !jd.IsArray || index < 0 || index >= jd.Count) {
            return null;
        }
        return jd[index];
    }
}
/// <summary>
/// Starts as an empty JSON object, and ToString returns JSON text. Parse returns a plain JsonData
/// from JsonMapper, not a JObject, and treats null or empty input as "{}".
/// </summary>
public class JObject : JsonData {
    public JObject() {
        SetJsonType(JsonType.Object);
    }
    public static JsonData Parse(string json = "{}") {
        if (string.IsNullOrEmpty(json)) {
            json = "{}";
        }
        return JsonMapper.ToObject(json);
    }
    public override string ToString() {
        return ToJson();
    }
}
/// <summary>
/// Array counterpart of JObject; Parse treats null or empty input as "[]".
/// </summary>
public class JArray : JsonData {
    public JArray() {
        SetJsonType(JsonType.Array);
    }
    public static JsonData Parse(string json = "[]") {
        if (string.IsNullOrEmpty(json)) {
            json = "[]";
        }
        return JsonMapper.ToObject(json);
    }
    public override string ToString() {
        return ToJson();
    }
}
/// <summary>
/// System.BaseType 扩展
/// </summary>
public static class ExtSysBaseType {
    /// <summary>
    /// 125 gives "02:05". Minutes are not capped at 59, so 3600 gives "60:00".
    /// </summary>
    public static string TimerToMMSS(this int seconds) {
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }
    /// <summary>
    /// With ignoreZero, 45 gives "45秒", 120 gives "2分" and 125 gives "2分5秒". The minutes check
    /// comes first, so 0 gives "0秒". Without ignoreZero, 45 gives "0分45秒".
    /// </summary>
    public static string TimerToMMSSChar(this int seconds, bool ignoreZero = true) {
        int minutes = seconds / 60;
        int secs = seconds % 60;
        if (ignoreZero) {
            if (minutes == 0) {
                return secs + "秒";
            }
            if (secs == 0) {
                return minutes + "分";
            }
        }
        return minutes + "分" + secs + "秒";
    }
}
/// <summary>
/// System.Collections.Generic.IDictionary 扩展
/// </summary>
public static class ExtSysDic {
    /// <summary>
    /// The indexer overwrites a duplicate key where Add would throw.
    /// </summary>
    public static void Put<K, V>(this IDictionary<K, V> dict, K k, V v) {
        dict[k] = v;
    }
    /// <summary>
    /// Returns default(V) for a null dictionary, a null key or a missing key, so a missing key
    /// looks the same as a stored default.
    /// </summary>
    public static V Get<K, V>(this IDictionary<K, V> dict, K k) {
        V v;
        if (dict != null && k != null && dict.TryGetValue(k, out v)) {
            return v;
        }
        return default(V);
    }
}
/// <summary>
/// System.Collections.Generic.IList 扩展
/// </summary>
public static class ExtSysList {
    /// <summary>
    /// An index outside 0..Count-1 yields default(T) instead of an exception.
    /// </summary>
    public static T Get<T>(this IList<T> list, int index) {
        if (list == null || index < 0 || index >= list.Count) {
            return default(T);
        }
        return list[index];
    }
    public static T Random<T>(this IList<T> list) {
        if (list == null || list.Count == 0) {
            return default(T);
        }
        // The integer Range excludes its max, so the index stays within 0..Count-1.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
    /// <summary>
    /// Has no null or empty guard. On an empty list Range(0, 0) returns 0, which is not a valid
    /// index.
    /// </summary>
    public static int RandomIndex<T>(this List<T> list) {
        return UnityEngine.Random.Range(0, list.Count);
    }
    public static T Last<T>(this IList<T> list) {
        if (list == null || list.Count == 0) {
            return default(T);
        }
        return list[list.Count - 1];
    }
}
/// <summary>
/// Unity:Color 扩展
/// </summary>
public static class ExtUnityColor {
    /// <summary>
    /// Reinterprets the bits as uint, so values with the top bit set, which are negative as int,
    /// still convert.
    /// </summary>
    public static Color ToColor(this int rgba) {
        return ((uint) rgba).ToColor();
    }
    /// <summary>
    /// Bytes are read as RRGGBBAA: 0xFF8000FF gives r=1, g≈0.502, b=0, a=1.
    /// </summary>
    public static Color ToColor(this uint rgba) {
        float r = ((rgba >> 24) & 0xFF) / 255f;
        float g = ((rgba >> 16) & 0xFF) / 255f;
        float b = ((rgba >> 8) & 0xFF) / 255f;
        float a = (rgba & 0xFF) / 255f;
        return new Color(r, g, b, a);
    }
}
/// <summary>
/// Unity:UI Transform扩展
/// </summary>
public static class ExtUnityTransLocal {
    public static GameObject SetLocalPos(this GameObject obj, Vector3 pos) {
        obj.transform.localPosition = pos;
        return obj;
    }
    /// <summary>
    /// Keeps the current local z.
    /// </summary>
    public static GameObject SetLocalPos(this GameObject obj, float x, float y) {
        return obj.SetLocalPos(new Vector3(x, y, obj.transform.localPosition.z));
    }
    /// <summary>
    /// Scales x and y alike and leaves z unchanged.
    /// </summary>
    public static void SetScale(this Component ui, float sxy) {
        ui.transform.localScale = new Vector3(sxy, sxy, ui.transform.localScale.z);
    }
}
public static class ExtendUI {
    /// <summary>
    /// Tweens a float from start to last and writes each step truncated to int. The returned Tween
    /// lets the caller kill or chain it.
    /// </summary>
    public static Tween AnimScore(this Text lbl, int start, int last, float duration) {
        return DOVirtual.Float(start, last, duration, value => lbl.text = ((int) value).ToString());
    }
    public static void SetText(this Text ui, string text) {
        ui.text = text;
    }
    /// <summary>
    /// Needs a RectTransform; the as-cast gives null on a plain Transform.
    /// </summary>
    public static float GetHeight(this Component ui) {
        RectTransform rt = ui.transform as RectTransform;
        return rt.rect.height;
    }
    public static void SetWidth(this Component ui, float x) {
        RectTransform rt = ui.transform as RectTransform;
        // sizeDelta.x equals the width only when the horizontal anchors are not stretched.
        rt.sizeDelta = new Vector2(x, rt.sizeDelta.y);
    }
}
public static class ExtendUnity {
    /// <summary>
    /// With worldPositionStays true the child keeps its world pose; with false it keeps its local
    /// values under the new parent.
    /// </summary>
    public static void AddActor(this Component ui, Component child, bool worldPositionStays = true) {
        child.transform.SetParent(ui.transform, worldPositionStays);
    }
    public static void AddActor(this GameObject go, Component child, bool worldPositionStays = true) {
        child.transform.SetParent(go.transform, worldPositionStays);
    }
    public static void AddActor(this Component ui, GameObject child, bool worldPositionStays = true) {
        child.transform.SetParent(ui.transform, worldPositionStays);
    }
    public static void ClearChildren(this Component ui, bool cleanUp = false) {
        Transform parent = ui.transform;
        // Walks backwards from the last child. Destroy is deferred, and cleanUp detaches first so
        // childCount drops at once.
        for (int i = parent.childCount - 1; i >= 0; i--) {
            Transform child = parent.GetChild(i);
            if (cleanUp) {
                child.SetParent(null, false);
            }
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Reads activeSelf, so it is true even when a parent is inactive.
    /// </summary>
    public static bool IsVisible(this Component ui) {
        return ui.gameObject.activeSelf;
    }
    public static void SetVisible(this Component ui, bool visible) {
        ui.gameObject.SetActive(visible);
    }
    public static void SetVisible(this GameObject go, bool visible) {
        go.SetActive(visible);
    }
    public static void SetZIndex(this Component ui, int index) {
        SetZIndex(ui.transform, index);
    }
    private static void SetZIndex(Transform transform, int index) {
        // Later siblings draw on top in UI, so a higher index raises the element.
        transform.SetSiblingIndex(index);
    }
}
