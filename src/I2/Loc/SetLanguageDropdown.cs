/*
 * Fills the attached Dropdown with the known language names when the component is enabled and
 * selects the entry that matches the current language. From then on it sets
 * LocalizationManager.CurrentLanguage from whichever entry the user picks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage Dropdown")]
	public class SetLanguageDropdown : MonoBehaviour
	{
		private void OnEnable()
		{
			LocalizationManager.LocalizeAll(false);
			Dropdown component = base.GetComponent<Dropdown>();
			// In the editor the options are always rebuilt, while in Play mode a list that is
			// already filled is kept as it is.
			if (!Application.isPlaying)
			{
				component.options.Clear();
			}
			if (component.options.Count == 0)
			{
				List<string> allLanguages = LocalizationManager.GetAllLanguages(true);
				if (allLanguages != null)
				{
					for (int i = 0; i < allLanguages.Count; i++)
					{
						component.options.Add(new Dropdown.OptionData
						{
							text = allLanguages[i]
						});
					}
					component.RefreshShownValue();
				}
			}
			// FindIndex gives -1 when no option text equals the current language; OnValueChanged
			// then ignores that index.
			component.value = component.options.FindIndex((Dropdown.OptionData o) => o.text == LocalizationManager.CurrentLanguage);
			// Removing before adding keeps a single subscription when the component is disabled
			// and enabled again.
			component.onValueChanged.RemoveListener(this.OnValueChanged);
			component.onValueChanged.AddListener(this.OnValueChanged);
			this.OnValueChanged(component.value);
		}

		private void OnValueChanged(int index)
		{
			Dropdown component = base.GetComponent<Dropdown>();
			if (0 <= index && index < component.options.Count)
			{
				LocalizationManager.CurrentLanguage = component.options[index].text;
			}
		}
	}
}
