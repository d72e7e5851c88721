/*
 * Keeps a pooled death-breath effect on the position and rotation of its food every frame, and
 * returns itself to the spawnDieBreath pool once that food reference is gone.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace SnakeWar
{
	public class RenderDieBreath : MonoBehaviour
	{
		private void Update()
		{
			if (this.food != null)
			{
				this.transform.position = this.food.transform.position;
				this.transform.eulerAngles = this.food.transform.eulerAngles;
			}
			else
			{
				base.enabled = false;
				this.food = null;
				this.transform.parent = MonoPools.pools.transform;
				MonoPools.pools.spawnDieBreath.Enqueue(base.gameObject);
			}
		}

		[NonSerialized]
		public RenderFood food;
	}
}
