/*
 * Runs a gamble reward popup that starts as a closed box and reveals whatever result DataManager
 * currently holds. Setting puts the view into the closed-box state. The open animation's
 * after-delegate then allows the box to be touched. ClickOpenTouch plays the effect and records a
 * timestamp, and UpdatePopup waits 0.3 seconds before showing the equipment, pet or artifact
 * result and the follow-up buttons. ClickMoreButton pays the sale price, returns the view to the
 * closed box and asks DataManager for a new result, which the next touch reveals.
 */
using UnityEngine;

using DefineHeader;

public class GamblePopup : DormeBex.PopupBase
{
    public UISprite EquipBakcground;
    public UISprite EquipSprite;
    public UIButton EquipButton;
    public HDLabel EquipGradeLabel;

    public UISprite PetSprite;
    public UIButton PetButton;
    public HDLabel PetGradeLabel;

    public UISprite ArtifactSprite;
    public UIButton ArtifactButton;

    /// <summary>
    /// Used as an index into CommonHeader.GambleCost and GambleSaleCost, so its integer value must
    /// be within both arrays.
    /// </summary>
    public DefineEnum.GambleType eGambleType;

    /// <summary>
    /// Slot passed to EquipmentGamble when a non-All equipment gamble is bought again. Setting
    /// resets it to Max, so a caller wanting a specific slot must assign it after calling Setting.
    /// </summary>
    public DefineEnum.EquipType eEquipGambleType;

    /// <summary>
    /// Passed to PetGamble when a non-All pet gamble is bought again. Setting does not reset it, so
    /// it keeps whatever value it had last.
    /// </summary>
    public DefineEnum.PetType ePetGambleType;

    public GameObject MoreBuyButton;
    public GameObject MoreOkayButton;
    public GameObject SingleOkayButton;
    public GameObject OpenTouchButton;

    public HDLabel mNameLabel;
    public HDLabel mAbilityLabel;

    public HDLabel mMoreBuySaleCostLabel;

    public ParticleSystem OpenEffect;

    public GameObject TouchButtonObject;
    public GameObject TouchLabelObject;

    public GameObject BackLightObject;

    public GameObject BoxObject;

    public RectEffectScript[] SSRectEffect;

    public HDButton CloseButton;


    DataManager DM;

    /// <summary>
    /// Set by OpenCelemony once the appear animation finishes, and required by ClickOpenTouch.
    /// Nothing shown clears it, so it stays true after the first opening.
    /// </summary>
    bool OpenCelomonyEndFlag = false;
    /// <summary>
    /// Chooses between the Okay button alone and the buy-again pair with its discounted price
    /// label.
    /// </summary>
    bool isNoSale = false;

    /// <summary>
    /// Real time of the last touch, measured against in UpdatePopup.
    /// </summary>
    float OpenTime;
    /// <summary>
    /// True between a touch and the reveal. It blocks repeated touches and drives the timer in
    /// UpdatePopup.
    /// </summary>
    bool OpenFlag;
    /// <summary>
    /// Set when a reveal finishes and cleared again by Setting.
    /// </summary>
    bool OpenCompleteFlag;

    bool mBlackGold = false;

    int mItemIndex = 0;

    private HDModel.SecValueInt32 useCost;

    int EquipSize = 0;

    /// <summary>
    /// Reused buffer for building equipment sprite names; EquipSetting empties it before each use.
    /// </summary>
    System.Text.StringBuilder sb;

	public ArtifactPopup artifactPopup;

