using DG.Tweening;
using UnityEngine;

public class ToastMgr : MonoBehaviour
{
    /// <summary>
    /// 当前实例
    /// </summary>
    public static ToastMgr Instance { get; private set; }

    /// <summary>
    /// 唤醒
    /// </summary>
    void Awake()
    {
        Instance = this;
    }
}
