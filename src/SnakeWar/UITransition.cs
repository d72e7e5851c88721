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
				Action onHide2 = onHide;
				if (onHide2 != null)
				{
					onHide2();
				}
				DOTween.Sequence().AppendInterval(0.25f).AppendCallback(delegate()
				{
					Action onShow2 = onShow;
					if (onShow2 != null)
					{
						onShow2();
					}
				}).AppendInterval(0.15f).AppendCallback(delegate()
				{
					if (this != null && this.image != null)
					{
						this.image.DOFade(0f, duration).OnComplete(delegate()
						{
							Action onOver2 = onOver;
							if (onOver2 != null)
							{
								onOver2();
							}
						});
					}
				});
			});
		}
	}
}
