/*
 * Promotional banner popup that shows one large ad at a time, plus a scrollable row of small
 * buttons for switching between ads. Setting hides all eight small buttons, moves a
 * country-dependent set of five into the grid, and picks a random starting ad. GameChange then
 * activates the matching GameADs entry and, for some ads, the language variant for the player's
 * country. bannerType records the current ad so that ClickBannerButton can open its store page.
 */
using System;
using UnityEngine;
using DormeBex;
using DefineEnum;
using DefineStruct;

public class BannerPopup : PopupBase
{
    public UISprite Image;
    private bool zombie = false;
    private bool closeFlag = false;
    public UIAtlas StealerAtlas;

    //banner crop(hero, taptown, zombie, assassin, knights, farming, evolutionhero, brickbreaker)
    public GameObject[] GameADs;

    /// <summary>
    /// Per-ad language variant objects. GameChange activates one entry for the country and
    /// deactivates the others in the same array.
    /// </summary>
    public GameObject[] SwordKnightLanguage;
    public GameObject[] FarmingLanguage;
    public GameObject[] AssassinLanguage;
    public GameObject[] BrickBreakerLanguage;

    public UIPanel BottomScrollView;
    public UISprite fourSprite;
    public UIButton fourButton;
    public HDLabel fourLabel;
    public GameObject fiveButton;

    /// <summary>
    /// Setting uses indices 0 to 7, so at least eight buttons are required.
    /// </summary>
    public GameObject[] SmallButtons;
    public UIGrid Grid;
    public Transform HideParent;
    public UIScrollView mScrollView;

    /// <summary>
    /// The current ad. Only GameChange sets it, and ClickBannerButton reads it.
    /// </summary>
    DefineEnum.BannerType bannerType;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
        m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        SetAppearAnimationType(PopupAnimationType.Scale1);

