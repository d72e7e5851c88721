/*
 * Previews a snake skin on a set of body images. Awake collects the child images once, the Add
 * methods stage body, eye and mouth indices in the charge fields, and BuyTheme copies them into
 * the held SnakeSkin and redraws. Each added color index is recorded so RevokeColor can hide those
 * bodies again. Every physics step moves the bodies and has TurnDir ease the direction toward a
 * target angle, then rotate the first body's child to match. SetSkin should run after Awake,
 * because Awake replaces the skin with a new one.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace SnakeWar;

public class CharacterTheme : MonoBehaviour
{
	private void Awake()
	{
		this.skin = new SnakeSkin();
		// Every direct child is expected to carry an Image, and its list position is the color
		// index used by chargeBody, AddColor and SetTheme.
		for (int i = 0; i < base.transform.childCount; i++)
		{
			this.bodies.Add(base.transform.GetChild(i).GetComponent<Image>());
		}
	}

	public void SetSkin(SnakeSkin skin)
	{
		this.skin = skin;
		// Only stages the indices; nothing is redrawn until BuyTheme or FixedUpdate reads them.
		this.chargeBody = skin.currentColorIndex;
		this.chargeEye = skin.eye;
		this.chargeMouth = skin.mouth;
	}

	public void AddColor(int index)
	{
		this.chargeBody = index;
		// Recorded so RevokeColor can later hide every body switched on here.
		this.deltaColor.Add(index);
		this.bodies[index].gameObject.SetActive(true);
	}

	public void AddEyeMouth(int index)
	{
		this.chargeEye = index;
		int alpha = (int)Mathf.Floor(Random.value * 1f);
		this.deltaEyeMouth.Add(alpha);
		this.eye.sprite = ResSnake.Ins.eyes[index];
		// Only face 0 also refreshes the mouth, and it uses the mouth stored in the skin rather
		// than a staged value.
		if (index == 0)
		{
			int alpha2 = (int)Mathf.Floor(Random.value * 1f);
			this.deltaEyeMouth.Add(alpha2);
			this.mouth.sprite = ResSnake.Ins.mouths[this.skin.mouth];
		}
	}

	private void SetTheme()
	{
		int num = this.chargeBody;
		Color color = ResSnake.Ins.colors[num];
		this.bodies[num].gameObject.SetActive(true);
		this.bodies[num].color = color;
		// Each body's first child is switched off so that, after the next line, only the selected
		// body shows it.
		foreach (Image image in this.bodies)
		{
			image.transform.GetChild(0).gameObject.SetActive(false);
		}
		this.bodies[num].transform.GetChild(0).gameObject.SetActive(true);
	}

	public void BuyTheme()
	{
		this.skin.currentColorIndex = this.chargeBody;
		this.skin.eye = this.chargeEye;
		this.skin.mouth = this.chargeMouth;
		int num = this.chargeBody;
		this.SetTheme();
		// After clearing, the choices just bought can no longer be revoked.
		this.deltaColor.Clear();
		this.deltaEyeMouth.Clear();
		if (this.hmDir > 0f)
		{
			this.TurnDir();
		}
		this.bodies[num].transform.localScale = Vector3.one;
		// Fades the selected body out. On completion it restores alpha 1 on the body and all its
		// child images, inactive ones included, then hides it, so a later SetActive(true) shows it
		// opaque.
		this.bodies[num].DOFade(0f, 0.25f).OnComplete(delegate()
		{
			Image[] componentsInChildren = this.bodies[num].GetComponentsInChildren<Image>(true);
			foreach (Image image in componentsInChildren)
			{
				image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
			}
			this.bodies[num].gameObject.SetActive(false);
		});
		this.eye.sprite = ResSnake.Ins.eyes[this.chargeEye];
		this.mouth.sprite = ResSnake.Ins.mouths[this.skin.mouth];
	}

	public void RevokeColor()
	{
		int num = this.deltaColor.Count;
		// Walks from the end so that RemoveAt never shifts an index still to be visited.
		while (num-- > 0)
		{
			this.bodies[this.deltaColor[num]].gameObject.SetActive(false);
			this.deltaColor.RemoveAt(num);
		}
	}

	public void RevokeEyeMouth()
	{
		int num = this.deltaEyeMouth.Count;
		while (num-- > 0)
		{
			if (num != 0)
			{
				this.deltaEyeMouth.Remove(0);
			}
		}
	}

	private void FixedUpdate()
	{
		this.MoveBody();
		this.TurnDir();
	}

	private void MoveBody()
	{
		Transform child = this.bodies[this.chargeBody].transform.GetChild(0);
		// The growth factor comes from the selected body's child scale: a scale of 1 gives 0.5 and
		// a scale of 2 gives 0, so a larger child moves more slowly.
		float num = (2f - child.localScale.x) / 2f;
		float num2 = 0.16129036f * num * this.speed * Time.fixedDeltaTime * this.direction.x;
		float num3 = 0.16129033f * num * this.speed * Time.fixedDeltaTime * this.direction.y;
		Vector3 offset = new Vector3(num2, num3);
		float num4 = this.bodies.Count;
		float num5 = 0f;
		for (int i = 0; i < this.bodies.Count; i++)
		{
			Image image = this.bodies[i];
			Vector3 velocity = Vector3.zero;
			// num5 grows by the body count on each pass, so num6 equals i. With 4 bodies and i =
			// 3, num7 is 0.5 and num8 is 0.5 − 3 = −2.5.
			float num6 = num5 / num4;
			float num7 = (i - 1) / num4;
			num7 = ((num7 < 0f) ? 0f : num7);
			float d = (num6 < num7) ? 1f : 0f;
			float num8 = num7 - num6;
			float num9 = 0f;
			// The selected body gets no offset and a target scale of 1 plus the growth factor, for
			// example 1.5 when its child has scale 1.
			if (i == this.chargeBody)
			{
				d = 0f;
				num8 = 0f;
				num9 = 1f;
			}
			// velocity is a fresh zero on every pass, so SmoothDamp carries no momentum between
			// frames.
			image.transform.localScale = Vector3.SmoothDamp(image.transform.localScale, new Vector3(1f + num9 * num, 1f + num9 * num), ref velocity, 0.25f);
			image.transform.position += offset * d;
			// The smooth time grows with the body's scale and shrinks as the growth factor rises:
			// scale 1 with factor 0.5 gives 0.002 + 0.06 = 0.062 seconds.
			image.transform.position = Vector3.SmoothDamp(image.transform.position - offset * num8, image.transform.position, ref velocity, image.transform.localScale.x * 0.001f / num + 0.06f);
			num5 += num4;
		}
	}

	private void TurnDir()
	{
		float num = this.speed / 45f;
		// Each call closes 20% of the remaining gap to targetAngle, which is read in radians
		// because Cos and Sin take radians.
		this.hmDir = Mathf.Lerp(this.hmDir, this.targetAngle, 0.2f);
		Vector3 a = new Vector3(Mathf.Cos(this.hmDir) * 1f, Mathf.Sin(this.hmDir));
		this.direction = Vector3.Lerp(this.direction, a.normalized, 0.2f).normalized;
		float num2 = 0.16129036f * num * 50f * Time.fixedDeltaTime * this.direction.x;
		float num3 = 0.16129033f * num * 50f * Time.fixedDeltaTime * this.direction.y;
		// The y step is negated, so the child's z rotation mirrors the movement angle across the x
		// axis.
		float z = Mathf.Atan2(-num3, num2) * Mathf.Rad2Deg;
		this.bodies[0].transform.GetChild(0).eulerAngles = new Vector3(0f, 0f, z);
	}

	private SnakeSkin skin;

	private readonly List<Image> bodies = new List<Image>();

	public Image eye;

	public Image mouth;

	public UIButton btnBuy;

	private readonly List<int> deltaColor = new List<int>();

	private readonly List<int> deltaEyeMouth = new List<int>();

	private int chargeBody;

	private int chargeEye;

	private int chargeMouth;

	private float hmDir;

	private float speed;

	private Vector3 direction;

	private float targetAngle;
}
