/*
 * Supplies localized strings and fonts to NGUI labels through a lazily created singleton
 * component. Awake loads the two fonts and creates the empty lists. TextInitialize then loads the
 * text table once, takes the country code from the device language when none is set, and stores
 * that code in PlayerPrefs. GetText, SetFont and OnTextureRebuilt all read the country code held
 * on DataManager, so a change there applies on the next call. AddTextData collects text and size
 * pairs, and OnTextureRebuilt asks the active font to render those into its glyph texture again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HDTextLanguage
{
	/// <summary>
	/// 글씨 표시 매니저
	/// </summary>
	public class TextManager : MonoBehaviour
	{
		private TextData mTextData;
		public BetterList<DefineStruct.DynamicFontData> DynamicTextList;
		public List<string> UsedTextList;
		private static TextManager _instance;
		/// <summary>
		/// 초기화 요소.
		/// </summary>
		private bool Initialize;

		// 폰트
		private Font newFont;
		private Font JPFont;


		public static TextManager instance
		{
			get
			{
				if (_instance == null)
				{
					// An instance already in the scene is reused as it is; only a newly created
					// container is marked DontDestroyOnLoad so that it survives scene loads.
					_instance = FindObjectOfType<TextManager>();

					if (_instance == null)
					{
						GameObject container = new GameObject("TextManager");
						DontDestroyOnLoad(container);
						_instance = container.AddComponent<TextManager>();
					}
				}
				return _instance;
			}
		}
		/// <summary>
		/// Awake.
		/// </summary>
		void Awake()
		{
			// 기본 폰트
			newFont = (Font)Resources.Load("Font/NanumGothicExtraBold", typeof(Font));
			// 일본어 폰트
			JPFont = (Font)Resources.Load("Font/NotoSansCJK", typeof(Font));
			DynamicTextList = new BetterList<DefineStruct.DynamicFontData>();
			UsedTextList = new List<string>();
		}
		/// <summary>
		/// 초기화.
		/// </summary>
		public void TextInitialize()
		{
			// The table loads only on the first call. Later calls still clear the dynamic font
			// list and save the country code again.
			if (mTextData == null)
			{
				mTextData = new TextData();
				mTextData.LoadAll();
			}

			DynamicTextList.Clear();

			if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.None)
			{
				// Only Korean, Japanese and Traditional Chinese map to their own codes. Every
				// other language, Simplified Chinese included, falls back to US.
				switch (Application.systemLanguage)
				{
					case SystemLanguage.Korean:
						DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.KR;
						break;

					case SystemLanguage.Japanese:
						DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.JP;
						break;

					case SystemLanguage.ChineseTraditional:
						DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.TW;
						break;

					default:
						DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.US;
						break;
				}
			}

			// Stored as the enum's int value under "LanguageSave", so reordering the HDCountryCode
			// members would change what a saved value means.
			PlayerPrefs.SetInt("LanguageSave", (int)DataManager.instance.m_eCountryCode);
			PlayerPrefs.Save();
		}

		public void SaveLanguageData()
		{
			PlayerPrefs.SetInt("LanguageSave", (int)DataManager.instance.m_eCountryCode);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// 텍스트 가져오기 ( 코드키 값 이용 )
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="codeKey">Code key.</param>
		public string GetText(string codeKey)
		{
			if (mTextData == null)
			{
				TextManager.instance.TextInitialize();
			}
			return mTextData.GetText(codeKey);
		}
		/// <summary>
		/// 폰트 변경 ( 라벨 판별 국가별 폰트 변경 )
		/// </summary>
		/// <param name="label">Label.</param>
		public void SetFont(UILabel label)
		{
			if (label == null)
			{
				return;
			}
			DefineEnum.HDCountryCode country_code = DataManager.instance.m_eCountryCode;
			// JP is the only code that gets the Japanese font; every other country, None included,
			// gets the default font.
			switch (country_code)
			{
			case DefineEnum.HDCountryCode.JP:
				label.trueTypeFont = JPFont;
				break;

			default:
				label.trueTypeFont = newFont;
				break;
			}
		}

		/// <summary>
		/// Ignores the country code and always assigns the default font.
		/// </summary>
		public void SetForceFont(UILabel label)
		{
			if (label == null)
			{
				return;
			}
			label.trueTypeFont = newFont;	
		}
		/// <summary>
		/// 라벨의 텍스트와 크기를 동적 폰트 텍스트 리스트에 추가 ( 이미 있으면 추가하지 않음 ).
		/// </summary>
		/// <param name="label">Label.</param>
		public void AddTextData(UILabel label)
		{
			// Linear scan. An entry counts as a duplicate when both text and final font size
			// match, so the same pair with a different style is not added again.
			for (int i = 0; i < DynamicTextList.size; i++)
			{
				if(DynamicTextList[i].text.Equals(label.text) && DynamicTextList[i].size == label.finalFontSize)
				{
					return;
				}
			}

			DefineStruct.DynamicFontData newData = new DefineStruct.DynamicFontData();
			newData.text = label.text;
			newData.size = label.finalFontSize;
			newData.style = label.fontStyle;

			DynamicTextList.Add(newData);
		}

		private void OnTextureRebuilt(Font rebuiltFont)
		{
			DefineEnum.HDCountryCode country_code = DataManager.instance.m_eCountryCode;
			switch (country_code)
			{
			case DefineEnum.HDCountryCode.JP:
			{
				// Requests glyphs again for each recorded entry, at its size and style, on the
				// font that the current country selects. This is the same font SetFont assigns.
				for(int i = 0; i < DynamicTextList.size; i++)
					JPFont.RequestCharactersInTexture(DynamicTextList[i].text, DynamicTextList[i].size, DynamicTextList[i].style);
			}
				break;

			default:
			{
				for(int i = 0; i < DynamicTextList.size; i++)
					newFont.RequestCharactersInTexture(DynamicTextList[i].text, DynamicTextList[i].size, DynamicTextList[i].style);
			}
				break;
			}
		}
	}
}
