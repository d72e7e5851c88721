using System;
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

	[System.NonSerialized]
	public readonly ObjectPool<SnakeFood> foodPool;

	[System.NonSerialized]
	public readonly ObjectPool<SnakeBody> bodyPool;

	public static SnakeAct Ins { get; private set; }
}