        DeleteDelegate = DeleteMethod;
    }

    protected override void StartPopup()
    {

    }

    protected override void EnablePopup()
    {
        // The bottom scroll panel renders 10 queue slots, 20 depths and one sorting order above
        // the popup panel, so the button row stays in front.
        BottomScrollView.startingRenderQueue = m_Panel.startingRenderQueue + 10;
        BottomScrollView.depth = m_Panel.depth + 20;
        BottomScrollView.sortingOrder = m_Panel.sortingOrder + 1;
    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {

    }

    protected override void LateUpdatePopup()
    {
        // While the popup is open, the image alpha is forced back to 1 every frame, overriding any
        // fade. Once DeleteMethod sets closeFlag, the image is left free to fade with the popup.
        if (Image.alpha != 1.0f && closeFlag == false)
            Image.alpha = 1.0f;
    }

    public void Setting()
    {
        // Every small button is first moved to HideParent, so buttons placed by an earlier call do
        // not remain in the grid.
        for (int i = 0; i < 8; i++)
        {
            SmallButtons[i].transform.parent = HideParent;
        }

        int tempRandom;

        // Random.Range(0, 4) has an exclusive upper bound, so it picks one of four starting ads.
        // KR moves buttons 5, 4, 1, 6 and 3 into the grid and uses EvolutionHero as case 3; other
        // countries use 7, 1, 4, 5 and 3 with BrickBreaker.
        if (DataManager.instance.m_eCountryCode == HDCountryCode.KR)
        {
            tempRandom = UnityEngine.Random.Range(0, 4);
            SmallButtons[5].transform.parent = Grid.transform;
            SmallButtons[4].transform.parent = Grid.transform;
            SmallButtons[1].transform.parent = Grid.transform;
            SmallButtons[6].transform.parent = Grid.transform;
            SmallButtons[3].transform.parent = Grid.transform;

            switch (tempRandom)
            {
                case 0:
                    GameChange(DefineEnum.BannerType.Farming);
                    break;
                case 1:
                    GameChange(DefineEnum.BannerType.SwordKnight);
                    break;
                case 2:
                    GameChange(DefineEnum.BannerType.TapTown);
                    break;
                case 3:
                    GameChange(DefineEnum.BannerType.EvolutionHero);
                    break;
            }
        }
        else
        {
            tempRandom = UnityEngine.Random.Range(0, 4);
            SmallButtons[7].transform.parent = Grid.transform;
            SmallButtons[1].transform.parent = Grid.transform;
            SmallButtons[4].transform.parent = Grid.transform;
            SmallButtons[5].transform.parent = Grid.transform;
            SmallButtons[3].transform.parent = Grid.transform;
            switch (tempRandom)
            {
                case 0:
                    GameChange(DefineEnum.BannerType.Farming);
                    break;
                case 1:
                    GameChange(DefineEnum.BannerType.SwordKnight);
                    break;
                case 2:
                    GameChange(DefineEnum.BannerType.TapTown);
                    break;
                case 3:
                    GameChange(DefineEnum.BannerType.BrickBreaker);
                    break;
            }
        }

        // Reposition lays out the newly parented buttons, and ResetPosition returns the scroll
        // view to its start for the new content.
        Grid.Reposition();
        mScrollView.ResetPosition();
    }

    /// <summary>
    /// Registered as DeleteDelegate and also called by ExitButton. Setting the flag a second time
    /// has no further effect.
    /// </summary>
    public void DeleteMethod()
    {
        closeFlag = true;
    }

    public void ExitButton()
    {
        DeleteMethod();
        ClosePopup();
    }

    /// <summary>
    /// Each small-button handler only switches the large ad through GameChange.
    /// </summary>
    public void ClickGameChange_Hero()
    {
        GameChange(DefineEnum.BannerType.Hero);

    }

    public void ClickGameChange_TapTown()
    {
        GameChange(DefineEnum.BannerType.TapTown);
    }

    public void ClickGameChange_Assassin()
    {
        GameChange(DefineEnum.BannerType.Assassin);


    }

    public void ClickGameChange_Zombie()
    {
        GameChange(DefineEnum.BannerType.Zombie);
    }

    public void ClickGameChange_SwordKnights()
    {
        GameChange(DefineEnum.BannerType.SwordKnight);

    }

    public void ClickGameChange_Farming()
    {
        GameChange(DefineEnum.BannerType.Farming);
    }

    public void ClickGameChange_EvolutionHero()
    {
        GameChange(DefineEnum.BannerType.EvolutionHero);

    }

    public void ClickGameChange_BrickBreaker()
    {
        GameChange(DefineEnum.BannerType.BrickBreaker);
    }

    private void GameChange(DefineEnum.BannerType bType)
    {
        bannerType = bType;

        // All ads are hidden before the chosen one is shown, so exactly one GameADs entry stays
        // active.
        for (int i = 0; i < GameADs.Length; i++)
        {
            GameADs[i].SetActive(false);
        }
        GameADs[(int)bannerType].SetActive(true);

        switch (bannerType)
        {
            case DefineEnum.BannerType.Farming:
                // Farming variants: KR shows entry 0, TW shows entry 1, and any other country
                // shows entry 2.
                switch (DataManager.instance.m_eCountryCode)
                {
                    case HDCountryCode.KR:
                        FarmingLanguage[0].SetActive(true);
                        FarmingLanguage[1].SetActive(false);
                        FarmingLanguage[2].SetActive(false);
                        break;
                    case HDCountryCode.TW:
                        FarmingLanguage[0].SetActive(false);
                        FarmingLanguage[1].SetActive(true);
                        FarmingLanguage[2].SetActive(false);
                        break;
                    default://global 
                        FarmingLanguage[0].SetActive(false);
                        FarmingLanguage[1].SetActive(false);
                        FarmingLanguage[2].SetActive(true);
                        break;
                }

                break;
            case DefineEnum.BannerType.SwordKnight:
                // SwordKnight variants: KR shows entry 2, TW shows entry 1, JP shows entry 3, and
                // others show entry 0.
                switch (DataManager.instance.m_eCountryCode)
                {
                    case HDCountryCode.KR:
                        SwordKnightLanguage[0].SetActive(false);
                        SwordKnightLanguage[1].SetActive(false);
                        SwordKnightLanguage[2].SetActive(true);
                        SwordKnightLanguage[3].SetActive(false);
                        break;
                    case HDCountryCode.TW:
                        SwordKnightLanguage[0].SetActive(false);
                        SwordKnightLanguage[1].SetActive(true);
                        SwordKnightLanguage[2].SetActive(false);
                        SwordKnightLanguage[3].SetActive(false);
                        break;
                    case HDCountryCode.JP:
                        SwordKnightLanguage[0].SetActive(false);
                        SwordKnightLanguage[1].SetActive(false);
                        SwordKnightLanguage[2].SetActive(false);
                        SwordKnightLanguage[3].SetActive(true);
                        break;
                    default://global 
                        SwordKnightLanguage[0].SetActive(true);
                        SwordKnightLanguage[1].SetActive(false);
                        SwordKnightLanguage[2].SetActive(false);
                        SwordKnightLanguage[3].SetActive(false);
                        break;
                }
                break;
            case DefineEnum.BannerType.Assassin:
                // Assassin variants: KR shows entry 0, JP shows entry 2, and others show entry 1.
                switch (DataManager.instance.m_eCountryCode)
                {
                    case HDCountryCode.KR:
                        AssassinLanguage[0].SetActive(true);
                        AssassinLanguage[1].SetActive(false);
                        AssassinLanguage[2].SetActive(false);
                        break;
                    case HDCountryCode.JP:
                        AssassinLanguage[0].SetActive(false);
                        AssassinLanguage[1].SetActive(false);
                        AssassinLanguage[2].SetActive(true);
                        break;
                    default://global 
                        AssassinLanguage[0].SetActive(false);
                        AssassinLanguage[1].SetActive(true);
                        AssassinLanguage[2].SetActive(false);
                        break;
                }
                break;
            // These ads have no language variants, so only the GameADs entry changes.
            case DefineEnum.BannerType.TapTown:
                break;
            case DefineEnum.BannerType.Zombie:
                break;
            case DefineEnum.BannerType.EvolutionHero:
                break;
            case DefineEnum.BannerType.Hero:
                break;
            case DefineEnum.BannerType.BrickBreaker:
                // Every country, including the end value, activates BrickBreaker entry 0, and no
                // other entry is touched.
                switch (DataManager.instance.m_eCountryCode)
                {
                    case HDCountryCode.end:
                    default://global
                        BrickBreakerLanguage [0].SetActive(true);
                        break;
                }
                    break;
        }
    }

    public void ClickBannerButton()
    {
        // Opens the store page for the current ad through Application.OpenURL. Hero has no case
        // here, so clicking while it is shown opens nothing.
        switch (bannerType)
        {
            case DefineEnum.BannerType.Farming:
                Application.OpenURL("market://details?id=com.example.farmingtower");
                break;
            case DefineEnum.BannerType.SwordKnight:
                Application.OpenURL("market://details?id=com.example.stealer");
                break;
            case DefineEnum.BannerType.TapTown:
                Application.OpenURL("market://details?id=com.example.herostores");
                break;
            case DefineEnum.BannerType.Zombie:
                Application.OpenURL("market://details?id=com.example.zombieshooter");
                break;
            case DefineEnum.BannerType.Assassin:
                Application.OpenURL("market://details?id=com.example.heroassassin");
                break;
            case DefineEnum.BannerType.EvolutionHero:
                Application.OpenURL("market://details?id=com.example.evolutionhero");
                break;
            case DefineEnum.BannerType.BrickBreaker:
                Application.OpenURL("market://details?id=com.example.mercenary");
                break;
        }
    }
}
