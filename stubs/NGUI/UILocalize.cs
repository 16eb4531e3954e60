// Replacement of the NGUI 3 plug-in: UILocalize, sets the UILabel on its object from a Localization key.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	/// <summary>Localization key of the text; the label is set from it on start and on each enable.</summary>
	public string key;

	bool mStarted = false;

	/// <summary>Sets the text of the UILabel on this object.</summary>
	public string value
	{
		set
		{
			UILabel label = GetComponent<UILabel>();
			if (label != null) label.text = value;
		}
	}

	void OnEnable()
	{
		if (mStarted) OnLocalize();
	}

	void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	void OnLocalize()
	{
		if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
	}
}
