/*
 * A UI item that shows the sprite it is given in its icon image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SnakeWar;

public class ThemeBotItem : MonoBehaviour
{
	public Image icon;

	public void Create(Sprite s)
	{
		this.icon.sprite = s;
	}
}