    #region BaseFunction
    /// <summary>
    /// Connects the base-class tween, panel and background references and hooks up the close and
    /// after-open delegates. It must run before Setting or any click handler, because those rely on
    /// DM and sb.
    /// </summary>
    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        this.SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);

        DM = DataManager.instance;

        DeleteDelegate = this.DeleteMethod;

        // Touch-to-open only becomes possible after this delegate fires, which prevents the box
        // from opening while it is still animating in.
        OpenAfterDelegate = this.OpenCelemony;

        if (CloseButton != null)
        {
            CloseButton.NoButtonFlag = true;
        }

        useCost = new HDModel.SecValueInt32(5f);

        sb = new System.Text.StringBuilder();
    }
    /// <summary>
    /// Polls every frame, but only acts once per touch. The first frame after the 0.3-second delay
    /// clears OpenFlag, which stops the reveal from repeating.
    /// </summary>
    protected override void UpdatePopup()
    {
        if (OpenFlag)
        {
            // Uses unscaled real time, so the reveal still happens when Time.timeScale is zero.
            // For example, a touch at 12.0 seconds is revealed on the first frame after 12.3
            // seconds.
            if (Time.realtimeSinceStartup - OpenTime > 0.3f)
            {
                OpenFlag = false;
                OpenCompleteFlag = true;

                if (!isNoSale)
                {
                    MoreBuyButton.SetActive(true);
                    MoreOkayButton.SetActive(true);

                    // NGUI [s] markup strikes through the regular price, and the sale price is
                    // shown after the arrow.
                    mMoreBuySaleCostLabel.ForceText(string.Format("[s]{0}[/s]→{1}", CommonHeader.GambleCost[(int)eGambleType], CommonHeader.GambleSaleCost[(int)eGambleType]));
                }
                else
                {
                    SingleOkayButton.SetActive(true);
                }

                TouchLabelObject.SetActive(false);

                TouchButtonObject.SetActive(false);

                OpenEffect.gameObject.SetActive(false);

                BoxObject.SetActive(false);

                mNameLabel.gameObject.SetActive(true);
                mAbilityLabel.gameObject.SetActive(true);

                switch (eGambleType)
                {
                    case DefineEnum.GambleType.Equipment:
                    case DefineEnum.GambleType.EquipmentAll:
                        DefineStruct.EquipmentData Date = DM.mEquipData.GetData(DM.mGambleEquipInfo.Type, DM.mGambleEquipInfo.Tier);

                        EquipBakcground.gameObject.SetActive(true);

                        // The tier sets the background frame, and the grade fills the grade label.
                        EquipTierSetting(DM.mGambleEquipInfo.Tier);

                        EquipGradeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText"), DM.mGambleEquipInfo.Grade));

                        EquipSetting();
                        break;

                    case DefineEnum.GambleType.Pet:
                    case DefineEnum.GambleType.PetAll:
                        PetSprite.gameObject.SetActive(true);

                        switch (DM.mGamblePetInfo.ePetType)
                        {
                            case DefineEnum.PetType.Grounder:
                                mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetGrounderCellText"), DM.mGamblePetInfo.nSpriteIndex));

                                PetSprite.spriteName = string.Format("petg{0}", DM.mGamblePetInfo.nSpriteIndex);

                                PetGradeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText"), DM.mGamblePetInfo.Grade));
                                break;
                            case DefineEnum.PetType.Flyer:
                                // Flyer names add 10 to the sprite index, so index 3 is displayed
                                // as 13 while the sprite stays petf3.
                                mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetFlyerCellText"), DM.mGamblePetInfo.nSpriteIndex + 10));

                                PetSprite.spriteName = string.Format("petf{0}", DM.mGamblePetInfo.nSpriteIndex);

                                PetGradeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText"), DM.mGamblePetInfo.Grade));
                                break;
                        }

                        // Copies the revealed sprite into the button's normal state so the button
                        // keeps showing the pet.
                        PetButton.normalSprite = PetSprite.spriteName;
                        break;

                    case DefineEnum.GambleType.Artifact:
                        ArtifactSprite.gameObject.SetActive(true);

						// DM.mGambleArtifactInfo serves as the key both for the artifact data
						// lookup and for the index into mArtifactDataList.
						DefineStruct.ArtifactData Data = DM.mArtifactData.GetData(DM.mGambleArtifactInfo);
                        DefineStruct.ArtifactInfo Info = DM.mArtifactDataList[DM.mGambleArtifactInfo];

                        mNameLabel.ForceText(HDTextLanguage.TextManager.instance.GetText(Data.Name));

                        ArtifactSprite.spriteName = Data.SpriteName;
                        ArtifactButton.normalSprite = Data.SpriteName;

						// An artifact popup passed in by a caller is refreshed once after the
						// reveal. The reference is then dropped so that later reveals leave it
						// alone.
						if(artifactPopup != null)
						{
							artifactPopup.Setting();
							artifactPopup = null;
						}
                        break;
                }
            }
        }
    }
    #endregion

    #region Setting
    /// <summary>
    /// Resets every result widget to the closed-box state and stores the gamble type and sale mode.
    /// Call it before the popup opens, because UpdatePopup and ClickMoreButton both read
    /// eGambleType.
    /// </summary>
    public void Setting(DefineEnum.GambleType eType, bool noSale = false)
    {
        TouchButtonObject.SetActive(true);

        mNameLabel.gameObject.SetActive(false);
        mAbilityLabel.gameObject.SetActive(false);

        BoxObject.SetActive(true);

        EquipBakcground.gameObject.SetActive(false);
        PetSprite.gameObject.SetActive(false);
        ArtifactSprite.gameObject.SetActive(false);

        MoreBuyButton.SetActive(false);
        MoreOkayButton.SetActive(false);
        SingleOkayButton.SetActive(false);

        OpenEffect.gameObject.SetActive(false);

        TouchLabelObject.SetActive(true);
        TouchButtonObject.SetActive(true);

        eGambleType = eType;

        isNoSale = noSale;

        eEquipGambleType = DefineEnum.EquipType.Max;

        OpenCompleteFlag = false;

        // Only the hint text differs by type here; the name label is filled later, at reveal time.
        switch (eType)
        { 
            case DefineEnum.GambleType.Equipment:
            case DefineEnum.GambleType.EquipmentAll:
                mAbilityLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("EquipmentGetCommentText"));
                break;

            case DefineEnum.GambleType.Pet:
            case DefineEnum.GambleType.PetAll:
                    mAbilityLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("PetGetCommentText"));
                break;
            case DefineEnum.GambleType.Artifact:
                mAbilityLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("ArtifactGetCommentText"));
                break;
        }
    }
    #endregion 

    /// <summary>
    /// Public entry point for the close button.
    /// </summary>
    public void CloseGamblePopup()
    {
        this.DeleteMethod();
    }

    #region Delete
    void DeleteMethod()
    {
        this.ClosePopup();
    }
    #endregion

    /// <summary>
    /// Runs through OpenAfterDelegate when the appear animation ends and enables ClickOpenTouch.
    /// </summary>
    void OpenCelemony()
    {
        OpenCelomonyEndFlag = true;
    }

    /// <summary>
    /// Opens a detail popup for the current result. Equipment and pets are found by storage index
    /// using type and unique index, and artifacts by their index. The last argument passed to
    /// Setting is false in every case.
    /// </summary>
    public void ClickItemInfo()
    {
        switch (eGambleType)
        {
            case DefineEnum.GambleType.Equipment:
            case DefineEnum.GambleType.EquipmentAll:
                EquipInfoPopup equipPopup = DormeBex.PopupManager.instance.CreatePopup<EquipInfoPopup>(DefineEnum.PopupType.EquipInfoPopup);
                equipPopup.Setting(DM.GetEquipmentStorageIndex(DM.mGambleEquipInfo.Type, DM.mGambleEquipInfo.UniqueIndex), false, DM.mGambleEquipInfo.Type);
                break;

            case DefineEnum.GambleType.Pet:
            case DefineEnum.GambleType.PetAll:
                PetInfoPopup petPopup = DormeBex.PopupManager.instance.CreatePopup<PetInfoPopup>(DefineEnum.PopupType.PetInfoPopup);
                petPopup.Setting(DM.GetPetStorageIndex(DM.mGamblePetInfo.ePetType, DM.mGamblePetInfo.UniqueIndex), false, DM.mGamblePetInfo.ePetType, false);
                break;

            case DefineEnum.GambleType.Artifact:
                ArtifactInfoPopup artifactPopup = DormeBex.PopupManager.instance.CreatePopup<ArtifactInfoPopup>(DefineEnum.PopupType.ArtifactInfoPopup);
				artifactPopup.Setting((int)DM.mGambleArtifactInfo);
                break;
        }
    }

    /// <summary>
    /// 장비 희귀도 셋팅
    /// </summary>
    void EquipTierSetting(int grade)
    {
        // Only tiers 0 to 4 are mapped; any other value leaves the previous background sprite
        // unchanged.
        switch (grade)
        { 
            case 0:
                EquipBakcground.spriteName ="ui_item_31";
                break;
            case 1:
                EquipBakcground.spriteName = "ui_item_7";
                break;
            case 2:
                EquipBakcground.spriteName = "ui_item_8";
                break;
            case 3:
                EquipBakcground.spriteName = "ui_item_9";
                break;
            case 4:
                EquipBakcground.spriteName = "ui_item_10";
                break;
        }

        // Keeps the button's normal sprite in step with the frame so the button does not change
        // image.
        EquipButton.normalSprite = EquipBakcground.spriteName;
    }

    /// <summary>
    /// 장비 부위와 등급 숫자에 따라서 아이콘 이름 조합해서 해당 아이콘 출력.
    /// </summary>
    void EquipSetting()
    {
        // The grade wraps into a cycle for each slot: 170 for weapons, 17 for jackets and heads,
        // 100 for knives. For example, a jacket of grade 18 gives (17 % 17) + 1 = 1, which is
        // armor1, and a weapon of grade 171 gives weapon1. Any other slot leaves the sprite and
        // name unchanged.
        switch (DM.mGambleEquipInfo.Type)
        {
            case DefineEnum.EquipType.WeaponL:
                sb.Remove(0, sb.Length);
                sb.Append("weapon");
                // The same wrapped number is used for both the sprite name and the name label, so
                // the two always match.
                sb.Append((DM.mGambleEquipInfo.Grade - 1) % 170 + 1);                
                mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName"), (DM.mGambleEquipInfo.Grade - 1) % 170 + 1));
                EquipSprite.spriteName = sb.ToString();
                Util.instance.SizeAfterCallback(EquipBakcground.width, EquipBakcground, EquipSprite, 0.2f, DefineEnum.PerfectSizeType.Long);
                // Weapon sprites are turned 45 degrees, knives -45, and armor and heads stay
                // upright. The rotation is set in every case because the sprite is reused from
                // earlier reveals.
                EquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 45);
                break;
            case DefineEnum.EquipType.Jacket:
                sb.Remove(0, sb.Length);
                sb.Append("armor");
                sb.Append((DM.mGambleEquipInfo.Grade - 1) % 17 + 1);
                mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ArmorName"), (DM.mGambleEquipInfo.Grade - 1) % 17 + 1));
                EquipSprite.spriteName = sb.ToString();
                // The jacket is the only case that passes 0.4 rather than 0.2 to
                // SizeAfterCallback.
                Util.instance.SizeAfterCallback(EquipBakcground.width, EquipBakcground, EquipSprite, 0.4f, DefineEnum.PerfectSizeType.Long);
                EquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
            case DefineEnum.EquipType.WeaponR:
                sb.Remove(0, sb.Length);
                sb.Append("weapon");
                sb.Append((DM.mGambleEquipInfo.Grade - 1) % 170 + 1);
                mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName"), (DM.mGambleEquipInfo.Grade - 1) % 170 + 1));
                EquipSprite.spriteName = sb.ToString();
                Util.instance.SizeAfterCallback(EquipBakcground.width, EquipBakcground, EquipSprite, 0.2f, DefineEnum.PerfectSizeType.Long);
                EquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 45);
                break;
            case DefineEnum.EquipType.Head:
                sb.Remove(0, sb.Length);
                sb.Append("head");
                sb.Append((DM.mGambleEquipInfo.Grade - 1) % 17 + 1);
                mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("HeadName"), (DM.mGambleEquipInfo.Grade - 1) % 17 + 1));
                EquipSprite.spriteName = sb.ToString();
                Util.instance.SizeAfterCallback(EquipBakcground.width, EquipBakcground, EquipSprite, 0.2f, DefineEnum.PerfectSizeType.Long);
                EquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;

            case DefineEnum.EquipType.Knife:
                sb.Remove(0, sb.Length);
                // The knife sprite name is only the wrapped number, with no prefix.
                sb.Append((DM.mGambleEquipInfo.Grade - 1) % 100 + 1);
                mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Knife"), (DM.mGambleEquipInfo.Grade - 1) % 100 + 1));
                EquipSprite.spriteName = sb.ToString();
                Util.instance.SizeAfterCallback(EquipBakcground.width, EquipBakcground, EquipSprite, 0.2f, DefineEnum.PerfectSizeType.Long);
                EquipSprite.transform.localRotation = Quaternion.Euler(0, 0, -45);
                break;
        }
    }

    public void ClickOpenTouch()
    {
        // Touches are ignored until the box has finished appearing and while a reveal is already
        // pending.
        if (OpenCelomonyEndFlag && !OpenFlag)
        {
            OpenTime = Time.realtimeSinceStartup;

            OpenEffect.gameObject.SetActive(true);
            // Stop followed by Play restarts the particle effect from the beginning, even if it
            // was still playing.
            OpenEffect.Stop();
            OpenEffect.Play();

            OpenFlag = true;
        }
    }

    //GambleCost
    public void ClickMoreButton()
    {
        // Only the sale price is checked and charged, never the regular GambleCost. The view is
        // then reset exactly as Setting does, except that the type and flags are kept, so the same
        // popup can open a new box.
        if (DM.sMagicStone.Value >= CommonHeader.GambleSaleCost[(int)eGambleType])
        {
            DM.UseMagicStone(CommonHeader.GambleSaleCost[(int)eGambleType]);

            TouchButtonObject.SetActive(true);

            mNameLabel.gameObject.SetActive(false);
            mAbilityLabel.gameObject.SetActive(false);

            BoxObject.SetActive(true);

            EquipBakcground.gameObject.SetActive(false);
            PetSprite.gameObject.SetActive(false);
            ArtifactSprite.gameObject.SetActive(false);

            MoreBuyButton.SetActive(false);
            MoreOkayButton.SetActive(false);
            SingleOkayButton.SetActive(false);

            OpenEffect.gameObject.SetActive(false);

            TouchLabelObject.SetActive(true);
            TouchButtonObject.SetActive(true);

            switch (eGambleType)
            {
                case DefineEnum.GambleType.Equipment:
                case DefineEnum.GambleType.EquipmentAll:
                    // Integer division turns the best wave into a tier. For example, a best wave
                    // of 37 gives tier 3.
                    int equipTier = DM.sBestWave.Value / 10;

                    if (eGambleType == DefineEnum.GambleType.EquipmentAll)
                    {
                        // Random.Range with int bounds excludes the maximum, so the slot is one of
                        // the first five EquipType values (0 to 4).
                        DM.EquipmentGamble((DefineEnum.EquipType)Random.Range(0, 5), equipTier);
                    }
                    else
                    {
                        DM.EquipmentGamble(eEquipGambleType, equipTier);
                    }
                    break;

                case DefineEnum.GambleType.Pet:
                case DefineEnum.GambleType.PetAll:
                    int petTier = DM.sBestWave.Value / 10;

                    if (eGambleType == DefineEnum.GambleType.PetAll)
                    {
                        // Picks pet type 0 or 1, because the upper bound 2 is excluded.
                        DM.PetGamble((DefineEnum.PetType)Random.Range(0, 2), petTier);
                    }
                    else
                    {
                        DM.PetGamble(ePetGambleType, petTier);
                    }
                    break;

                case DefineEnum.GambleType.Artifact:
                    DM.ArtifactGamble();
                    break;
            }
        }
        else
        {
            // When the balance is too low nothing is charged and nothing changes; the only result
            // is a toast message.
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"), false);
        }
    }
}
