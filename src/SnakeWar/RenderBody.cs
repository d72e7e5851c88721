using System.Runtime.CompilerServices;
using UnityEngine;

namespace SnakeWar
{
	public class RenderBody : MonoBehaviour
	{
		/// <summary>
		/// Colours the sprite in its snake's skin and records that colour. Overrides call base so this
		/// still happens.
		/// </summary>
		public virtual void Renderer(SnakeBody body)
		{
			this.render.color = ResSnake.Ins.colors[body.snake.skin.currentColorIndex];
			this.originC = this.render.color;
		}

		public virtual void RenderUpdate(SnakeBody body)
		{
			this.transform.position = body.position;
		}

		public SpriteRenderer render;

		private Color originC;

		private Vector3 localScale;
	}
}
