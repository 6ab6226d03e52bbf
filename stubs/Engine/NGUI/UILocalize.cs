// Stands in for NGUI's UILocalize: sets the UILabel on its object to the localized text of its key, on enable and
// whenever the language changes.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	void Awake()
	{
		Localization.onLocalize += OnLocalize;
	}

	void OnEnable()
	{
		OnLocalize();
	}

	void OnDestroy()
	{
		Localization.onLocalize -= OnLocalize;
	}

	void OnLocalize()
	{
		if (string.IsNullOrEmpty(key))
			return;
		UILabel label = GetComponent<UILabel>();
		if (label != null)
			label.text = Localization.Get(key);
	}
}
