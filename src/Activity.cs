/*
 * Base screen component that hosts stacked UIDialogs under the DlgMgr container and forwards Unity
 * lifecycle messages to empty virtual hooks: Start calls OnCreate, pause and focus changes call
 * the matching pause/resume and focus/unfocus hooks. The Escape key goes through CatchBackPressed
 * to the topmost active dialog. PopUpUI builds a dialog in a fixed order: instantiate, parent,
 * Create, then Show.
 */
using UnityEngine;

public abstract class Activity : MonoBehaviour
{
	public GameObject DlgMgr;

	protected virtual void OnCreate()
	{
	}

	public void AddDlg(UIDialog dlg)
	{
		// SetParent keeps world position; the container's local position and scale are then reset
		// to zero and one.
		dlg.transform.SetParent(this.DlgMgr.transform);
		this.DlgMgr.GetComponent<RectTransform>().localPosition = Vector3.zero;
		this.DlgMgr.GetComponent<RectTransform>().localScale = Vector3.one;
	}

	public virtual void CatchBackPressed()
	{
		UIDialog dlg = this.TopDialog();
		if (dlg != null)
		{
			dlg.OnBackPressed();
		}
	}

	/// <summary>
	/// Walks children last to first, since later siblings draw on top; with children [A active, B
	/// inactive] it returns A, and it returns null for an empty container.
	/// </summary>
	public UIDialog TopDialog()
	{
		for (int i = this.DlgMgr.transform.childCount - 1; i >= 0; i--)
		{
			UIDialog dlg = this.DlgMgr.transform.GetChild(i).GetComponent<UIDialog>();
			if (dlg != null && dlg.gameObject.activeSelf)
			{
				return dlg;
			}
		}
		return null;
	}

	public UIDialog PopUpUI(GameObject prefab)
	{
		UIDialog dlg = Object.Instantiate(prefab).GetComponent<UIDialog>();
		this.AddDlg(dlg);
		// Create must run before Show because it sets the dialog's Context and animator.
		dlg.Create(this);
		dlg.Show();
		return dlg;
	}

	/// <summary>
	/// Called by UIDialog after a dialog closes; empty by default.
	/// </summary>
	public virtual void OnBackPressed(bool sound = true)
	{
	}

	protected virtual void OnAppPause()
	{
	}

	protected virtual void OnAppResume()
	{
	}

	protected virtual void OnAppFocus()
	{
	}

	protected virtual void OnAppUnFocus()
	{
	}

	private void Start()
	{
		this.OnCreate();
	}

	/// <summary>
	/// Subclasses overriding Update must call base to keep Escape, which is also Unity's Android
	/// back key, routed to dialogs.
	/// </summary>
	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			this.CatchBackPressed();
		}
	}

	public void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus)
		{
			this.OnAppFocus();
		}
		else
		{
			this.OnAppUnFocus();
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			this.OnAppPause();
		}
		else
		{
			this.OnAppResume();
		}
	}
}
