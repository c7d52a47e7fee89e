/*
 * Runs the settings popup: it shows and toggles switches for background music, sound effects, push
 * notifications and battery-save mode, and it also opens the language, coupon and bug-report
 * popups and starts cloud save and load. InitializePopup caches the DataManager singleton in DM,
 * so Setting and every Click handler must run after it or they dereference null. Setting redraws
 * all switches from DataManager, while each Click handler flips one DataManager flag and redraws
 * only its own switch. A switch uses sprite "ui_option_1" when on and "ui_option_2" when off, and
 * it shows its On or Off sprite and label objects in pairs.
 */
using UnityEngine;
using HDResource;
using HDUI;
using HD.Popup;
using System;

public class PreferencePopup : DormeBex.PopupBase
{
  /// <summary>
  /// Stays null until InitializePopup assigns DataManager.instance, and every method below reads
  /// the settings through it.
  /// </summary>
  private DataManager DM = null;

  /// <summary>
  /// Each switch sets both the sprite's spriteName and the button's normalSprite, so the NGUI
  /// button keeps showing the current state after its hover or press state resets.
  /// </summary>
  public UISprite BGMSwitchSprite;
  public UIButton BGMSwitchButton;
  public GameObject BGMOnSpriteObject;
  public GameObject BGMOffSpriteObject;
  public GameObject BGMOnLabelObject;
  public GameObject BGMOffLabelObject;

  public UISprite SoundSwitchSprite;
  public UIButton SoundSwitchButton;
  public GameObject SoundOnSpriteObject;
  public GameObject SoundOffSpriteObject;
  public GameObject SoundOnLabelObject;
  public GameObject SoundOffLabelObject;

  public UISprite NotiSwitchSprite;
  public UIButton NotiSwitchButton;
  public GameObject NotiOnSpriteObject;
  public GameObject NotiOffSpriteObject;
  public GameObject NotiOnLabelObject;
  public GameObject NotiOffLabelObject;

  public HDLabel UUIDLabel;

  public HDLabel CloudIDLabel;

  public HDLabel LanguageLabel;

  public UISprite BSMSwitchSprite;
  public UIButton BSMSwitchButton;
  public GameObject BSMOnSpriteObject;
  public GameObject BSMOffSpriteObject;
  public GameObject BSMOnLabelObject;
  public GameObject BSMOffLabelObject;

  /// <summary>
  /// These are check marks indexed by the integer value of DefineEnum.BSMTimeType. SetBSMTime
  /// leaves exactly one of them active, so the array needs an entry for every enum value it is
  /// given.
  /// </summary>
  public GameObject[] AutoBSMTimeCheckObjects;

  private long mInventoryGold = 0; // 보유 골드 갯수
  private long mInventoryCash = 0; // 보유 캐시 갯수

  private System.Text.StringBuilder sb;

  public HDButton CloseButton;
  /// <summary>
  /// Fills the base class's tween, panel and background references before the popup animates. The
  /// alpha tweens come from MainBackgroundSprite and BackgroundSprite, which must already be
  /// assigned. If there is no "BackgroundPanel" child, Find returns null and reading .gameObject
  /// throws.
  /// </summary>
  protected override void InitializePopup ()
  {
    this.m_MeObject = this.gameObject;
    this.m_TweenPosition    = this.GetComponentInChildren<TweenPosition> ();
    this.m_TweenRotation    = this.GetComponentInChildren<TweenRotation> ();
    this.m_TweenScale       = this.GetComponentInChildren<TweenScale> ();
    this.m_TweenAlpha       = MainBackgroundSprite.GetComponent<TweenAlpha>();
    this.m_BackTweenAlpha       = BackgroundSprite.GetComponent<TweenAlpha> ();
    this.m_Panel = this.GetComponent<UIPanel>();

    this.BackgroundObject = m_MeObject.transform.Find("BackgroundPanel").gameObject;

    SetAppearAnimationType( DefineEnum.PopupAnimationType.Scale1 );

    DM = DataManager.instance;

    if (CloseButton != null)
    {
      CloseButton.NoButtonFlag = true;
    }
  }
  protected override void StartPopup ()
  {

  }
  protected override void EnablePopup ()
  {

  }
  protected override void DisablePopup ()
  {

  }
  protected override void UpdatePopup ()
  {

  }
  protected override void LateUpdatePopup ()
  {

  }

