/*
 * Keeps at most one toast: the first Show instantiates the "MsgToast" prefab under
 * ToastMgr.Instance, and later calls only replace its text.
 */
using UnityEngine;

public class ToastUtil
{

    private static UIToast current;

    /// <summary>
    /// 展示
    /// </summary>
    /// <param name="msg"></param>
    public static void Show(string msg)
    {
        // Unity's destroyed-object check is false once the old toast is destroyed, so a fresh one
        // is built.
        if (!current)
        {
            var pre = Resources.Load<UIToast>("MsgToast");
            current = GameObject.Instantiate(pre);
            current.transform.SetParent(ToastMgr.Instance.transform);
            current.transform.SetAsLastSibling();
        }

        current.SetLabel(msg);
    }

    /// <summary>
    /// 取消
    /// </summary>
    public static void Cancel()
    {
        if (current) current.Destroy();
    }
}
