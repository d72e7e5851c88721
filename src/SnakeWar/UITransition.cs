/*
 * Fades the image in and runs onHide at full cover. After 0.25 s it runs onShow, after 0.15 s more
 * it fades out, and then it calls onOver. Without an image nothing runs.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeWar;

public class UITransition : MonoBehaviour
{
	public Image image;

	public void Show(Action onHide, Action onShow, Action onOver = null, float duration = 0.15f)
	{
		if (this.image)
		{
			this.image.DOFade(1f, duration).OnComplete(delegate()
			{
				if (onHide != null)
				{
					onHide();
				}
				DOTween.Sequence().AppendInterval(0.25f).AppendCallback(delegate()
				{
					if (onShow != null)
					{
						onShow();
					}
				}).AppendInterval(0.15f).AppendCallback(delegate()
				{
					// Checked because onHide may have destroyed this object, for example by
					// loading a scene.
					if (this != null && this.image != null)
					{
						this.image.DOFade(0f, duration).OnComplete(delegate()
						{
							if (onOver != null)
							{
								onOver();
							}
						});
					}
				});
			});
		}
	}
}