  /// <summary>
  /// Builds the whole view from stored state: four switches, the two ID labels, the language name
  /// and the battery-save time check mark. Call it after the popup is created so the popup reflects
  /// the current DataManager values.
  /// </summary>
  public void Setting()
  {
    if (DM.BatterySaveModeActiveFlag)
    {
      BSMSwitchSprite.spriteName = "ui_option_1";
      BSMSwitchButton.normalSprite = "ui_option_1";
      BSMOnSpriteObject.SetActive(true);
      BSMOnLabelObject.SetActive(true);
      BSMOffSpriteObject.SetActive(false);
      BSMOffLabelObject.SetActive(false);
    }
    else
    {
      BSMSwitchSprite.spriteName = "ui_option_2";
      BSMSwitchButton.normalSprite = "ui_option_2";
      BSMOnSpriteObject.SetActive(false);
      BSMOnLabelObject.SetActive(false);
      BSMOffSpriteObject.SetActive(true);
      BSMOffLabelObject.SetActive(true);
    }

    // 배경음
    if( DM.m_bBGMFlag == true )
    {
      this.BGMSwitchSprite.spriteName = "ui_option_1";
      this.BGMSwitchButton.normalSprite = "ui_option_1";
      this.BGMOnSpriteObject.gameObject.SetActive( true );
      this.BGMOnLabelObject.gameObject.SetActive( true );
      this.BGMOffSpriteObject.gameObject.SetActive( false );
      this.BGMOffLabelObject.gameObject.SetActive( false );
    }
    else
    {
      this.BGMSwitchSprite.spriteName = "ui_option_2";
      this.BGMSwitchButton.normalSprite = "ui_option_2";
      this.BGMOnSpriteObject.gameObject.SetActive( false );
      this.BGMOnLabelObject.gameObject.SetActive( false );
      this.BGMOffSpriteObject.gameObject.SetActive( true );
      this.BGMOffLabelObject.gameObject.SetActive( true );
    }

    // 효과음
    if( DM.m_bSoundFlag == true )
    {
      this.SoundSwitchSprite.spriteName = "ui_option_1";
      this.SoundSwitchButton.normalSprite = "ui_option_1";
      this.SoundOnSpriteObject.gameObject.SetActive( true );
      this.SoundOnLabelObject.gameObject.SetActive( true );
      this.SoundOffSpriteObject.gameObject.SetActive( false );
      this.SoundOffLabelObject.gameObject.SetActive( false );
    }
    else
    {
      this.SoundSwitchSprite.spriteName = "ui_option_2";
      this.SoundSwitchButton.normalSprite = "ui_option_2";
      this.SoundOnSpriteObject.gameObject.SetActive( false );
      this.SoundOnLabelObject.gameObject.SetActive( false );
      this.SoundOffSpriteObject.gameObject.SetActive( true );
      this.SoundOffLabelObject.gameObject.SetActive( true );
    }

    // 푸시 알림
    if( DM.m_bPushNotificationFlag == true )
    {
      this.NotiSwitchSprite.spriteName = "ui_option_1";
      this.NotiSwitchButton.normalSprite = "ui_option_1";
      this.NotiOnSpriteObject.gameObject.SetActive( true );
      this.NotiOnLabelObject.gameObject.SetActive( true );
      this.NotiOffSpriteObject.gameObject.SetActive( false );
      this.NotiOffLabelObject.gameObject.SetActive( false );
    }
    else
    {
      this.NotiSwitchSprite.spriteName = "ui_option_2";
      this.NotiSwitchButton.normalSprite = "ui_option_2";
      this.NotiOnSpriteObject.gameObject.SetActive( false );
      this.NotiOnLabelObject.gameObject.SetActive( false );
      this.NotiOffSpriteObject.gameObject.SetActive( true );
      this.NotiOffLabelObject.gameObject.SetActive( true );
    }

    // ForceText is used for both ID labels, so they show the raw values and not localized text.
    UUIDLabel.ForceText("ID : " + DM.UniqueID);
    CloudIDLabel.ForceText("Cloud ID : " + HDModel.CloudSaveManager.GetAccessId());
    Debug.Log("Sampleworks CountryCode : " + DataManager.instance.m_eCountryCode);

    // Only five country codes have a language name. For any other code LanguageLabel keeps
    // whatever text it already had.
    switch (DataManager.instance.m_eCountryCode)
    {
      case (DefineEnum.HDCountryCode.US):
        LanguageLabel.ForceText("English");
        break;
      case (DefineEnum.HDCountryCode.JP):
        LanguageLabel.ForceText("日本語");
        break;
      case (DefineEnum.HDCountryCode.KR):
        LanguageLabel.ForceText("한국어");
        break;
      case (DefineEnum.HDCountryCode.TW):
        LanguageLabel.ForceText("繁體中文");
        break;
      case (DefineEnum.HDCountryCode.CN):
        LanguageLabel.ForceText("简体中文");
        break;
    }

    // Passing the stored type back writes the same value into DataManager, and only its check mark
    // is lit.
    SetBSMTime(DM.BatterySaveModeTimeType);
  }

