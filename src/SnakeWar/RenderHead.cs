/*
 * Renders a head segment. On top of the body colouring, it sets the eye and mouth sprites from the
 * snake's skin indices, and while isMoveBreath is set it eases its scale towards the shared
 * breathing scale.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using DG.Tweening;

namespace SnakeWar
{
	public class RenderHead : RenderBody
	{
		public override void Renderer(SnakeBody body)
		{
			this.body = body;
			this.eye.sprite = ResSnake.Ins.eyes[body.snake.skin.eye];
			this.mouth.sprite = ResSnake.Ins.mouths[body.snake.skin.mouth];
			base.Renderer(body);
		}

		public override void RenderUpdate(SnakeBody body)
		{
			base.RenderUpdate(body);
		}

		/// <summary>
		/// While breathing, eases the scale towards the shared breathyScale at a rate of
		/// deltaTime * 5 per frame.
		/// </summary>
		private void Update()
		{
			if (this.isMoveBreath && this.body != null)
			{
				this.transform.localScale = Vector3.Lerp(this.transform.localScale, BreathyController.Instance.breathyScale, Time.deltaTime * 5f);
			}
		}

		/// <summary>
		/// Disabling, as when the head is pooled, clears breathing and kills its tweens, so a
		/// reused head starts still.
		/// </summary>
		private void OnDisable()
		{
			this.isMoveBreath = false;
			this.transform.DOKill(false);
		}

		public SpriteRenderer eye;

		public SpriteRenderer mouth;

		public bool isMoveBreath;

		private SnakeBody body;
	}
}
