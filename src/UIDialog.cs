/*
 * Base component for popup dialogs managed by an Activity. Create sets Context and finds an
 * Animator on the object or its children; Show activates the object and plays the enter animation,
 * or calls OnShown at once when there is no animator. Dismiss either sets the "AnimExit" animator
 * integer or calls OnAnimExit directly, and OnAnimExit hides the dialog, then tells
 * Context.OnBackPressed and destroys it. Context must be set before Dismiss or DismissAll run.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using LanviVia;
using SnakeWar;

public class UIDialog : MonoBehaviour
{
	/// <summary>
	/// When true, a background click through OnBGClick dismisses the dialog.
	/// </summary>
	public bool canceledOnOutside;

	[NonSerialized]
	public Animator animator;

	private readonly int AnimEnter;

	private readonly int AnimExit;

	public Activity Context
	{
		get;
		private set;
	}

	public bool IsShowing
	{
		get;
		private set;
	}

	internal void Create(Activity context)
	{
		this.OnCreate(context);
	}

	protected virtual void OnCreate(Activity context)
	{
		this.Context = context;
		this.animator = base.GetComponent<Animator>();
		if (this.animator == null)
		{
			this.animator = base.GetComponentInChildren<Animator>();
		}
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
		this.IsShowing = true;
		if (this.animator != null)
		{
			this.animator.Play(this.AnimEnter, 0, 0f);
			this.animator.Update(0f);
		}
		else
		{
			this.OnShown();
		}
	}

	public virtual void OnShown()
	{
	}

	public virtual void Dismiss()
	{
		if (this == null || base.gameObject == null)
		{
			base.enabled = false;
			return;
		}
		if (this.animator != null && this.animator.gameObject.activeInHierarchy && this.animator.enabled)
		{
			// The exit only advances when the animator's state machine reacts to this parameter;
			// the direct path runs when the animator is missing, inactive or disabled.
			this.animator.SetInteger("AnimExit", 1);
		}
		else
		{
			this.OnAnimExit(1);
		}
	}

	private void OnBGClick()
	{
		if (this.canceledOnOutside)
		{
			this.Dismiss();
		}
	}

	public virtual bool OnBackPressed()
	{
		this.Dismiss();
		// Returning true reports the back press as handled by the dialog.
		return true;
	}

	/// <summary>
	/// The dialog hides now. Context.OnBackPressed and the destroy run in GameApp's LateUpdate, or
	/// immediately without GameApp. Context must be set by OnCreate before this runs.
	/// </summary>
	public virtual void OnAnimExit(int complete)
	{
		UnityEvent value = new UnityEvent();
		value.AddListener(delegate()
		{
			this.Context.OnBackPressed(true);
			UnityEngine.Object.Destroy(base.gameObject);
		});
		if (GameApp.Instance == null)
		{
			value.Invoke();
		}
		else
		{
			GameApp.Instance.Post(value.Invoke);
		}
		// Hiding now takes the dialog out of TopDialog's search even before the queued destroy
		// runs.
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// IsShowing is cleared before dismiss runs, so repeated clicks trigger only one dismissal.
	/// </summary>
	protected void ClickDismiss(Action dismiss)
	{
		if (this.IsShowing)
		{
			this.IsShowing = false;
			dismiss();
		}
	}

	protected void ShowInter(int portal)
	{
		if (!StorageSnake.GetNoAd())
		{
			// Skipped when StorageSnake.GetNoAd() returns true; portal is passed as its decimal
			// string.
			ValneniaBridge.AdvertInterstitialShow(portal.ToString());
		}
	}

	protected void DismissAll()
	{
		// The true argument includes inactive dialogs; each is deactivated at once because Destroy
		// takes effect only at the end of the frame.
		foreach (UIDialog dlg in this.Context.DlgMgr.transform.GetComponentsInChildren<UIDialog>(true))
		{
			dlg.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(dlg.gameObject);
		}
		// Context is told once after all dialogs are removed, not once per dialog.
		this.Context.OnBackPressed(true);
	}

	protected void Shake()
	{
		// Shakes the dialog's position for ShakeTime seconds with strength ShakeStrength.
		base.transform.DOShakePosition(ShakeTime, ShakeStrength);
	}

	private const float ShakeTime = 0.3f;

	private const float ShakeStrength = 10f;
}
