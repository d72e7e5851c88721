/*
 * Component that switches the active localization language to the name held in _Language when
 * ApplyLanguage runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage Button")]
	public class SetLanguage : MonoBehaviour
	{
		public string _Language;

		private void OnClick()
		{
			this.ApplyLanguage();
		}

		public void ApplyLanguage()
		{
			if (string.IsNullOrEmpty(this._Language))
			{
				return;
			}
			// Outside Play mode the current language is left unchanged.
			if (Application.isPlaying)
			{
				LocalizationManager.CurrentLanguage = this._Language;
			}
		}
	}
}
