using System.Runtime.CompilerServices;
using UnityEngine;

namespace SnakeWar
{
	public class SnakeShield
	{
		public SnakeShield(SnakeObj snake)
		{
			this.snake = snake;
			this.render = MonoPools.pools.SpawnShield();
		}

		public void OnShowHide(bool isVisible)
		{
			if (isVisible)
			{
				this.render.OnInCamera(this.snake);
			}
			else
			{
				this.render.OnOutCamera();
			}
		}

		/// <summary>
		/// Returns the render to the shield pool and ends the snake's shield. It does nothing
		/// once already despawned.
		/// </summary>
		public void DeSpawn()
		{
			if (this.render != null)
			{
				this.snake.isShield = false;
				this.render.transform.parent = MonoPools.pools.transform;
				MonoPools.pools.spawnShield.Enqueue(this.render);
				this.snake = null;
				this.render = null;
			}
		}

		private SnakeObj snake;

		public RenderShield render;
	}
}
