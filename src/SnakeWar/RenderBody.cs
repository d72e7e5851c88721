using System.Runtime.CompilerServices;
using UnityEngine;

namespace SnakeWar
{
	public class RenderBody : MonoBehaviour
	{
		/// <summary>
		/// Records the sprite colour at bind time. Overrides call base so this still happens.
		/// </summary>
		public virtual void Renderer(SnakeBody body)
		{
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
