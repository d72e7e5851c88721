/*
 * Holds inspector-assigned resources for the snake game: dialog prefabs, sprites, audio clips,
 * colors and materials, reached through the static Ins set in Awake. Awake also turns nickAsset
 * into the nicks array, so Ins and nicks stay unset until this component has woken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SnakeWar;

public class ResSnake : MonoBehaviour
{
	public GameObject laySkinTry;

	public GameObject layRevive;

	public GameObject laySetting;

	public GameObject layGameOver;

	public GameObject layGameExit;

	public GameObject layVideoCoin;

	public GameObject layOwnInfo;

	public GameObject layMarket;

	public GameObject layChest;

	public GameObject layTask;

	public GameObject layLvlUp;

	public GameObject laySignIn;

	public GameObject layRateUs;

	public GameObject layLang;

	public GameObject layVictory;

	public GameObject layWheel;

	public GameObject layGift;

	public GameObject layGPkg;

	public GameObject layCollect;

	public GameObject layReady;

	public Sprite spMinMapPoint;

	public Sprite spMinMapTran;

	public AudioClip sShake;

	public AudioClip sKeyAdd;

	public AudioClip sMusicHall;

	public AudioClip sMusicRoom;

	public AudioClip sFoodCandy;

	public AudioClip sFoodBottle;

	public AudioClip sTransition;

	public AudioClip sGameOver;

	public AudioClip sCoins;

	public AudioClip sCoinDui;

	public AudioClip sShrinkTip;

	public AudioClip sShrinkVictory;

	public List<Sprite> eyes;

	public List<Sprite> mouths;

	public List<Color> colors;

	public List<Sprite> bgs;

	/// <summary>
	/// Runtime-only value that Unity does not serialize, so it starts at zero rather than keeping
	/// an inspector value.
	/// </summary>
	[NonSerialized]
	public int FoodFace;

	public List<Sprite> food1;

	public List<Sprite> food2;

	public List<Sprite> food3;

	public List<Sprite> foodBots;

	public AudioClip[] sKill1to5;

	public Sprite icoTipKill;

	public Sprite icoTipTop;

	public Sprite icoTipCoin;

	public Sprite icoTipBeKill;

	public Material mAdditive;

	public Material mSpDefault;

	public Material mSpGray;

	public TextAsset nickAsset;

	public string[] nicks { get; private set; }

	public static ResSnake Ins { get; private set; }

	private void Awake()
	{
		ResSnake.Ins = this;
		// Splitting on '\n' with TrimEntries also strips a trailing '\r', and RemoveEmptyEntries
		// drops blank lines, so "Ann\r\n\nBob" gives two nicks.
		this.nicks = this.nickAsset.text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
	}
}
