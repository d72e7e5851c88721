/*
 * Extension methods on MonoPools that take a ready-made object from one of its named pools with
 * SpawnX, parent it under the pools' own transform and dress it for its use. Score popups get
 * formatted text, bottles and food get sprites by FoodId, snake segments get colour and skin, and
 * death-breath effects are attached to a food. The pool is picked by a switch on FoodId or
 * FoodType, and a fallback pool covers any value no case names. Nothing is given back here;
 * RenderFood, RenderDieBreath and SnakeShield enqueue their objects back into MonoPools when they
 * are done.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeWar
{
	public static class MonoPoolSnake
	{
		public static GameObject SpawnFlyScore(this MonoPools pools, int score)
		{
			// The popup's child named Score must hold a Text, and the number is shown as
			// CoinEnglish.GetBankCoin formats it rather than as raw digits.
			GameObject go = pools.spawnFlyScore.SpawnX(pools.transform);
			go.transform.Find("Score").GetComponent<Text>().text = CoinEnglish.Ins.GetBankCoin(score);
			return go;
		}

		public static GameObject SpawnFlySubScore(this MonoPools pools)
		{
			// Takes no score, so no number is written; RenderFood.OnBeEat uses this popup when the
			// attach controller reports isMax.
			return pools.spawnFlySubScore.SpawnX(pools.transform);
		}

		public static GameObject SpawnDieFlyScore(this MonoPools pools, int score)
		{
			GameObject go = pools.spawnDieFlyScore.SpawnX(pools.transform);
			// Unlike SpawnFlyScore, this writes to the first Text found anywhere under the popup,
			// not to a child named Score.
			go.GetComponentInChildren<Text>().text = CoinEnglish.Ins.GetBankCoin(score);
			return go;
		}

		public static GameObject SpawnMinBottle(this MonoPools pools, FoodId bot)
		{
			GameObject result;
			// Classic and Digestive bottles with the same number share one pool, and only the
			// sprite set below tells them apart.
			switch (bot)
			{
			case FoodId.ClassicMinBottle1:
				result = pools.spawnBottle1.SpawnX(pools.transform);
				break;
			case FoodId.ClassicMinBottle2:
				result = pools.spawnBottle2.SpawnX(pools.transform);
				break;
			case FoodId.ClassicMinBottle3:
				result = pools.spawnBottle3.SpawnX(pools.transform);
				break;
			case FoodId.ClassicMinBottle4:
				result = pools.spawnBottle4.SpawnX(pools.transform);
				break;
			case FoodId.ClassicMinBottle5:
				result = pools.spawnBottle5.SpawnX(pools.transform);
				break;
			case FoodId.ClassicMinBottle6:
				result = pools.spawnBottle6.SpawnX(pools.transform);
				break;
			case FoodId.ClassicMinBottle7:
				result = pools.spawnBottle7.SpawnX(pools.transform);
				break;
			case FoodId.DigestiveMinBottle1:
				result = pools.spawnBottle1.SpawnX(pools.transform);
				break;
			case FoodId.DigestiveMinBottle2:
				result = pools.spawnBottle2.SpawnX(pools.transform);
				break;
			case FoodId.DigestiveMinBottle3:
				result = pools.spawnBottle3.SpawnX(pools.transform);
				break;
			case FoodId.DigestiveMinBottle4:
				result = pools.spawnBottle4.SpawnX(pools.transform);
				break;
			case FoodId.DigestiveMinBottle5:
				result = pools.spawnBottle5.SpawnX(pools.transform);
				break;
			case FoodId.DigestiveMinBottle6:
				result = pools.spawnBottle6.SpawnX(pools.transform);
				break;
			case FoodId.DigestiveMinBottle7:
				result = pools.spawnBottle7.SpawnX(pools.transform);
				break;
			// Any FoodId not listed, including ids that are not bottles, falls back to the first
			// bottle pool.
			default:
				result = pools.spawnBottle1.SpawnX(pools.transform);
				break;
			}
			// The sprite always comes from the id passed in, so a bottle drawn from the fallback
			// pool still shows the sprite for bot.
			result.GetComponent<SpriteRenderer>().sprite = SnakeSkinUtils.GetMinBottle(bot);
			return result;
		}

		public static RenderFood SpawnFood(this MonoPools pools, FoodId fid, FoodType ft)
		{
			RenderFood component;
			// Each food family has its own prefab pool: fruits, classic and digestive food share
			// spawnFood1, while UFO, meteorite, balloon, football, planet, cube and lollipop use
			// spawnFood2 to spawnFood8 in that order.
			switch (fid)
			{
			case FoodId.Classic1_Green:
			case FoodId.Classic2_Pink:
			case FoodId.Classic3_Blue:
			case FoodId.Classic4_Orange:
			case FoodId.Fruits1_Melon:
			case FoodId.Apple:
			case FoodId.Fruits3_Peach:
			case FoodId.Fruits4_Pear:
			case FoodId.Fruits5_Grape:
			case FoodId.Fruits6_Avocado:
			case FoodId.Fruits7_Banana:
			case FoodId.Digestive1_Green:
			case FoodId.Digestive2_Red:
			case FoodId.Digestive3_Blue:
			case FoodId.Digestive4_Orange:
				component = pools.spawnFood1.SpawnX(pools.transform).GetComponent<RenderFood>();
				break;
			case FoodId.UFO1_Yellow:
			case FoodId.UFO2_Magenta:
			case FoodId.UFO3_Green:
			case FoodId.UFO4_Orange:
				component = pools.spawnFood2.SpawnX(pools.transform).GetComponent<RenderFood>();
				break;
			case FoodId.Meteorite1_Brown:
			case FoodId.Meteorite2_Stone1:
			case FoodId.Meteorite3_Stone2:
			case FoodId.Meteorite4_Ice1:
			case FoodId.Meteorite5_Ice2:
			case FoodId.Meteorite6_Ice3:
			case FoodId.Meteorite7_Rock:
				component = pools.spawnFood3.SpawnX(pools.transform).GetComponent<RenderFood>();
				break;
			case FoodId.Balloon1_Red:
			case FoodId.Balloon2_Yellow:
			case FoodId.Balloon3_Blue:
			case FoodId.Balloon4_Green:
				component = pools.spawnFood4.SpawnX(pools.transform).GetComponent<RenderFood>();
				break;
			case FoodId.Football1_Orange:
			case FoodId.Football2_Red:
			case FoodId.Football3_Yellow:
			case FoodId.Football4_Green:
				component = pools.spawnFood5.SpawnX(pools.transform).GetComponent<RenderFood>();
				break;
			case FoodId.Planet1_Sun:
			case FoodId.Planet2_Jupiter:
			case FoodId.Planet3_Neptune:
			case FoodId.Planet4_Mars:
				component = pools.spawnFood6.SpawnX(pools.transform).GetComponent<RenderFood>();
				break;
			case FoodId.Cube1_Cube:
			case FoodId.Cube2_Ball:
			case FoodId.Cube3_Cone:
			case FoodId.Cube4_Pyramid:
			case FoodId.Cube5_Cylinder:
				component = pools.spawnFood7.SpawnX(pools.transform).GetComponent<RenderFood>();
				break;
			case FoodId.Lolipop1_YR:
			case FoodId.Lolipop2_RP:
			case FoodId.Lolipop3_PB:
			case FoodId.Lolipop4_BG:
			case FoodId.Lolipop5_GY:
				component = pools.spawnFood8.SpawnX(pools.transform).GetComponent<RenderFood>();
				break;
			default:
				// Ids outside every family also use spawnFood1, and ft does not change which pool
				// is taken.
				if (ft == FoodType.FoodExtra0 || ft == FoodType.FoodExtra1)
				{
					component = pools.spawnFood1.SpawnX(pools.transform).GetComponent<RenderFood>();
				}
				else
				{
					component = pools.spawnFood1.SpawnX(pools.transform).GetComponent<RenderFood>();
				}
				break;
			}
			component.sprite.sprite = SnakeSkinUtils.GetFoodSkin(fid);
			// A nonzero equipped skin set gives every food that set's bottle; only at 0 does each
			// food show the bottle for its own id.
			if (SkinManager.Instance.equipedSkinSet != 0)
			{
				component.bottle.sprite = SnakeSkinUtils.GetMinBottle(SkinManager.Instance.equipedSkinSet);
			}
			else
			{
				component.bottle.sprite = SnakeSkinUtils.GetMinBottle(fid);
			}
			return component;
		}

		public static RenderDieBreath SpawnDieBreath(this MonoPools pools, RenderFood food)
		{
			RenderDieBreath component = pools.spawnDieBreath.SpawnX(pools.transform).GetComponent<RenderDieBreath>();
			// Enabled again because RenderDieBreath disables itself when its food is gone and it
			// returns to the pool.
			component.enabled = true;
			component.food = food;
			// Placed on the food now, so it does not appear for a frame at its pooled position
			// before its own Update starts following the food.
			component.transform.position = food.transform.position;
			return component;
		}

		/// <summary>
		/// Element0 to Element6 map to their own body pools, and any other type uses spawnBody0 (a head, spawnHead).
		/// Renderer runs before the skin is applied; the skin is read only when body.hasSkin is
		/// set.
		/// </summary>
		public static RenderBody SpawnSnakeBody(this MonoPools pools, SnakeBody body, SnakeSkin skin)
		{
			GameObject gameObject;
			switch (body.type)
			{
			case FoodType.Element0:
				gameObject = pools.spawnBody0.SpawnX(pools.transform);
				break;
			case FoodType.Element1:
				gameObject = pools.spawnBody1.SpawnX(pools.transform);
				break;
			case FoodType.Element2:
				gameObject = pools.spawnBody2.SpawnX(pools.transform);
				break;
			case FoodType.Element3:
				gameObject = pools.spawnBody3.SpawnX(pools.transform);
				break;
			case FoodType.Element4:
				gameObject = pools.spawnBody4.SpawnX(pools.transform);
				break;
			case FoodType.Element5:
				gameObject = pools.spawnBody5.SpawnX(pools.transform);
				break;
			case FoodType.Element6:
				gameObject = pools.spawnBody6.SpawnX(pools.transform);
				break;
			default:
				gameObject = (body.isHead ? pools.spawnHead : pools.spawnBody0).SpawnX(pools.transform);
				break;
			}
			RenderBody component = gameObject.GetComponent<RenderBody>();
			component.Renderer(body);
			if (body.hasSkin)
			{
				// The skin's sprite and scale replace the prefab's, while the colour that Renderer
				// set on the SpriteRenderer stays.
				component.render.sprite = skin.sprite;
				component.render.transform.localScale = skin.scale;
			}
			return component;
		}

		public static RenderShield SpawnShield(this MonoPools pools)
		{
			// Returns the RenderShield component, which SnakeShield holds and later enqueues back
			// into the shield pool.
			return pools.spawnShield.SpawnX(MonoPools.pools.transform).GetComponent<RenderShield>();
		}

		public static Transform SpawnFxCoin(this MonoPools pools)
		{
			Transform transform = pools.spawnFxCoin.SpawnX(pools.transform).GetComponent<Transform>();
			// The coin effect always starts at world point (0, 4), wherever the pools object sits.
			transform.position = new Vector3(0f, 4f);
			return transform;
		}

		private static readonly Color alpha = new Color(1f, 1f, 1f, 0f);
	}
}