  void DeleteMethod()
  {
    ClosePopup();
  }
  /// <summary>
  /// Flips the flag, stores it in PlayerPrefs under "BGM" as 1 or 0, flushes it with Save, and
  /// passes it to HDSound before redrawing. When the switch turns on, music is stopped and then
  /// started with PlayBGM(1, 1.0f), so playback always starts over. When it turns off, music is
  /// stopped before the switch is redrawn.
  /// </summary>
  public void ClickBGM()
  {
    DM.m_bBGMFlag = !DM.m_bBGMFlag;
    PlayerPrefs.DeleteKey("BGM");
    PlayerPrefs.SetInt("BGM", DM.m_bBGMFlag ? 1 : 0);
    PlayerPrefs.Save();
    HD.Patten.Singleton<HDModel.HDSound>.Instance.SetUseBGM(DM.m_bBGMFlag);

    if (DM.m_bBGMFlag == true)
    {
      this.BGMSwitchSprite.spriteName = "ui_option_1";
      this.BGMSwitchButton.normalSprite = "ui_option_1";
      this.BGMOnSpriteObject.gameObject.SetActive( true );
      this.BGMOnLabelObject.gameObject.SetActive( true );
      this.BGMOffSpriteObject.gameObject.SetActive( false );
      this.BGMOffLabelObject.gameObject.SetActive( false );

      HD.Patten.Singleton<HDModel.HDSound>.Instance.StopBGM();
      HD.Patten.Singleton<HDModel.HDSound>.Instance.PlayBGM(1, 1.0f);
    }
    else
    {
      HD.Patten.Singleton<HDModel.HDSound>.Instance.StopBGM();
      this.BGMSwitchSprite.spriteName = "ui_option_2";
      this.BGMSwitchButton.normalSprite = "ui_option_2";
      this.BGMOnSpriteObject.gameObject.SetActive( false );
      this.BGMOnLabelObject.gameObject.SetActive( false );
      this.BGMOffSpriteObject.gameObject.SetActive( true );
      this.BGMOffLabelObject.gameObject.SetActive( true );
    }
  }
  /// <summary>
  /// Follows the same steps as ClickBGM but uses the "Sound" key and SetUseSound. It does not start
  /// or stop any playback.
  /// </summary>
  public void ClickSound()
  {
    DM.m_bSoundFlag = !DM.m_bSoundFlag;
    HD.Patten.Singleton<HDModel.HDSound>.Instance.SetUseSound(DM.m_bSoundFlag);
    PlayerPrefs.DeleteKey("Sound");
    PlayerPrefs.SetInt("Sound", DM.m_bSoundFlag ? 1 : 0);
    PlayerPrefs.Save();

    if (DM.m_bSoundFlag == true)
    {
      this.SoundSwitchSprite.spriteName = "ui_option_1";
      this.SoundSwitchButton.normalSprite = "ui_option_1";
      this.SoundOnSpriteObject.gameObject.SetActive( true );
      this.SoundOnLabelObject.gameObject.SetActive( true );
      this.SoundOffSpriteObject.gameObject.SetActive( false );
      this.SoundOffLabelObject.gameObject.SetActive( false );
    }
    else
    {
      this.SoundSwitchSprite.spriteName = "ui_option_2";
      this.SoundSwitchButton.normalSprite = "ui_option_2";
      this.SoundOnSpriteObject.gameObject.SetActive( false );
      this.SoundOnLabelObject.gameObject.SetActive( false );
      this.SoundOffSpriteObject.gameObject.SetActive( true );
      this.SoundOffLabelObject.gameObject.SetActive( true );
    }
  }
  /// <summary>
  /// Only flips the DataManager flag and redraws the switch. This method writes nothing to
  /// PlayerPrefs and makes no other call.
  /// </summary>
  public void ClickNoti()
  {
    DM.m_bPushNotificationFlag = !DM.m_bPushNotificationFlag;

    if (DM.m_bPushNotificationFlag == true)
    {
      this.NotiSwitchSprite.spriteName = "ui_option_1";
      this.NotiSwitchButton.normalSprite = "ui_option_1";
      this.NotiOnSpriteObject.gameObject.SetActive( true );
      this.NotiOnLabelObject.gameObject.SetActive( true );
      this.NotiOffSpriteObject.gameObject.SetActive( false );
      this.NotiOffLabelObject.gameObject.SetActive( false );
    }
    else
    {
      this.NotiSwitchSprite.spriteName = "ui_option_2";
      this.NotiSwitchButton.normalSprite = "ui_option_2";
      this.NotiOnSpriteObject.gameObject.SetActive( false );
      this.NotiOnLabelObject.gameObject.SetActive( false );
      this.NotiOffSpriteObject.gameObject.SetActive( true );
      this.NotiOffLabelObject.gameObject.SetActive( true );
    }
  }
  public void ClickLanguage()
  {
    // The language popup gets its own Setting call right after it is created, the same pattern as
    // the bug-report popup.
    var popup = DormeBex.PopupManager.instance.CreatePopup<LanguagePopup>(DefineEnum.PopupType.LanguagePopup);
    popup.Setting();
  }
  public void ClickCoupon()
  {
    DormeBex.PopupManager.instance.CreatePopup<CouponPopup>(DefineEnum.PopupType.CouponPopup);
  }

