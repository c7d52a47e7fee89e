/*
 * Popup for play-time rewards: it shows the reward that is claimable now, up to three upcoming
 * rewards and one randomly chosen promotion banner. Setting pauses the game, fills the reward
 * texts through TextInit and NextSetting, and either enables claiming at once or starts the
 * PlayReward coroutine. That coroutine counts down each frame until DataManager.PlayRewardTime
 * reaches the required nPlayTime. bRewardPossibleFlag gates GetButtonClick, which claims through
 * DataManager, redraws for the next reward or shows the all-complete state. Exit unpauses the game
 * before it closes through the base ClosePopup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using HD.Patten;
using HDModel;

public class PlayRewardPopup : DormeBex.PopupBase
{
    public HDLabel NowRewardTextTimeLabel;
    public HDLabel NowRewardTimeLabel;
    public HDLabel NowRewardGetLabel;
    public HDLabel NowRewardLabel;
    public HDLabel NextRewardTextLabel;
    public HDLabel PlayRewardTimeLabel;
    public HDLabel PlayRewardTimeTextLabel;
    public UISprite NowRewardSprite;
    public UISprite[] NextRewardSprite;
    public HDLabel NextRewardTitleTextLabel;
    public UISprite[] NextRewardBackgroundSprite;
    public GameObject CompleteButton;
    public GameObject GetButton;

    /// <summary>
    /// This is cached in InitializePopup, which runs from the base Awake, so Setting, PlayReward
    /// and GetButtonClick all rely on Awake having run first.
    /// </summary>
    DataManager DM;

    bool bRewardPossibleFlag;               // 보상받기 시도 가능 타임인지
    bool bRewardGetWaitFlag;                // 보상 받기 시도 딜레이 시간 체크
    /// <summary>
    /// This gives two zero-padded fields, for example minutes 2 and seconds 5 become "02:05".
    /// </summary>
    string TimeFormat = "{0:d2}:{1:d2}";

    /// <summary>
    /// Setting indexes Banners from 0 to 6, so the array needs at least seven entries.
    /// </summary>
    public GameObject[] Banners;            // 배너

    public GameObject[] TapTownTitle;       // 배너 타이틀
    /// <summary>
    /// In SwordKnightTitle and FarmingTitle, index 0 is the default, 1 is JP, 2 is KR and 3 is TW;
    /// both arrays need four entries. TapTownTitle uses index 1 for US and 0 for everything else.
    /// </summary>
    public GameObject[] SwordKnightTitle;
    public GameObject[] FarmingTitle;

    DefineEnum.BannerType bannerType;

    // 초기화
    protected override void InitializePopup()
    {
        // GetComponentInChildren also searches this object itself. MainBackgroundSprite and
        // BackgroundSprite must be assigned, and a child named BackgroundPanel must exist, or this
        // hook throws during Awake.
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
        m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        // The base Awake sets UpDown before it calls this hook, so Scale1 chosen here is the type
        // that takes effect.
        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);

        DM = DataManager.instance;
    }

    public void Setting()
    {
        m_MeObject = gameObject;
        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);

        bRewardPossibleFlag = false;

        // The check is strict. When PlayRewardTime equals nPlayTime exactly, the else branch runs
        // and starts PlayReward, whose loop condition is already false, so claiming is enabled on
        // that coroutine's first run.
        if (DataManager.instance.PlayRewardTime > DataManager.instance.NowPlayRewardData(0).nPlayTime)
        {
            TextInit();
            NowRewardGetLabel.gameObject.SetActive(true);
            PlayRewardTimeTextLabel.gameObject.SetActive(false);
            NowRewardTextTimeLabel.gameObject.SetActive(false);
            NowRewardTimeLabel.gameObject.SetActive(false);

            bRewardPossibleFlag = true;
        }

        else
        {
            TextInit();
            NowRewardGetLabel.gameObject.SetActive(false);
            PlayRewardTimeTextLabel.gameObject.SetActive(true);
            NowRewardTextTimeLabel.gameObject.SetActive(true);
            NowRewardTimeLabel.gameObject.SetActive(true);
            
            // The coroutine is started by name, which also lets it be stopped by name. A second
            // copy starts only from GetButtonClick, which needs bRewardPossibleFlag, and that flag
            // is set only after the earlier loop has ended or was never needed.
            StartCoroutine("PlayReward");
        }

        // 게임 퍼즈 (게임 내에서만)
        DataManager.instance.GamePause(true);

        // 배너
        bannerType = (DefineEnum.BannerType)UnityEngine.Random.Range(0, 7);

        // 미국 외 지역은 EvolutionHero 제외.
        if (DM.m_eCountryCode != DefineEnum.HDCountryCode.US && bannerType == DefineEnum.BannerType.EvolutionHero) {
            // With integer arguments UnityEngine.Random.Range excludes the maximum, so the first
            // draw is 0 to 6. Outside US, drawing EvolutionHero causes one redraw from 0 to 5.
            bannerType = (DefineEnum.BannerType)UnityEngine.Random.Range(0, 6);
        }

        // All seven banners are hidden first, so exactly one is shown after the switch when the
        // drawn value matches a case.
        for (int i = 0; i < 7; ++i) {
            Banners[i].SetActive( false);
        }


        // The banner slots do not follow the enum order: Hero uses slot 5, Assassin 1, TapTown 0,
        // Zombie 4, SwordKnight 2, Farming 3 and EvolutionHero 6.
        switch (bannerType)
        {
            case DefineEnum.BannerType.Hero:
                Banners[5].SetActive(true);
                break;
            case DefineEnum.BannerType.Assassin:
                Banners[1].SetActive(true);
                break;
            case DefineEnum.BannerType.TapTown:
                Banners[0].SetActive(true);

                TapTownTitle[0].SetActive(false);
                TapTownTitle[1].SetActive(false);
                if (DM.m_eCountryCode == DefineEnum.HDCountryCode.US) {
                    TapTownTitle[1].SetActive(true);
                } else {
                    TapTownTitle[0].SetActive(true);
                }
                break;
            case DefineEnum.BannerType.Zombie:
                Banners[4].SetActive(true);
                break;
            case DefineEnum.BannerType.SwordKnight:
                Banners[2].SetActive(true);
                for (int i = 0; i < 4; ++i)
                {
                    SwordKnightTitle[i].SetActive(false);
                }

                switch (DM.m_eCountryCode)
                {
                    case DefineEnum.HDCountryCode.KR:
                        SwordKnightTitle[2].SetActive(true);
                        break;
                    case DefineEnum.HDCountryCode.JP:
                        SwordKnightTitle[1].SetActive(true);
                        break;
                    case DefineEnum.HDCountryCode.TW:
                        SwordKnightTitle[3].SetActive(true);
                        break;
                    default:
                        SwordKnightTitle[0].SetActive(true);
                        break;
                }
                break;
            case DefineEnum.BannerType.Farming:
                Banners[3].SetActive(true);
                for (int i = 0; i < 4; ++i)
                {
                    FarmingTitle[i].SetActive(false);
                }
                switch (DM.m_eCountryCode)
                {
                    case DefineEnum.HDCountryCode.KR:
                        FarmingTitle[2].SetActive(true);
                        break;
                    case DefineEnum.HDCountryCode.JP:
                        FarmingTitle[1].SetActive(true);
                        break;
                    case DefineEnum.HDCountryCode.TW:
                        FarmingTitle[3].SetActive(true);
                        break;
                    default:
                        FarmingTitle[0].SetActive(true);
                        break;
                }
                break;
            case DefineEnum.BannerType.EvolutionHero:
                Banners[6].SetActive(true);
                break;
        }
    }

    IEnumerator PlayReward()
    {
        float SpareTime = 0.0f;
        // The required time is read again each frame, so a change in NowPlayRewardData(0) while
        // the coroutine runs moves the target.
        while (DM.PlayRewardTime < DM.NowPlayRewardData(0).nPlayTime)
        {
            // Only the minutes and seconds parts are shown, with no hours. For example, 125.4 s
            // left shows "02:05", and 3700 s (1 h 1 min 40 s) shows "01:40".
            SpareTime = DM.NowPlayRewardData(0).nPlayTime - DM.PlayRewardTime;

            TimeSpan time = TimeSpan.FromSeconds(SpareTime);
            NowRewardTimeLabel.ForceText(string.Format(TimeFormat, time.Minutes, time.Seconds));

            yield return null;
        }

        // These are the same label changes Setting makes in its immediate-claim branch, applied
        // once the countdown ends.
        NowRewardGetLabel.gameObject.SetActive(true);
        PlayRewardTimeTextLabel.gameObject.SetActive(false);
        NowRewardTextTimeLabel.gameObject.SetActive(false);
        NowRewardTimeLabel.gameObject.SetActive(false);

        bRewardPossibleFlag = true;
    }

    public void TextInit()
    {
        // Each reward type picks its own localized format key and item sprite, with nRewardCount
        // filling the format. A type not listed here leaves the previous text and sprite in place.
        switch (DataManager.instance.NowPlayRewardData(0).eRewardType)
        {
            case DefineEnum.PlayRewardType.Gold:
                NowRewardLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NowText1"), DataManager.instance.NowPlayRewardData(0).nRewardCount));
                NowRewardSprite.spriteName = "ui_storeitem_12";
                break;
            case DefineEnum.PlayRewardType.MagicStone:
                NowRewardLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NowText2"), DataManager.instance.NowPlayRewardData(0).nRewardCount));
                NowRewardSprite.spriteName = "ui_storeitem_1";
                break;
            case DefineEnum.PlayRewardType.BlackGold:
                NowRewardLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NowText3"), DataManager.instance.NowPlayRewardData(0).nRewardCount));
                NowRewardSprite.spriteName = "ui_storeitem_27";
                break;
            case DefineEnum.PlayRewardType.BuffAutoSkill:
                NowRewardLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NowText4"), DataManager.instance.NowPlayRewardData(0).nRewardCount));
                NowRewardSprite.spriteName = "ui_storeitem_11";
                break;
            case DefineEnum.PlayRewardType.BuffGold2X:
                NowRewardLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NowText5"), DataManager.instance.NowPlayRewardData(0).nRewardCount));
                NowRewardSprite.spriteName = "ui_storeitem_25";
                break;
            case DefineEnum.PlayRewardType.RebirthPoint:
                NowRewardLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NowText6"), DataManager.instance.NowPlayRewardData(0).nRewardCount));
                NowRewardSprite.spriteName = "ui_storeitem_26";
                break;
            case DefineEnum.PlayRewardType.BossTicket:
                NowRewardLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NowText7"), DataManager.instance.NowPlayRewardData(0).nRewardCount));
                NowRewardSprite.spriteName = "ui_storeitem_13";
                break;
            case DefineEnum.PlayRewardType.InfiniteTicket:
                NowRewardLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NowText8"), DataManager.instance.NowPlayRewardData(0).nRewardCount));
                NowRewardSprite.spriteName = "ui_storeitem_14";
                break;
            case DefineEnum.PlayRewardType.GoldTicket:
                NowRewardLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NowText9"), DataManager.instance.NowPlayRewardData(0).nRewardCount));
                NowRewardSprite.spriteName = "ui_storeitem_15";
                break;
        }

        // Slots 1 to 3 of NowPlayRewardData are treated as the upcoming rewards; slot 0 is the
        // current one handled above.
        for (int i = 1; i < 4; ++i)
        {
            NextSetting(i);
        }
    }

    /// <summary>
    /// This draws upcoming reward number index into NextRewardSprite[index - 1], so the array needs
    /// three entries. Only index 1 also writes NextRewardTextLabel; indexes 2 and 3 get an icon
    /// only.
    /// </summary>
    void NextSetting(int index)
    {
        if (index == 1)
        {
            if (DataManager.instance.NextPlayRewardBeFlag(index))
            {
                switch (DataManager.instance.NowPlayRewardData(index).eRewardType)
                {
                    case DefineEnum.PlayRewardType.Gold:
                        NextRewardTextLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NextText1"), DataManager.instance.NowPlayRewardData(index).nRewardCount));
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_12";
                        break;
                    case DefineEnum.PlayRewardType.MagicStone:
                        NextRewardTextLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NextText2"), DataManager.instance.NowPlayRewardData(index).nRewardCount));
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_1";
                        break;
                    case DefineEnum.PlayRewardType.BlackGold:
                        NextRewardTextLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NextText3"), DataManager.instance.NowPlayRewardData(index).nRewardCount));
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_27";
                        break;
                    case DefineEnum.PlayRewardType.BuffAutoSkill:
                        NextRewardTextLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NextText4"), DataManager.instance.NowPlayRewardData(index).nRewardCount));
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_11";
                        break;
                    case DefineEnum.PlayRewardType.BuffGold2X:
                        NextRewardTextLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NextText5"), DataManager.instance.NowPlayRewardData(index).nRewardCount));
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_25";
                        break;
                    case DefineEnum.PlayRewardType.RebirthPoint:
                        NextRewardTextLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NextText6"), DataManager.instance.NowPlayRewardData(index).nRewardCount));
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_26";
                        break;
                    case DefineEnum.PlayRewardType.BossTicket:
                        NextRewardTextLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NextText7"), DataManager.instance.NowPlayRewardData(index).nRewardCount));
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_13";
                        break;
                    case DefineEnum.PlayRewardType.InfiniteTicket:
                        NextRewardTextLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NextText8"), DataManager.instance.NowPlayRewardData(index).nRewardCount));
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_14";
                        break;
                    case DefineEnum.PlayRewardType.GoldTicket:
                        NextRewardTextLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NextText9"), DataManager.instance.NowPlayRewardData(index).nRewardCount));
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_15";
                        break;
                }
            }
            else
            {
                // This only ever hides the sprite. Nothing in this class shows it again, so a slot
                // hidden once stays hidden even if a later TextInit finds a reward for it.
                NextRewardSprite[index-1].gameObject.SetActive(false);
            }
        }

        else if (index == 2)
        {
            if (DataManager.instance.NextPlayRewardBeFlag(index))
            {
                switch (DataManager.instance.NowPlayRewardData(index).eRewardType)
                {
                    case DefineEnum.PlayRewardType.Gold:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_12";
                        break;
                    case DefineEnum.PlayRewardType.MagicStone:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_1";
                        break;
                    case DefineEnum.PlayRewardType.BlackGold:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_27";
                        break;
                    case DefineEnum.PlayRewardType.BuffAutoSkill:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_11";
                        break;
                    case DefineEnum.PlayRewardType.BuffGold2X:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_25";
                        break;
                    case DefineEnum.PlayRewardType.RebirthPoint:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_26";
                        break;
                    case DefineEnum.PlayRewardType.BossTicket:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_13";
                        break;
                    case DefineEnum.PlayRewardType.InfiniteTicket:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_14";
                        break;
                    case DefineEnum.PlayRewardType.GoldTicket:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_15";
                        break;
                }
            }
            else
            {
                NextRewardSprite[index-1].gameObject.SetActive(false);
            }
        }

        else if (index == 3)
        {
            if (DataManager.instance.NextPlayRewardBeFlag(index))
            {
                switch (DataManager.instance.NowPlayRewardData(index).eRewardType)
                {
                    case DefineEnum.PlayRewardType.Gold:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_12";
                        break;
                    case DefineEnum.PlayRewardType.MagicStone:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_1";
                        break;
                    case DefineEnum.PlayRewardType.BlackGold:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_27";
                        break;
                    case DefineEnum.PlayRewardType.BuffAutoSkill:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_11";
                        break;
                    case DefineEnum.PlayRewardType.BuffGold2X:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_25";
                        break;
                    case DefineEnum.PlayRewardType.RebirthPoint:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_26";
                        break;
                    case DefineEnum.PlayRewardType.BossTicket:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_13";
                        break;
                    case DefineEnum.PlayRewardType.InfiniteTicket:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_14";
                        break;
                    case DefineEnum.PlayRewardType.GoldTicket:
                        NextRewardSprite[index - 1].spriteName = "ui_storeitem_15";
                        break;
                }
            }
            else
            {
                NextRewardSprite[index-1].gameObject.SetActive(false);
            }
        }
    }

    // 시작.
    protected override void StartPopup()
    {

    }

    protected override void EnablePopup()
    {

    }

    protected override void DisablePopup()
    {

    }

    protected override void UpdatePopup()
    {

    }

    protected override void LateUpdatePopup()
    {

    }

    public void Exit()
    {
        // The pause started in Setting is lifted here before the close animation begins.
        DataManager.instance.GamePause(false);
        ClosePopup();
    }

    public void GetButtonClick()
    {
        if (bRewardPossibleFlag == true)
        {
            // The flag is cleared before the claim so that repeated taps do nothing until one of
            // the branches below re-enables it.
            bRewardPossibleFlag = false;

            //보상 플레그

            DataManager.instance.PlayRewardGetFlag = true;
            // PlayRewardGetFlag is true only for the duration of this call and is reset as soon as
            // it returns.
            DM.GetPlayReward();
            DataManager.instance.PlayRewardGetFlag = false;

            //사운드 넣기
            Singleton<HDSound>.Instance.PlaySound(8, 1.0f);

            if (DataManager.instance.PlayRewardAllCompleteFlag == false)
            {
                // NowPlayRewardData(0) is read again after the claim, so this evaluates whichever
                // reward DataManager now reports as current, with the same strict comparison as
                // Setting.
                if (DataManager.instance.PlayRewardTime > DataManager.instance.NowPlayRewardData(0).nPlayTime)
                {
                    TextInit();
                    NowRewardGetLabel.gameObject.SetActive(true);
                    PlayRewardTimeTextLabel.gameObject.SetActive(false);
                    NowRewardTextTimeLabel.gameObject.SetActive(false);
                    NowRewardTimeLabel.gameObject.SetActive(false);

                    bRewardPossibleFlag = true;
                }

                else
                {
                    TextInit();
                    NowRewardGetLabel.gameObject.SetActive(false);
                    PlayRewardTimeTextLabel.gameObject.SetActive(true);
                    NowRewardTextTimeLabel.gameObject.SetActive(true);
                    NowRewardTimeLabel.gameObject.SetActive(true);

                    // Only this path writes the waiting caption; Setting leaves
                    // NowRewardTextTimeLabel with the text it already had.
                    NowRewardTextTimeLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_Text"));
                    StartCoroutine("PlayReward");
                }
            }

            else
            {
                // In the all-complete state bRewardPossibleFlag stays false, so the get button no
                // longer claims anything. The upcoming-reward text, title and backgrounds are
                // hidden, and CompleteButton is shown.
                NowRewardLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NextUpdateText"));
                NowRewardGetLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Complete"));
                NextRewardTextLabel.gameObject.SetActive(false);
                NextRewardTitleTextLabel.gameObject.SetActive(false);
                CompleteButton.SetActive(true);
                NextRewardBackgroundSprite[0].gameObject.SetActive(false);
                NextRewardBackgroundSprite[1].gameObject.SetActive(false);
                NextRewardBackgroundSprite[2].gameObject.SetActive(false);
            }
        }
    }

    public void ClickBannerButton()
    {
        switch (bannerType)
        {
            case DefineEnum.BannerType.Hero:
                Application.OpenURL("market://details?id=com.syvezo.heroprotect");
                break;
            case DefineEnum.BannerType.Assassin:
                Application.OpenURL("market://details?id=com.syvezo.heroassassin");
                break;
            case DefineEnum.BannerType.TapTown:
                Application.OpenURL("market://details?id=com.syvezo.herostores");
                break;
            case DefineEnum.BannerType.Zombie:
                Application.OpenURL("market://details?id=com.syvezo.zombieshooter");
                break;
            case DefineEnum.BannerType.SwordKnight:
                Application.OpenURL("market://details?id=com.syvezo.stealer");
                break;
            case DefineEnum.BannerType.Farming:
                Application.OpenURL("market://details?id=com.syvezo.farmingtower");
                break;
            case DefineEnum.BannerType.EvolutionHero:
                Application.OpenURL("market://details?id=com.syvezo.evolutionhero");
                break;
        }
    }
}
