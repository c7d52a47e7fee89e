/*
 * Shows one selectable language in the language list and switches the game to it. DataSetting
 * labels the cell by country code and highlights it when it matches the current language.
 * ClickButton stores the choice in DataManager and PlayerPrefs, saves, and reloads the Logo scene
 * so every text is reloaded in the new language.
 */
using UnityEngine;
using DefineEnum;
using HDSaveData;
using HDTextLanguage;
using UnityEngine.SceneManagement;

public class LanguageCellObject : MonoBehaviour
{
	public UILabel LanguageLabel;
    public DefineEnum.HDCountryCode CountryCode;
    public UISprite BackgroundSprite;
    public UIButton Button;

	void Awake()
    {
        TextManager.instance.SetForceFont(LanguageLabel);
    }

    public void DataSetting(HDCountryCode codeType)
    {
        CountryCode = codeType;

        // Each label is written in its own language, so it is readable whatever language is
        // active. Codes not listed leave the label text unchanged.
        switch(CountryCode)
        {
            case DefineEnum.HDCountryCode.US:
                LanguageLabel.text = "English";
                break;
            case DefineEnum.HDCountryCode.JP:
                LanguageLabel.text = "日本語";
                break;
            case DefineEnum.HDCountryCode.KR:
                LanguageLabel.text = "한국어";
                break;
            case DefineEnum.HDCountryCode.CN:
                LanguageLabel.text = "简体中文";
                break;
            case DefineEnum.HDCountryCode.TW:
                LanguageLabel.text = "繁體中文";
                break;
        }

        if(DataManager.instance.m_eCountryCode == CountryCode)
        {
            // Both the background and the button's normal sprite are set, so the highlight stays
            // when the button is back in its normal state.
            BackgroundSprite.spriteName = "ui_6";
            Button.normalSprite = "ui_6";
        }
    }

	public void ClickButton()
    {
        DataManager.instance.m_eCountryCode = CountryCode;
        SaveLanguageData();
        DataManager.instance.SaveDataFile();
        SceneManager.LoadScene("Logo");
    }

    public void SaveLanguageData()
    {
        // The code is stored under LanguageSave as its integer enum value.
        PlayerPrefs.SetInt("LanguageSave", ((int)DataManager.instance.m_eCountryCode));
        PlayerPrefs.Save();
    }
}
