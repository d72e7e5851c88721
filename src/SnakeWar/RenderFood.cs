/*
 * Draws one SnakeFood while it is on screen: OnInCamera binds the data object, and OnOutCamera
 * unbinds it and returns the object to the food pool. Update retires the food once its
 * moveOnDieLeft time has passed and advances its birth growth. LateUpdate then moves it to the
 * food's moveHead and eases its scale towards a breathing size with DOTween. OnBeEat runs once per
 * binding; it computes the score, may start rampage events and spawns the score popup.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SnakeWar
{
	public class RenderFood : MonoBehaviour
	{
		public void OnInCamera(SnakeFood food)
		{
			this.food = food;
			this.moveOnDieHead = food.moveHead;
			this.isBeEat = false;
			this.moveOnDieTime = (float)food.moveOnDieLeft;
			this.Breathing();
		}

		public void OnOutCamera()
		{
			if (this.food != null)
			{
				this.transform.position = this.food.moveHead;
			}
			this.food = null;
			this.isBeEat = false;
			this.transform.parent = MonoPools.pools.transform;
			MonoPools.pools.spawnFood.Enqueue(base.gameObject);
		}

		public void OnBeEat(SnakeHead head, bool isCharacter)
		{
			// Repeat calls while bound are ignored, and only OnInCamera or OnOutCamera clear
			// isBeEat again.
			if (this.isBeEat)
			{
				return;
			}
			this.isBeEat = true;
			bool isMax = AttachController.Instance.isMax;
			int num;
			if (isCharacter)
			{
				num = this.food.CalculScore(true, true);
				if (num > 5 && AttachController.Instance.isRampage && SnakeGame.Ins.status == GameStatus.Playing && SnakeGame.Ins.character.isDie && SnakeData.Ins.mode != PlayMode.Timing)
				{
					AttachController.Instance.isPlayerRampage = true;
					EventDispatcher.TriggerEvent<int>(ClassicEvent.Classic_RampageShow, Mathf.FloorToInt((num - 5) * AttachController.Instance.playerRampageAddBuff));
				}
			}
			else
			{
				num = this.food.CalculScore(false, true);
				if (num > 5 && AttachController.Instance.isRampage && SnakeGame.Ins.status == GameStatus.Playing)
				{
					AttachController.Instance.isRampage = false;
					AttachController.Instance.PushAiRampage(num - 5);
				}
			}
			GameObject go;
			if (!isMax)
			{
				// One clout item is made for every two points of half the score, rounded up. For
				// num 10, i is 5 and the loop runs at 5, 3 and 1, giving three items; num 1 gives
				// none.
				int i = Mathf.FloorToInt(num * 0.5f);
				while (i > 0)
				{
					AttachController.Instance.InitItemClout(this.food, head.transform, isCharacter);
					i -= 2;
				}
				go = MonoPools.pools.SpawnFlyScore(num);
			}
			else
			{
				go = MonoPools.pools.SpawnFlySubScore();
			}
			go.transform.position = this.food.moveHead;
			if (SnakeGame.Ins.status != GameStatus.Playing)
			{
				// Outside play the popup still appears, but its number is hidden.
				go.GetComponentInChildren<Text>().enabled = false;
			}
		}

		public void OnTimeout()
		{
			// The new expiry is measured from the moveOnDieLeft captured at OnInCamera. A captured
			// 1005 at time 20 gives 15, which has already passed, so the next Update puts the food
			// out.
			this.food.moveOnDieLeft = Time.time + 1000.0 - this.moveOnDieTime;
		}

		private void Update()
		{
			if (this.food != null)
			{
				// moveOnDieLeft is an absolute Time.time deadline.
				if (this.food.moveOnDieLeft <= Time.time)
				{
					this.OnOutCamera();
					return;
				}
				if (this.food.skill == FoodSkillType.Destroy_Rectangle_BecomeSelf)
				{
					this.food.isDestroyRectUpdate = true;
				}
				if (!this.isBeEat && this.food.toFlyTime > 0L)
				{
					this.transform.position = Vector3.Lerp(this.moveOnDieHead, this.food.head, (Time.time - this.moveOnDieTime) / 0.5f);
				}
				this.BornScale((long)(Time.deltaTime * 1000f));
			}
			else
			{
				this.OnOutCamera();
			}
		}

		private void LateUpdate()
		{
			if (this.food != null && !this.isBeEat)
			{
				this.transform.position = this.food.moveHead;
				this.Breathing();
			}
		}

		private void Breathing()
		{
			this._scaleCenter = this.food.scale;
			this._scaleMin = this._scaleCenter * scaleMin;
			this._scaleMax = this._scaleCenter * scaleMax;
			// The target sweeps between 0.9 and 1.1 times the food's scale by the sine of
			// breathRandom: sin 0 gives exactly the food's scale, and sin 1 gives 1.1 times it.
			float num = this._scaleMin + (this._scaleMax - this._scaleMin) * ((Mathf.Sin(this.food.breathRandom) + 1f) / 2f);
			float num2 = Mathf.Abs(this.dieScale - num);
			// A new tween starts only when the target moves by more than 0.01, so a steady value
			// does not restart the 0.75-second tween every frame.
			if (num2 > 0.01f)
			{
				this.dieScale = num;
				base.transform.DOKill(false);
				base.transform.DOScale(new Vector3(this.dieScale, this.dieScale, this.dieScale), scaleTimeHalf);
			}
		}

		private void BornScale(long interval)
		{
			if (this.food.bornScaleLeft == 0L)
			{
				return;
			}
			// While the food grows, any breathing tween is killed each frame so it cannot fight
			// the scale set directly here.
			base.transform.DOKill(false);
			if (this.food.bornScaleLeft <= interval)
			{
				this.food.bornScaleLeft = 0L;
				base.transform.localScale = new Vector3(this._scaleCenter, this._scaleCenter, this._scaleCenter);
				return;
			}
			this.food.bornScaleLeft -= interval;
			// bornScaleLeft counts down in milliseconds, and the scale is (500 - left/2)/500 of
			// the food's scale: 300 left gives 0.7, and 0 left gives full size.
			base.transform.localScale = new Vector3(this._scaleCenter * ((500f - (float)(this.food.bornScaleLeft / 2.0)) / 500f), this._scaleCenter * ((500f - (float)(this.food.bornScaleLeft / 2.0)) / 500f), this._scaleCenter * ((500f - (float)(this.food.bornScaleLeft / 2.0)) / 500f));
		}

		public SpriteRenderer sprite;

		public SpriteRenderer bottle;

		[NonSerialized]
		public SnakeFood food;

		private bool isBeEat;

		private float moveOnDieTime;

		private Vector3 moveOnDieHead;

		public const float scaleMin = 0.9f;

		public const float scaleMax = 1.1f;

		public const float scaleTime = 1.5f;

		public const float scaleTimeHalf = 0.75f;

		private float scaleDelta;

		public const int BornTime = 300;

		private float _scaleCenter;

		private float _scaleMin;

		private float _scaleMax;

		private float dieScale;
	}
}
