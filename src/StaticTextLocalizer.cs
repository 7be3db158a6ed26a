/*
 * Keeps the sibling TMP text showing the localized value of localizationKey, refreshing it
 * whenever StringChanged fires. MaybeInitialize sets up only once, so other code can call it
 * before Awake without subscribing twice.
 */
using UnityEngine;
using UnityEngine.Localization;

[RequireComponent(typeof(TMPro.TMP_Text))]
public class StaticTextLocalizer : MonoBehaviour {
	public string localizationKey;

	private LocalizedString localizedString;
	private TMPro.TMP_Text text;
	private bool isInitialized;

	public void MaybeInitialize() {
		if (isInitialized) return;
		isInitialized = true;
		text = GetComponent<TMPro.TMP_Text>();
		localizedString = LocalizationHelper.GetLocalizedStringObject(localizationKey);
		localizedString.StringChanged += UpdateString;
		// Sets the text right away instead of waiting for the first change event.
		UpdateString(localizedString.GetLocalizedString());
	}
	
	void Awake() {
		MaybeInitialize();
	}
	
	void OnDestroy() {
		localizedString.StringChanged -= UpdateString;
	}

	private void UpdateString(string s) {
		text.text = s;
	}
}
