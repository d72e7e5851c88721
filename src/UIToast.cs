using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIToast : MonoBehaviour
{
    /// <summary>
    /// 文本
    /// </summary>
    public Text label;
    /// <summary>
    /// 画布
    /// </summary>
    public CanvasGroup canvas;

    /// <summary>
    /// 补间动画
    /// </summary>
    [NonSerialized]
    public Tween tween;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="label"></param>
    public void SetLabel(string label)
    {
        this.label.text = label.Trim();
    }

    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        transform.DOLocalMove(new Vector3(0, 200, 0), 1f);
        tween = canvas.DOFade(0, 2.0f)
           .OnComplete(() => Destroy());
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void Destroy()
    {
        if (tween != null)
        {
            tween.Kill();
        }
        Destroy(gameObject);
    }
}
