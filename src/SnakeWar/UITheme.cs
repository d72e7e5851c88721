using DG.Tweening;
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
		ctx.playerSkin = ctx.cacheSkin;
		this.skin = ctx.cacheSkin;
		this.colors[this.skin.currentColorIndex].isOn = true;
		this.faces[this.skin.currentEyeColorIndex].isOn = true;
		this.character.SetSkin(this.skin);
		for (int i = 0; i < 10; i++)
		{
			this.bots[i].Create(ctx.avatar[i]);
		}
		this.InfoUpdate();
	}

	public void Show()
	{
		this.InfoUpdate();
	}

	public void InfoUpdate()
	{
		base.transform.Find("buttons/cion/text").GetComponent<UICoin>().UpdateCoin();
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
			this.ctx.cacheSkin = this.skin.Clone();
		}
		this.ctx.PlayOutStage(delegate
		{
			SceneManager.LoadScene("SnakeWar");
		});
	}

	public void OnBtnCoin()
	{
		this.layModel.gameObject.SetActive(true);
	}

	public void OnBtnVideo()
	{
		VideoSwitcher.ShowReward(new global::VideoSwitcher.ShowRewardParams
		{
			onSuccess = delegate(object value)
			{
				GameData.DirectlyAddCoin(DataManager.Config.coinWithVideoCount);
				if (this.ctx != null)
				{
					this.ctx.coinController.ShowCoins(base.transform.position, "numText");
				}
				this.InfoUpdate();
			}
		});
	}

	public void OnBtnLeft()
	{
	}

	public void OnBtnRight()
	{
	}

	public void OnBtnBuy()
	{
		this.OnBtnBack();
		this.character.BuyTheme();
	}

	public void OnColorValueChange(bool value)
	{
		if (value)
		{
			this.character.BuyTheme();
		}
		this.InfoUpdate();
	}

	public void OnEyeMouthValueChange(bool value)
	{
		if (value)
		{
			this.character.BuyTheme();
		}
		this.InfoUpdate();
	}

	public void OnBtnRevoke()
	{
		if (this.page3.gameObject.activeSelf)
		{
			this.character.RevokeColor();
			this.colors[this.skin.currentColorIndex].isOn = true;
		}
		else
		{
			this.character.RevokeEyeMouth();
			this.faces[this.skin.currentEyeColorIndex].isOn = true;
		}
		this.btnBuy.gameObject.SetActive(false);
	}
}