  /// <summary>
  /// Registers DataManager's callback first, so the save result goes there no matter which branch
  /// runs. If the user is not logged in, it starts a Google Play login and shows a toast, and the
  /// save is not retried here, so the user has to tap again.
  /// </summary>
  public void ClickSaveData()
  {
    HDModel.CloudSaveManager.SaveResultCallback = new HDModel.CloudSaveManager.SaveResultCallback_t (DM.CloudSaveDataCallback);
    if (TorsaZa.SocialManager.instance.m_bLoginFlag == false)
    {
      TorsaZa.SocialManager.instance.Login(DefineEnum.SocialType.GooglePlay);
      DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("LoginPleaseText"));
    }
    else
    {
      // The local save is kept in PlayerPrefs as a Base64 string and is decoded to bytes for the
      // cloud request. A value that is not valid Base64 makes Convert.FromBase64String throw a
      // FormatException.
      if (PlayerPrefs.HasKey("SaveData"))
      {
        // The timeout is started and touch input is blocked before the request is sent, so the
        // user cannot tap during the save.
        DataManager.instance.savingTimeoutProcess();
        DataManager.instance.TouchBlock(true, true);
        HDModel.CloudSaveManager.SaveRequest(Convert.FromBase64String(PlayerPrefs.GetString("SaveData")));
      }
      else
      {
        // There is no local "SaveData" key, so nothing is sent and only a plain, untranslated
        // toast is shown.
        DormeBex.PopupManager.instance.CreateToast("Data Error");
      }  
    }
  }
  /// <summary>
  /// Mirrors ClickSaveData but registers the load callback. Here the touch block comes after
  /// LoadRequest instead of before it.
  /// </summary>
  public void ClickLoadData()
  {
    HDModel.CloudSaveManager.LoadResultCallback = new HDModel.CloudSaveManager.LoadResultCallback_t (DM.CloudLoadDataCallback);
    if (TorsaZa.SocialManager.instance.m_bLoginFlag == false)
    {
      TorsaZa.SocialManager.instance.Login(DefineEnum.SocialType.GooglePlay);
      DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("LoginPleaseText"));
    }
    else
    {
      DataManager.instance.loadingTimeoutProcess();
      HDModel.CloudSaveManager.LoadRequest();
      DataManager.instance.TouchBlock(true, true);
    }
  }
  public void ClickBugReport()
  {
    var popup = DormeBex.PopupManager.instance.CreatePopup<VocPopup>(DefineEnum.PopupType.VocPopup);
    popup.Setting();
  }

  /// <summary>
  /// Flips the battery-save flag in DataManager and redraws its switch. Unlike the sound switches,
  /// this method writes nothing to PlayerPrefs.
  /// </summary>
  public void ClickBSM()
  {
    DM.BatterySaveModeActiveFlag = !DM.BatterySaveModeActiveFlag;

    if (DM.BatterySaveModeActiveFlag == true)
    {
      BSMSwitchSprite.spriteName = "ui_option_1";
      BSMSwitchButton.normalSprite = "ui_option_1";
      BSMOnSpriteObject.gameObject.SetActive(true);
      BSMOnLabelObject.gameObject.SetActive(true);
      BSMOffSpriteObject.gameObject.SetActive(false);
      BSMOffLabelObject.gameObject.SetActive(false);
    }
    else
    {
      BSMSwitchSprite.spriteName = "ui_option_2";
      BSMSwitchButton.normalSprite = "ui_option_2";
      BSMOnSpriteObject.gameObject.SetActive(false);
      BSMOnLabelObject.gameObject.SetActive(false);
      BSMOffSpriteObject.gameObject.SetActive(true);
      BSMOffLabelObject.gameObject.SetActive(true);
    }
  }

  /// <summary>
  /// Stores the chosen time type, turns off every check mark, then turns on the one at index
  /// (int)type. If the enum value is at or beyond AutoBSMTimeCheckObjects.Length, this throws an
  /// IndexOutOfRangeException.
  /// </summary>
  public void SetBSMTime(DefineEnum.BSMTimeType type)
  {
    DataManager.instance.BatterySaveModeTimeType = type;
    for (int i = 0; i < AutoBSMTimeCheckObjects.Length; i++)
    {
      AutoBSMTimeCheckObjects[i].SetActive(false);
    }
    AutoBSMTimeCheckObjects[(int)DataManager.instance.BatterySaveModeTimeType].SetActive(true);
  }
  public void ClickBSM1Time()
  {
    SetBSMTime(DefineEnum.BSMTimeType.BSM_1Time);
  }
  public void ClickBSM2Time()
  {
    SetBSMTime(DefineEnum.BSMTimeType.BSM_2Time);
  }
  public void ClickBSM3Time()
  {
    SetBSMTime(DefineEnum.BSMTimeType.BSM_3Time);
  }
  /// <summary>
  /// The fourth choice passes BSM_5Time, so the check mark it lights is the one at BSM_5Time's
  /// integer index.
  /// </summary>
  public void ClickBSM4Time()
  {
    SetBSMTime(DefineEnum.BSMTimeType.BSM_5Time);
  }
}
