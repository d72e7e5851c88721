using UnityEngine;

/// <summary>
/// 单例
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    //实例
    public static T Ins;
    //初始化
    protected virtual void Awake()
    {
        Ins = this as T;
    }
}
