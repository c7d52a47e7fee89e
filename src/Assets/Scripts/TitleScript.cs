/*
 * Drives the title scene: it registers sounds, loads local data and starts the native country and
 * push-token lookups. It then runs a per-frame verification state machine that registers the
 * device with the server and signs in. Initialize sets the state to UserToken. Process waits for
 * the native flags and social login, or a 10-second timeout, sends the register request, and once
 * its callback succeeds builds and sends a sign-in URL. serverLoginCallback reads the numeric
 * result from the JSON reply and either stores the nickname, server time and token and reveals the
 * touch box, or shows a popup whose button callback may move the state back to an earlier step.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using System;
using DefineEnum;
using DormeBex;

using HD.Patten;

public class TitleScript : SceneBase
{
    public UIWidget ScreenRect;
    public GameObject ScreenCheckObject;
    public GameObject ButtonSprite;
    public GameObject ButtonCollider;
    public UI2DSprite TitleSprite;
    public UI2DSprite TitleSpriteEN;
    public UI2DSprite TouchSprite;
    public Transform TitleParent;
    public GameObject TitlePrefabObject;
    GameObject TitleObject;
    public GameObject mTouchBoxObject;

    /// <summary>
    /// Set on the first Process call, so PopupManager.PopupSetting runs once per scene instance.
    /// </summary>
    bool popupInit;

    GameObject TitleButton;

    public GameObject LoadingLabel;

    /// <summary>
    /// Current step of the sign-in sequence. Process switches on it every frame, and the network
    /// and popup callbacks move it between steps, so no step runs twice while a reply is pending.
    /// </summary>
    DefineEnum.VerificationState mVerificationState;

    /// <summary>
    /// Seconds left before the UserToken step stops waiting for native and social readiness. Only
    /// Initialize sets it, so when the state later returns to UserToken the register request goes
    /// out on the next frame.
    /// </summary>
    float waitTime;
    /// <summary>
    /// Last seen ScreenRect.width; SizeRefresh compares against it to detect a width change.
    /// </summary>
    int ScreenRectBackup;

    /// <summary>
    /// Counts VocPopups opened by BlockYes, so repeated presses of the block popup's button open at
    /// most one.
    /// </summary>
    int vocCount;

    protected override void Initialize()
    {
        Application.targetFrameRate = 60;

        mVerificationState = DefineEnum.VerificationState.None;

        // Asynchronous. The callback stores the locale and raises mCountryCodeFlag, one of the
        // three conditions the UserToken step in Process waits for.
        HDNative.NativeManager.GetCountry(locale =>
        {
            DataManager.instance.mCountryCode = locale;
            Debug.LogFormat("C#: GetCountry {0}", locale);

            HDNative.NativeManager.instance.mCountryCodeFlag = true;
        });

        // This callback likewise raises mGCMInitFlag, which Process also waits for, after storing
        // the token in DataManager.
        HDNative.NativeManager.GetPushToken(token =>
        {
            Debug.LogFormat("C#: GetPushToken : {0}", token);

            DataManager.instance.m_strToken = token;
            DataManager.instance.m_GCMTokenCallbackFlag = true;

            HDNative.NativeManager.instance.mGCMInitFlag = true;
        });
        
        ResourceManager.GetInstance().GeneralResourceLoad();

        DataManager.instance.DataAllReset();
        DataManager.instance.LocalDataInitialize();
        // The saved file is read after the reset and initialisation calls. Later steps such as the
        // sign URL use UniqueID, sActionCount and mServerConfirmToken from DataManager.
        DataManager.instance.ReadDataFile();
        DataManager.instance.ScreenSize = new Vector2(ScreenRect.width, ScreenRect.height);

        // Seeds the backup with the current width so SizeRefresh reacts only to later changes.
        ScreenRectBackup = ScreenRect.width;
        StartCoroutine(SizeRefresh());

        mTouchBoxObject.SetActive(false);
        LoadingLabel.SetActive(false);

        // Completion is reported through m_bConnectCompleteFlag, the third condition Process waits
        // for before registering.
        TorsaZa.SocialManager.instance.Login(DefineEnum.SocialType.GooglePlay);
        
        waitTime = 10.0f;

        // Must run before PlayBGM, because the Title BGM entry is registered inside SoundInit.
        SoundInit();
        Singleton<HDModel.HDSound>.Instance.PlayBGM((int)BGMSoundType.Title);

        // Entering UserToken starts the 10-second wait in Process.
        mVerificationState = DefineEnum.VerificationState.UserToken;

        Model.HDAppCheck.Init();

        // Korea shows TitleSprite. Global and any other code fall to default and show
        // TitleSpriteEN.
        switch(DataManager.instance.m_eCountryCode)
        {
            case DefineEnum.HDCountryCode.Korea:
                TitleSprite.gameObject.SetActive(true);
                TitleSpriteEN.gameObject.SetActive(false);
                break;

            case DefineEnum.HDCountryCode.Global:
            default:
                TitleSprite.gameObject.SetActive(false);
                TitleSpriteEN.gameObject.SetActive(true);
                break;
        }
    }

    void GetCountry (string cc)
    {
    }

    protected override void LateProcess()
    {
        
    }

    /// <summary>
    /// Runs every frame: one-time popup setup, Android back-key handling, then at most one step of
    /// the verification state machine.
    /// </summary>
    protected override void Process()
    {
        if (!popupInit)
        {
            PopupManager.instance.PopupSetting();
            popupInit = true;
        }

        // The back key is ignored while popups or touches are blocked, or once the server has
        // marked the user as blocked (result -10 sets IsAbusingUser).
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
        {
            if(PopupManager.instance.mBlockFlag || DataManager.instance.mTouchBlockFlag || DataManager.instance.IsAbusingUser)
            {
                return;
            }

            PopupManager.instance.AndroidBackKeyPopupCheck();
        }

        switch (mVerificationState)
        {
            case DefineEnum.VerificationState.UserToken:
                // At 60 fps each frame subtracts about 0.0167, so the timeout fires after roughly
                // 600 frames if any flag is still false.
                waitTime -= Time.deltaTime;

                // Proceeds when all three readiness flags are set, or when the timer runs out even
                // if some are not. The state moves to RegistUUID before the request is sent, so
                // later frames don't resend it while the reply is pending.
                if ((HDNative.NativeManager.instance.mGCMInitFlag && HDNative.NativeManager.instance.mCountryCodeFlag && TorsaZa.SocialManager.instance.m_bConnectCompleteFlag) || waitTime <= 0.0f)
                {
                    DataManager.instance.TouchBlock(true, true);
                    mVerificationState = DefineEnum.VerificationState.RegistUUID;
                    LanviRex.NetworkManager.instance.Web_Request(new Web_RegistPushToken(serverRegistUUIDCallback));
                }
                break;

            // Entered when registration failed. The popup is created only if none exists, so
            // staying in this state for many frames doesn't stack popups.
            case DefineEnum.VerificationState.RegistGuidePopupWait:
                if (PopupManager.instance.GetPopup<SelectPopup>(DefineEnum.PopupType.SelectPopup) == null)
                {
                    SelectPopup spop = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
                    spop.Setting(HDTextLanguage.TextManager.instance.GetText("NetworkErrorTitleText"), HDTextLanguage.TextManager.instance.GetText("NetworkErrorCommentText"), true, NetworkErrorPopupCallback);
                    spop.OkaySingleButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
                }
                break;

            // Builds the sign request as a query string from stored data. The state switches to
            // Signing right after sending, so each SignTry sends exactly one request.
            case DefineEnum.VerificationState.SignTry:
                DataManager.instance.TouchBlock(true, true);
                string url = CommonHeader.commonURL + "sign/";
                url += "?uuid=" + DataManager.instance.UniqueID;
                url += "&action_count=" + DataManager.instance.sActionCount.Value;
                url += "&token=" + DataManager.instance.mServerConfirmToken;
                url += "&appversion=" + CommonHeader.GetInstance().GameVersion;
                url += "&os=" + CommonHeader.DeviceOS;
                url += "&playtime=" + DataManager.instance.TotalPlayLongTime;
                url += "&code=" + Model.HDAppCheck.GetCode();
                url += "&ranking_locale=" + DataManager.instance.GetRankingLocale();

                LanviRex.NetworkManager.instance.DirectWeb_Request(url, serverLoginCallback);
                mVerificationState = DefineEnum.VerificationState.Signing;
                break;

            // Uses the same single-popup guard as RegistGuidePopupWait. It is entered when the
            // sign call returns NotReachable.
            case DefineEnum.VerificationState.SignGuidePopupWait:
                if (PopupManager.instance.GetPopup<SelectPopup>(DefineEnum.PopupType.SelectPopup) == null)
                {
                    SelectPopup spop = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
                    spop.Setting(HDTextLanguage.TextManager.instance.GetText("NetworkErrorTitleText"), HDTextLanguage.TextManager.instance.GetText("NetworkErrorCommentText"), true, NetworkErrorPopupCallback);
                    spop.OkaySingleButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
                }
                break;
        }
    }

    /// <summary>
    /// Releases the touch block set in Process. Success also requires a non-empty UniqueID, since
    /// the sign URL sends it; otherwise the retry popup state is chosen.
    /// </summary>
    void serverRegistUUIDCallback(bool result)
    {
        DataManager.instance.TouchBlock(false, false);

        if (result == true && !string.IsNullOrEmpty(DataManager.instance.UniqueID))
        {
            mVerificationState = DefineEnum.VerificationState.SignTry;
        }
        else
        {
            mVerificationState = DefineEnum.VerificationState.RegistGuidePopupWait;
        }
    }

    /// <summary>
    /// Okay button of the network error popups. It closes the popup and rewinds: register failures
    /// go back to UserToken, whose timer is already spent, and sign failures go back to SignTry.
    /// </summary>
    void NetworkErrorPopupCallback()
    {
        switch (mVerificationState)
        {
            case DefineEnum.VerificationState.RegistUUID:
            case DefineEnum.VerificationState.RegistGuidePopupWait:
                PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
                mVerificationState = DefineEnum.VerificationState.UserToken;
                break;

            case DefineEnum.VerificationState.Signing:
            case DefineEnum.VerificationState.SignGuidePopupWait:
                PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
                mVerificationState = DefineEnum.VerificationState.SignTry;
                break;
        }
    }

    /// <summary>
    /// Handles the sign reply. Transport failures retry: NetworkPoor goes straight to SignTry, and
    /// NotReachable shows a popup first. A reply without a "result" key also retries.
    /// </summary>
    void serverLoginCallback(LanviRex.LanviRexCode netCode, string strResult)
    {
        DataManager.instance.TouchBlock(false, false);
        switch (netCode)
        {
            case LanviRex.LanviRexCode.NetworkSuccess:
                {
                    LitJson.JsonData jsdata = LitJson.JsonMapper.ToObject(strResult);

                    if (jsdata.Keys.Contains("result"))
                    {
                        // The result is parsed as an int. Each branch either lets the player
                        // continue by showing LoadingLabel and mTouchBoxObject, or hides them and
                        // shows a popup.
                        switch (int.Parse(jsdata["result"].ToString()))
                        {
                            // Normal sign-in: increments and reports the local action count,
                            // stores the nick (falling back to "empty" if null), the server time
                            // and any new token, then saves before revealing the touch box.
                            case 0:
                                DataManager.instance.IsAbusingUser = false;
                                ++DataManager.instance.sActionCount.Value;

                                LanviRex.NetworkManager.instance.Web_Request(new Web_ActionCount(null));

                                DataManager.instance.mNickName = jsdata["nick"] != null ? jsdata["nick"].ToString() : "empty";
                                HDTime.TimeInitialize(long.Parse(jsdata["time"].ToString()));

                                if (jsdata.Keys.Contains("token"))
                                {
                                    DataManager.instance.mServerConfirmToken = jsdata["token"].ToString();
                                }

                                DataManager.instance.SaveDataFile();

                                LoadingLabel.SetActive(true);
                                mTouchBoxObject.SetActive(true);

                                break;
                            // IsAbusingUser stays true, so Process ignores the back key. The
                            // popup's button opens a VocPopup through BlockYes, and the state
                            // stays at Signing.
                            case -10:
                                DataManager.instance.IsAbusingUser = true; // 접근 차단.
                                LoadingLabel.SetActive(false);
                                mTouchBoxObject.SetActive(false);

                                SelectPopup selPop = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
                                selPop.Setting(HDTextLanguage.TextManager.instance.GetText("BlockTitleText"), HDTextLanguage.TextManager.instance.GetText("BlockCommentText"), true, BlockYes);
                                selPop.OkaySingleButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
                                break;
                            // Hides the touch box. ErrorCallback closes the popup and sets SignTry
                            // to send the request again.
                            case -1:
                                mTouchBoxObject.SetActive(false);
                                LoadingLabel.SetActive(false);

                                SelectPopup errorPop = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
                                errorPop.Setting(HDTextLanguage.TextManager.instance.GetText("NetworkErrorTitleText"), HDTextLanguage.TextManager.instance.GetText("NetworkErrorCommentText"), true, ErrorCallback);
                                errorPop.OkaySingleButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
                                break;
                            // The local action count is overwritten from "action_count" instead of
                            // incremented, and sAbusingCount grows. The player still continues.
                            case -2:
                                ++DataManager.instance.sAbusingCount.Value;
                                DataManager.instance.IsAbusingUser = false;

                                Model.Slack slack = new Model.Slack();
                                slack.PushAbusing(Model.Slack.Channel.AbusingAC);

                                DataManager.instance.sActionCount.Value = int.Parse(jsdata["action_count"].ToString());

                                DataManager.instance.mNickName = jsdata["nick"] != null ? jsdata["nick"].ToString() : "empty";
                                HDTime.TimeInitialize(long.Parse(jsdata["time"].ToString()));

                                DataManager.instance.SaveDataFile();
                                LoadingLabel.SetActive(true);
                                mTouchBoxObject.SetActive(true);

                                {
                                    // The warning appears only from the second occurrence.
                                    // Starting from 0, the first -2 makes the count 1 with no
                                    // popup, and the second makes it 2 and shows the popup.
                                    if (DataManager.instance.sAbusingCount.Value > 1)
                                    {
                                        SelectPopup abusingPop = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
                                        abusingPop.Setting(HDTextLanguage.TextManager.instance.GetText("AbusingTitleText"), HDTextLanguage.TextManager.instance.GetText("AbusingCommentText"), true, AbusingCheckYes, null, true);
                                        abusingPop.OkaySingleButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
                                    }
                                }
                                break;
                            // Shows a text popup and reports it, keeps the current
                            // mServerConfirmToken, and takes nick and time only if present. The
                            // player still continues.
                            case -4:
                                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("SignTokenErrorText"), false, DefineEnum.PopupAddType.Overlap);

                                Model.Slack tokenSlack = new Model.Slack();
                                tokenSlack.PushAbusing(Model.Slack.Channel.AbusingToken);

                                if (jsdata.Keys.Contains("nick"))
                                {
                                    DataManager.instance.mNickName = jsdata["nick"] != null ? jsdata["nick"].ToString() : "empty";
                                }

                                if (jsdata.Keys.Contains("time"))
                                {
                                    HDTime.TimeInitialize(long.Parse(jsdata["time"].ToString()));
                                }
                                LoadingLabel.SetActive(true);
                                mTouchBoxObject.SetActive(true);
                                DataManager.instance.SaveDataFile();
                                break;
                            // Hides the touch box and shows a notice. EmergencyYes closes it, and
                            // the state stays at Signing.
                            case -5:
                                LoadingLabel.SetActive(false);
                                mTouchBoxObject.SetActive(false);
                                SelectPopup emergencyPop = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
                                emergencyPop.Setting(HDTextLanguage.TextManager.instance.GetText("EmergencyCheckTitleText"), HDTextLanguage.TextManager.instance.GetText("EmergencyCheckText"), true, EmergencyYes);
                                emergencyPop.OkaySingleButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
                                break;
                            // Single-button popup whose button opens the app's store page through
                            // NeedUpdateYes. The touch box stays hidden.
                            case -6:
                                LoadingLabel.SetActive(false);
                                mTouchBoxObject.SetActive(false);

                                SelectPopup MustUpdatePop = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
                                MustUpdatePop.Setting(HDTextLanguage.TextManager.instance.GetText("NeedUpdateTitleText"), HDTextLanguage.TextManager.instance.GetText("NeedUpdateCommentText"), true, NeedUpdateYes);
                                MustUpdatePop.OkaySingleButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));

                                break;
                            // Two-button popup, followed by the same handling as result 0, so the
                            // player can close the popup and continue.
                            case -7:
                                SelectPopup CheckUpdatePop = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
                                CheckUpdatePop.Setting(HDTextLanguage.TextManager.instance.GetText("NeedUpdateTitleText"), HDTextLanguage.TextManager.instance.GetText("NeedUpdateCommentText"), false, NeedUpdateYes, NeedUpdateNo);
                                CheckUpdatePop.OkayMultiLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
                                CheckUpdatePop.NoButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Close"));

                                DataManager.instance.IsAbusingUser = false;
                                ++DataManager.instance.sActionCount.Value;

                                LanviRex.NetworkManager.instance.Web_Request(new Web_ActionCount(null));

                                DataManager.instance.mNickName = jsdata["nick"] != null ? jsdata["nick"].ToString() : "empty";
                                HDTime.TimeInitialize(long.Parse(jsdata["time"].ToString()));

                                if (jsdata.Keys.Contains("token"))
                                {
                                    DataManager.instance.mServerConfirmToken = jsdata["token"].ToString();
                                }

                                DataManager.instance.SaveDataFile();
                                LoadingLabel.SetActive(true);
                                mTouchBoxObject.SetActive(true);
                                break;
                            // Unlisted codes change nothing, so the state stays at Signing.
                            default:

                                break;
                        }
                    }
                    else
                    {
                        mVerificationState = DefineEnum.VerificationState.SignTry;
                    }
                }
                break;

            case LanviRex.LanviRexCode.NetworkPoor:
                mVerificationState = DefineEnum.VerificationState.SignTry;
                break;

            case LanviRex.LanviRexCode.NotReachable:
                mVerificationState = DefineEnum.VerificationState.SignGuidePopupWait;
                break;
        }
    }
    public void TouchNextScene()
    {
        HDSceneManager.instance.SceneChange(DefineEnum.SceneType.Game);
    }

    protected override void DisableProcess()
    {
        if (TitleObject != null)
        {
            Destroy(TitleObject);
        }
    }

    void BlockYes()
    {
        // Opens at most one VocPopup per scene instance, however often the block popup's button is
        // pressed.
        if(vocCount == 0)
        {
            PopupManager.instance.CreatePopup<VocPopup>(DefineEnum.PopupType.VocPopup);
            ++vocCount;
        }
    }

    void AbusingCheckYes()
    {
        PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
    }

    void EmergencyYes()
    {
        // The community page opens only when the country code is Korea; the popup closes either
        // way.
        if(DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.Korea )
        {
            Application.OpenURL("https://community.example/");
        }
        PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
    }

    void NeedUpdateYes()
    {
        // Closes the popup before leaving the app for the store page.
        PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
        Application.OpenURL("market://details?id=com.example.heroassassin2");
    }

    void NeedUpdateNo()
    {
        PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
    }

    void ErrorCallback()
    {
        PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
        mVerificationState = DefineEnum.VerificationState.SignTry;
    }

    /// <summary>
    /// Polls every frame for the component's lifetime. Only a width change is detected; it then
    /// updates ScreenSize with both the new width and height and hides ScreenCheckObject.
    /// </summary>
    IEnumerator SizeRefresh()
    {
        while (true)
        {
            if (ScreenRectBackup != ScreenRect.width)
            {
                DataManager.instance.ScreenSize = new Vector2(ScreenRect.width, ScreenRect.height);
                ScreenCheckObject.SetActive(false);

                ScreenRectBackup = ScreenRect.width;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Registers clip file names under int keys taken from the BGM and sound enums. PlayBGM in
    /// Initialize and later playback calls look clips up by the same keys.
    /// </summary>
    void SoundInit()
    {
        Singleton<HDModel.HDSound>.Instance.AddBGM((int)BGMSoundType.Title, "TitleBGM.ogg");
        Singleton<HDModel.HDSound>.Instance.AddBGM((int)BGMSoundType.NormalStageInGame, "NormalBGM.ogg");
        Singleton<HDModel.HDSound>.Instance.AddBGM((int)BGMSoundType.BossStageInGame, "BossBGM.ogg");
        Singleton<HDModel.HDSound>.Instance.AddBGM((int)BGMSoundType.InfiniteBGM, "InfiniteBGM.ogg");
        Singleton<HDModel.HDSound>.Instance.AddBGM((int)BGMSoundType.GoldDungeonBGM, "GoldDungeonBGM.ogg");

        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.GameClear, "GameClear.ogg");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.CountDown, "StartCount.ogg");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.ButtonClick, "ButtonClick.ogg");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.Revival, "Revival.ogg");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.Die, "Die.ogg");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.ItemGet, "ItemGet.ogg");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.MonsterDamage1, "MonsterDamage1.ogg");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.MonsterDamage2, "MonsterDamage2.ogg");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.RewardGet, "RewardGet.ogg");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.Upgrade, "Upgrade.ogg");

        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.BackClick, "BackClick.wav");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.PopupOpen, "PopupOpen.mp3");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.Impossible, "Impossible.mp3");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.EquipInstall, "EquipInstall.mp3");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.Rebirth, "Rebirth.ogg");
        Singleton<HDModel.HDSound>.Instance.AddSound((int)SoundType.MissileDamage, "MissileDamage.wav");
    }
}
