/*
 * A region counts as visible while its own GameObject is active, whatever its parents' state.
 */
using UnityEngine;

namespace SnakeWar
{
	public class RenderRegion : MonoBehaviour
	{
		public bool isVisible => this.gameObject.activeSelf;
	}
}
