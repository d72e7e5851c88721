using System.Runtime.CompilerServices;
using UnityEngine;

namespace SnakeWar
{
	public class RenderShield : MonoBehaviour
	{
		public void OnInCamera(SnakeObj follower)
		{
			this.follower = follower;
		}

		public void OnOutCamera()
		{
			this.follower = null;
		}

		/// <summary>
		/// Snaps to the head. Once the snake is dead, it keeps its last position.
		/// </summary>
		private void NodeSync()
		{
			if (this.follower.isDie)
			{
				return;
			}
			this.transform.position = this.follower.head.position;
		}

		/// <summary>
		/// LateUpdate follows the node after the snake has moved this frame, and only while a
		/// follower is set.
		/// </summary>
		private void LateUpdate()
		{
			if (this.follower != null)
			{
				this.NodeSync();
			}
		}

		public SpriteRenderer render;

		private SnakeObj follower;
	}
}
