/*
 * Returns a Unity random integer from min inclusive up to max exclusive, with min defaulting to 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;   // -- 使用插件

public class CommUtil {
    public static int Random(int max, int min = 0) {
        //随机工具
        return UnityEngine.Random.Range(min, max);
    }
}
