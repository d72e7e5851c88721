/*
 * Drives the theme screen. OnCreate makes a working copy of the cached skin, switches on the
 * matching color and face toggles, and shares that copy with the preview character. Toggle changes
 * stage a choice and apply it on the character right away. ShowBuy shows the buy button while the
 * copy's color or eye differs from the cache. OnBtnBack saves the copy to the cache and storage,
 * then reloads the game scene behind a transition.
 */
using System;
using DG.Tweening;
using LanviVia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SnakeWar;

public class UITheme : MonoBehaviour
{
	public Toggle tg1;

	public Toggle tg2;

	public Toggle tg3;

	public Transform page1;

	public Transform page2;

	public Transform page3;

	public UIAtlas lblCoin;

	public Transform layModel;

	public UIButton btnBuy;

	public Transform leader;

	public Toggle[] faces;

	public Toggle[] colors;

	public ThemeBotItem[] bots;

	public CharacterTheme character;

	private SnakeAct ctx;

	private SnakeSkin skin;

	public void OnCreate(SnakeAct ctx)
	{
		this.ctx = ctx;
		SnakeGame.mySkin = ctx.cacheSkin;
		// A clone, so edits stay off the cached skin until OnBtnBack copies them back.
		this.skin = ctx.cacheSkin.Clone();
		this.colors[this.skin.currentColorIndex].isOn = true;
		this.faces[this.skin.eye].isOn = true;
		// The character keeps this same object, so its BuyTheme writes straight into this.skin,
		// which ShowBuy compares with the cache.
		this.character.SetSkin(this.skin);
		// Fills exactly ten bot items, so both bots and ctx.avatar need at least ten entries.
		for (int i = 0; i < 10; i++)
		{
			this.bots[i].Create(ctx.avatar[i]);
		}
		this.InfoUpdate();
	}

	public void Show()
	{
		this.InfoUpdate();
		this.ShowBuy();
	}

	public void InfoUpdate()
	{
		this.lblCoin.SetText(CoinEnglish.Ins.GetBankCoin(StorageSnake.GetCoin()));
	}

	public void OnToggleChange(bool value)
	{
		if (value)
		{
			this.OnBtnBack();
		}
	}

	public void OnBtnBack()
	{
		if (this.ctx)
		{
			// Cloned again so later edits on this screen cannot change the saved cache.
			this.ctx.cacheSkin = this.skin.Clone();
			StorageSnake.SetCharacter(this.ctx.cacheSkin.ToJson());
			SnakeGame.mySkin = this.ctx.cacheSkin;
		}
		this.ctx.transition.Show(delegate
		{
			SceneManager.LoadScene("SnakeWar");
		}, null);
	}

	public void OnBtnCoin()
	{
		this.layModel.gameObject.SetActive(true);
		AnaLog.ThemeBtnCoinAdd();
	}

	// Coins for one watched reward video.
	private const int VideoCoin = 100;

	public void OnBtnVideo()
	{
		ValneniaBridge.AdvertRewardShow("theme", "coin",
			delegate
			{
				if (this.ctx != null)
				{
					// The particle effect plays only when a context exists; the coins are added
					// either way.
					UIParticle.OnVideoReward(UITheme.VideoCoin, base.transform.position, this.lblCoin.label, 1);
				}
				StorageSnake.AddCoin(UITheme.VideoCoin);
				this.InfoUpdate();
			}
		);
	}

	public void OnBtnLeft()
	{
		this.SwitchPage(-1);
	}

	public void OnBtnRight()
	{
		this.SwitchPage(1);
	}

	private void SwitchPage(int step)
	{
		Toggle[] tgs = new Toggle[] { this.tg1, this.tg2, this.tg3 };
		Transform[] pages = new Transform[] { this.page1, this.page2, this.page3 };
		// Steps from whichever toggle is on. If none is on, FindIndex gives −1, so a step of 1
		// opens the first page and a step of −1 stops at the range check.
		int index = Array.FindIndex(tgs, (Toggle t) => t.isOn) + step;
		if (index < 0 || index >= tgs.Length)
		{
			return;
		}
		tgs[index].isOn = true;
		for (int i = 0; i < pages.Length; i++)
		{
			pages[i].gameObject.SetActive(i == index);
		}
	}

	public void OnBtnBuy()
	{
		AnaLog.ThemeBtnBuy();
		// Saving and the scene change start before BuyTheme applies the staged choice.
		this.OnBtnBack();
		this.character.BuyTheme();
	}

	public void OnColorValueChange(bool value)
	{
		if (value)
		{
			// The index of the toggle now on serves as both the color index and the body index.
			this.character.AddColor(Array.FindIndex(this.colors, (Toggle t) => t.isOn));
			this.character.BuyTheme();
			this.ShowBuy();
		}
		this.InfoUpdate();
	}

	public void OnEyeMouthValueChange(bool value)
	{
		if (value)
		{
			this.character.AddEyeMouth(Array.FindIndex(this.faces, (Toggle t) => t.isOn));
			this.character.BuyTheme();
			this.ShowBuy();
		}
		this.InfoUpdate();
	}

	private void ShowBuy()
	{
		// Mouth differences do not affect the button.
		this.btnBuy.gameObject.SetActive(this.skin.currentColorIndex != this.ctx.cacheSkin.currentColorIndex || this.skin.eye != this.ctx.cacheSkin.eye);
	}

	public void OnBtnRevoke()
	{
		AnaLog.ThemeBtnRevoke();
		// The active page decides what is revoked: color on page 3, the eye otherwise.
		if (this.page3.gameObject.activeSelf)
		{
			this.skin.currentColorIndex = this.ctx.cacheSkin.currentColorIndex;
			this.character.RevokeColor();
			this.colors[this.skin.currentColorIndex].isOn = true;
		}
		else
		{
			this.skin.eye = this.ctx.cacheSkin.eye;
			this.character.RevokeEyeMouth();
			this.faces[this.skin.eye].isOn = true;
		}
		this.btnBuy.gameObject.SetActive(false);
	}
}
