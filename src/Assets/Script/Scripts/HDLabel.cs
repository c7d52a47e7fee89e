/*
 * Wraps the UILabel on the same GameObject, filling it with localized text looked up by
 * TextKeyValue through TextManager and reapplying the font when DataManager's country code differs
 * from the one last applied. Awake finds or adds the UILabel. Start then sets the font and the
 * looked-up text, unless SetText, AddText or ForceText already ran and set setFlag. Those methods
 * and the text setter resolve the label themselves while mLabel is still null.
 */
using UnityEngine;
using HDModel;
using HDTextLanguage;

[ExecuteInEditMode]
public class HDLabel : MonoBehaviour {

	/// <summary>
	/// Localization key; SetText uses its looked-up text as a format string and AddText as a
	/// prefix.
	/// </summary>
	public string TextKeyValue;
	UILabel mLabel;
	/// <summary>
	/// Awake resets this to None, so Start or ForceText applies the font whenever DataManager holds
	/// any other code.
	/// </summary>
	DefineEnum.HDCountryCode mCountryCode = DefineEnum.HDCountryCode.None;

	/// <summary>
	/// Set by SetText, AddText and ForceText so that Start keeps their text, and SetColor stops
	/// changing the color.
	/// </summary>
	bool setFlag = false;

	private void Awake () {
		if(GetComponent<UILabel>() == null)
		{
			mLabel = gameObject.AddComponent<UILabel>();
		}
		else
		{
			mLabel = GetComponent<UILabel>();
		}
		mCountryCode = DefineEnum.HDCountryCode.None;
	}
	// Use this for initialization
	private void Start () {
		if(mLabel != null && !setFlag)
		{
			if(DataManager.instance.m_eCountryCode != mCountryCode)
			{
				TextManager.instance.SetFont(mLabel);
				mCountryCode = DataManager.instance.m_eCountryCode;
			}


			// A literal "null" key is treated like an empty one, so the label keeps its serialized
			// text.
			if(TextKeyValue.Equals("null") == false && !string.IsNullOrEmpty(TextKeyValue))
				mLabel.text = TextManager.instance.GetText(TextKeyValue);
		}
	}

	public string text
	{
		get
		{
			return mLabel.text;
		}
		set
		{
			if(mLabel != null)
			{
				mLabel.text = value;
			}
			else
			{
				// Unlike the methods below, this only looks the UILabel up and never adds one,
				// then registers it with TextManager and sets its font.
				mLabel =  GetComponent<UILabel>();
				mLabel.text = value;
				HDTextLanguage.TextManager.instance.AddTextData(mLabel);
				HDTextLanguage.TextManager.instance.SetFont(mLabel);

			}
		}
	}
	public UILabel GetUILabel()
	{
		return mLabel;
	}
	public void SetText(params string[] values)
	{
		if(mLabel == null)
		{
			if(GetComponent<UILabel>() == null)
			{
				mLabel = gameObject.AddComponent<UILabel>();
			}
			else
			{
				mLabel = GetComponent<UILabel>();
			}
		}
		if(mLabel != null)
		{
			// Example: if the key's text were "Level {0}" and values were {"3"}, the label would
			// show "Level 3".
			mLabel.text = string.Format(TextManager.instance.GetText(TextKeyValue), values);
		}
		setFlag = true;
	}

	public void AddText(string value)
	{
		if(mLabel == null)
		{
			if(GetComponent<UILabel>() == null)
			{
				mLabel = gameObject.AddComponent<UILabel>();
			}
			else
			{
				mLabel = GetComponent<UILabel>();
			}
			HDTextLanguage.TextManager.instance.SetFont(mLabel);
		}
		// The key's text is always written first, so repeated calls replace the suffix rather than
		// stacking suffixes.
		mLabel.text = TextManager.instance.GetText(TextKeyValue);
		mLabel.text += value;
		HDTextLanguage.TextManager.instance.AddTextData(mLabel);
		setFlag = true;
	}

	public void ForceText(string value)
	{
		if(mLabel == null)
		{
			if(GetComponent<UILabel>() == null)
			{
				mLabel = gameObject.AddComponent<UILabel>();
			}
			else
			{
				mLabel = GetComponent<UILabel>();
			}

			if(DataManager.instance.m_eCountryCode != mCountryCode)
			{
				TextManager.instance.SetFont(mLabel);
				mCountryCode = DataManager.instance.m_eCountryCode;
			}
		}
		mLabel.text = value;
		HDTextLanguage.TextManager.instance.AddTextData(mLabel);
		setFlag = true;
	}

	public void SetColor(string color)
	{
		// Ignored once any text method has set setFlag; SetForceColor applies regardless.
		if(mLabel != null && !setFlag )
		{
			mLabel.color = HDUtil.hexToColor(color);
		}
	}

	public void SetForceColor(string color)
	{
		if(mLabel != null)
		{
			mLabel.color = HDUtil.hexToColor(color);
		}
	}
	
	public void SetForceColor(Color color)
	{
		if(mLabel != null)
		{
			mLabel.color = color;
		}
	}

	public void SetAlpha(float alpha)
	{
		if(mLabel != null)
		{
			mLabel.alpha = alpha;
		}
	}
	
	public float GetAlpha()
	{
		if(mLabel != null)
			return mLabel.alpha;
		// 0 when no label has been resolved yet.
		return 0f;
	}
}
