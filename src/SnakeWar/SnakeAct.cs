/*
 * Root activity that owns the food and body pools, starts the payment SDK, loads the saved skin,
 * creates the home, theme and game views, and routes the back button.
 */
using System;
using LanviVia;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeWar;

public class SnakeAct : Activity
{
	public RenderMap map;

	public Transform uiBG;

	public Transform uiShadow;

	public Transform uiParticle;

	public UIHome home;

	public UITheme theme;

	public SnakeGame game;

	public UITransition transition;

	/// <summary>
	/// Both pools are built in the constructor because the fields are readonly; NonSerialized keeps
	/// Unity from touching them.
	/// </summary>
	[System.NonSerialized]
	public readonly ObjectPool<SnakeFood> foodPool;

	[System.NonSerialized]
	public readonly ObjectPool<SnakeBody> bodyPool;

	[System.NonSerialized]
	public SnakeSkin cacheSkin;

	public Sprite[] avatar;

	public static SnakeAct Ins { get; private set; }

	public SnakeAct()
	{
		this.foodPool = new ObjectPool<SnakeFood>();
		this.bodyPool = new ObjectPool<SnakeBody>();
	}

	private void Awake()
	{
		SnakeAct.Ins = this;
	}

	protected override void OnCreate()
	{
		ValneniaBridge.InitSdk();
		ValneniaBridge.PaySuccessCB = ChargeData.PaySuccess;
		this.cacheSkin = SnakeSkin.FromJson(JsonMapper.ToObject(StorageSnake.GetCharacter()));
		this.home.OnCreate(this);
		this.theme.OnCreate(this);
		this.game.OnCreate(this);
		// Views are created first, then the theme is hidden and the home shown, so startup lands
		// on the home screen.
		this.theme.gameObject.SetActive(false);
		this.home.Show();
		SoundMgr.MusicPlay(false, ResSnake.Ins.sMusicHall);
	}

	public override void CatchBackPressed()
	{
		// Priority order: an open dialog closes first, then a running game, then the theme screen;
		// only on the bare home does the exit prompt appear.
		if (this.TopDialog() != null)
		{
			base.CatchBackPressed();
		}
		else if (this.game.status != GameStatus.Waiting)
		{
			this.game.OnBtnBack();
		}
		else if (this.theme.gameObject.activeSelf)
		{
			this.theme.OnBtnBack();
		}
		else
		{
			this.PopUpUI(ResSnake.Ins.layGameExit);
		}
	}

	// Called after every dialog closes: the home shows fresh coins, level and red dots.
	public override void OnBackPressed(bool sound = true)
	{
		if (this.home.gameObject.activeSelf)
		{
			this.home.Show();
		}
	}
}
