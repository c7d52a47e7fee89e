/*
 * Fills a popup with one ranked player's profile: a Spine hero figure dressed in that player's
 * equipment or costume, plus the rank title and the equipment, pet, artifact and rebirth icons.
 * InitializePopup caches the tweens and the data manager and loads the equipment atlases once.
 * Setting then reads a RankerPool entry. On its first call it also looks up the skeleton slots
 * that CostumeChange and EquipmentChangeEx later fill with new region attachments. Slot
 * references, atlases and one StringBuilder are reused across calls, so Setting must run after
 * InitializePopup; closing hides the hero skeleton before the base popup closes.
 */
using System;

using UnityEngine;

using DefineEnum;

using DefineStruct;

using Spine.Unity;

using Spine;

public class RankingInfoPopup : DormeBex.PopupBase
{

	/// <summary>
	/// RankTitle holds the combined rank-and-nickname text for ranks other than 1 to 3. RankTitle2
	/// holds only the nickname, shown beside the medal sprite for the top three.
	/// </summary>
	public HDLabel RankTitle;

	public HDLabel RankTitle2;

	public UISprite RankingSprite;

	public SkeletonAnimation mHeroSA;

	/// <summary>
	/// Each equipment array is indexed by an EquipType value cast to int, and Setting loops five
	/// times, so each needs at least five entries. mGradeSprites holds the tier frame, and its
	/// width is the reference for sizing the matching item icon.
	/// </summary>
	public UISprite[] mGradeSprites;
    public UISprite[] mEquipSprites;
	public HDLabel[] mEquipReinforceLabels;
    public HDLabel[] mEquipGradeLabels;
	/// <summary>
	/// Pet arrays are indexed by PetType and two entries are read. The artifact arrays need eight
	/// entries and the rebirth arrays three, matching the fixed loop counts in Setting.
	/// </summary>
	public UISprite[] mPetSprites;
	public HDLabel[] mPetReinforceLabels;
	public HDLabel[] mPetGradeLabels;
    public UISprite[] mArtifactSprites;
    public HDLabel[] mArtifactLevelLabels;
	public UISprite[] mRebirthSprites;
	public HDLabel[] mRebirthLevelLabels;

    /// <summary>
    /// Ranker shown most recently; each Setting call overwrites it.
    /// </summary>
    DefineStruct.RankerPool mData;
    /// <summary>
    /// Per-slot atlases in the order left weapon, armor, right weapon, helmet, so indices 0 to 3
    /// match EquipmentSlot and the branches of EquipmentChangeEx. Resources.Load with "as" leaves
    /// an entry null if the asset is missing or of another type.
    /// </summary>
    AtlasAsset[] assets;
    /// <summary>
    /// Shared atlas that EquipmentChangeEx uses for item numbers below its per-slot threshold.
    /// CostumeAssets is the only atlas CostumeChange reads.
    /// </summary>
    AtlasAsset DefaultAssets;
    AtlasAsset CostumeAssets;
    /// <summary>
    /// Holds the weapon1, body, weapon2 and neck slots, found once in Setting and indexed by
    /// (int)EquipType in both dressing methods.
    /// </summary>
    Spine.Slot[] EquipmentSlot = new Spine.Slot[4];
    /// <summary>
    /// Receives the second image built in the head branches. EyeSlot's alpha is toggled to hide or
    /// show the eye.
    /// </summary>
    Spine.Slot HeadSlot;
    Spine.Slot EyeSlot;

    public HDButton CloseButton;

	DataManager DM;
    /// <summary>
    /// Reusable buffer for sprite and region names. Every use clears it with Remove(0, Length)
    /// first, so text from the previous name never carries into the next.
    /// </summary>
    System.Text.StringBuilder sb;
	SkeletonRenderer mHeroSR;
	/// <summary>
	/// Becomes true after the first slot lookup and is never reset, so later Setting calls reuse
	/// the cached slots.
	/// </summary>
	bool bFirst = false;

	/// <summary>
	/// Needs MainBackgroundSprite assigned and a child named "BackgroundPanel"; otherwise Find
	/// returns null and reading .gameObject throws.
	/// </summary>
	protected override void InitializePopup()
	{
		m_MeObject = base.gameObject;
		m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
		m_Panel = GetComponent<UIPanel>();
		BackgroundObject = transform.Find("BackgroundPanel").gameObject;
		SetAppearAnimationType(PopupAnimationType.Scale1);
        DM = DataManager.instance;

		// Both this delegate and ClickClosePopup go through DeleteMethod, so each of these close
		// paths hides the hero skeleton before closing.
		DeleteDelegate = DeleteMethod;

        if (CloseButton != null)
        {
            CloseButton.NoButtonFlag = true;
        }
        // Created here and also lazily in the dressing methods, so those methods still work if
        // called before initialization.
        sb = new System.Text.StringBuilder();

        assets = new AtlasAsset[4];
        assets[0] = Resources.Load("Spine/Equipment/LeftWeapon_Atlas") as AtlasAsset;
        assets[1] = Resources.Load("Spine/Equipment/Armor_Atlas") as AtlasAsset;
        assets[2] = Resources.Load("Spine/Equipment/RightWeapon_Atlas") as AtlasAsset;
        assets[3] = Resources.Load("Spine/Equipment/Helmet_Atlas") as AtlasAsset;
        DefaultAssets = Resources.Load("Spine/Equipment/Equipment_Atlas") as AtlasAsset;
        CostumeAssets = Resources.Load("Spine/Equipment/CostumeEquipment_Atlas") as AtlasAsset;
    }

	/// <summary>
	/// Nothing runs per frame; Setting writes all content once per ranker.
	/// </summary>
	protected override void UpdatePopup()
	{
	}

	/// <summary>
	/// Dresses the hero, then writes the title, equipment, pet, artifact and rebirth widgets from
	/// data. rank only chooses the title layout. The hero object is activated before its
	/// SkeletonRenderer is read.
	/// </summary>
	public void Setting(DefineStruct.RankerPool data, int rank)
	{
        mHeroSA.gameObject.SetActive(true);

		// Slot lookup runs once. Spine's FindSlot returns null for a name the skeleton lacks, and
		// later Attachment or alpha writes on that slot would then throw.
		if (!bFirst)
		{
		    mHeroSR = mHeroSA.GetComponent<SkeletonRenderer>();

            EquipmentSlot[0] = mHeroSR.skeleton.FindSlot("weapon1");
            EquipmentSlot[1] = mHeroSR.skeleton.FindSlot("body");
            EquipmentSlot[2] = mHeroSR.skeleton.FindSlot("weapon2");
            EquipmentSlot[3] = mHeroSR.skeleton.FindSlot("neck");
            HeadSlot = mHeroSR.skeleton.FindSlot("head");
            EyeSlot = mHeroSR.skeleton.FindSlot("eye");
            bFirst = true;
        }

		mData = data;
        Debug.Log("ElneBex Costume : " + mData.mRankingData.nCostumeNumber);
        // A costume number n above zero dresses the four slots from costume index n − 1; for
        // example, 3 uses index 2. Zero or a negative number falls back to each equipment entry,
        // and only EquipType values 0 to 3 are dressed.
        if (mData.mRankingData.nCostumeNumber > 0)
        {
            for (int i = 0; i < 4; i++)
            {
                CostumeChange((EquipType)i, mData.mRankingData.nCostumeNumber - 1);
            }
        }
        else
        {
            Debug.Log("ElneBex ChangeEX");
            for (int i = 0; i < 4; i++)
            {
                // The equipment grade is passed as EquipmentChangeEx's index argument, leaving its
                // Grade parameter at the default 0, so no outline color is written on this path.
                EquipmentChangeEx((EquipType)i, mData.mRankingData.vEquipList[(EquipType)i].Grade);
            }
        }

		// Ranks 1, 2 and 3 pick medal sprites ui_ranking_icon_0, _1 and _2 with the bare nickname.
		// Any other value, including 0 or a negative rank, hides the medal and formats the
		// localized RankingCellText with rank and nickname as arguments.
		switch (rank)
		{
			case 1:
				RankTitle2.gameObject.SetActive(true);
                RankTitle.gameObject.SetActive(false);
				RankingSprite.gameObject.SetActive(true);
				RankingSprite.spriteName = "ui_ranking_icon_0";
				RankTitle2.ForceText(mData.strNickName);
				break;
			case 2:
				RankTitle2.gameObject.SetActive(true);
				RankTitle.gameObject.SetActive(false);
				RankingSprite.gameObject.SetActive(true);
				RankingSprite.spriteName = "ui_ranking_icon_1";
				RankTitle2.ForceText(mData.strNickName);
				break;
			case 3:
				RankTitle2.gameObject.SetActive(true);
				RankTitle.gameObject.SetActive(false);
				RankingSprite.gameObject.SetActive(true);
				RankingSprite.spriteName = "ui_ranking_icon_2";
				RankTitle2.ForceText(mData.strNickName);
				break;
			default:
				RankTitle2.gameObject.SetActive(false);
				RankTitle.gameObject.SetActive(true);
				RankingSprite.gameObject.SetActive(false);
				RankTitle.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RankingCellText"), rank, mData.strNickName));
				break;
		}

        // For each of the five equipment types, this sets the icon from Grade, the frame from
        // Tier, the reinforce label and the grade label.
        for (int i = 0; i < 5; i++)
        {
            EquipSpriteSetting((EquipType)i, mData.mRankingData.vEquipList[(EquipType)i].Grade);
            TierSetting((EquipType)i, mData.mRankingData.vEquipList[(EquipType)i].Tier);
            // A level of 0 shows nothing. A level above CommonHeader.EquipLimitLv is shown capped
            // at that limit, and anything else shows as is, for example 7 gives "+7".
            if (mData.mRankingData.vEquipList[(EquipType)i].sLevel.Value == 0)
            {
                mEquipReinforceLabels[i].ForceText(string.Empty);
            }
            else if (mData.mRankingData.vEquipList[(EquipType)i].sLevel.Value > CommonHeader.EquipLimitLv)
            {
                mEquipReinforceLabels[i].ForceText(string.Format("+{0}", CommonHeader.EquipLimitLv));
            }
            else
            {
                mEquipReinforceLabels[i].ForceText(string.Format("+{0}", mData.mRankingData.vEquipList[(EquipType)i].sLevel.Value));
            }
            mEquipGradeLabels[i].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText"), mData.mRankingData.vEquipList[(EquipType)i].Grade));
        }
        
		// Pet reinforce labels blank out at level 0 but, unlike equipment, have no upper cap.
		for (int i = 0; i < 2; i++)
		{
			PetSpriteSetting((PetType)i, mData.mRankingData.vPetList[(PetType)i].nSpriteIndex);

			if (mData.mRankingData.vPetList[(PetType)i].sLevel.Value == 0)
			{
				mPetReinforceLabels[i].ForceText(string.Empty);
			}
			else
			{
				mPetReinforceLabels[i].ForceText(string.Format("+{0}", mData.mRankingData.vPetList[(PetType)i].sLevel.Value));
			}
			mPetGradeLabels[i].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText"), mData.mRankingData.vPetList[(PetType)i].Grade));
		}

        // Each artifact entry's x is cast to ArtifactType and looked up in DM.mArtifactData for
        // its sprite, and y is shown as "Lv.{y}". With three entries, slots 0 to 2 are filled and
        // slots 3 to 7 get the placeholder with the label hidden; entries past the eighth are not
        // shown.
        for (int i = 0; i < 8; i++)
        {
            if (i < mData.mRankingData.vArtifactList.Count)
            {
                ArtifactData artifactData = DM.mArtifactData.GetData((ArtifactType)mData.mRankingData.vArtifactList[i].x);
                mArtifactSprites[i].spriteName = artifactData.SpriteName;
                mArtifactLevelLabels[i].gameObject.SetActive(true);
                mArtifactLevelLabels[i].ForceText(string.Format("Lv.{0}", mData.mRankingData.vArtifactList[i].y));
            }
            else
            {
                mArtifactSprites[i].spriteName = "ui_relic_44";
                mArtifactLevelLabels[i].gameObject.SetActive(false);
            }
        }

        // The rebirth sprite name is "{type+1}-{evolution+1}", so type 0 at evolution 2 gives
        // "1-3". Slots past the list length get the "empty" sprite and a hidden label.
        for (int i = 0; i < 3; i++)
        {
            if (i < mData.mRankingData.vConquerorList.Count)
            {
                mRebirthSprites[i].spriteName = string.Format("{0}-{1}", ((int)mData.mRankingData.vConquerorList[i].eConquerorType) + 1, mData.mRankingData.vConquerorList[i].nConquerorEvolutionLevel + 1);
                mRebirthLevelLabels[i].ForceText(string.Format("Lv.{0}", mData.mRankingData.vConquerorList[i].nConquerorNowLevel));
                mRebirthLevelLabels[i].gameObject.SetActive(true);
            }
            else
            {
                mRebirthSprites[i].spriteName = "empty";
                mRebirthLevelLabels[i].gameObject.SetActive(false);
            }
        }
    }

	public void ClickClosePopup()
	{
        DeleteMethod();
	}

	/// <summary>
	/// Hides the hero skeleton first so it does not stay visible while the popup closes.
	/// </summary>
	void DeleteMethod()
	{
        mHeroSA.gameObject.SetActive(false);
        ClosePopup();
	}

	void OpenCelemony()
	{
	}

	/// <summary>
	/// The name is the prefix plus the index, so a Flyer with index 4 gives "petf4". A PetType
	/// outside the two cases leaves the sprite unchanged.
	/// </summary>
	void PetSpriteSetting(PetType type, int spriteIndex)
	{
		switch (type)
		{
			case PetType.Grounder:
				mPetSprites[(int)type].spriteName = string.Format("petg{0}", spriteIndex);
				break;
			case PetType.Flyer:
				mPetSprites[(int)type].spriteName = string.Format("petf{0}", spriteIndex);
				break;
		}
	}

	/// <summary>
	/// Wraps the grade into a fixed range per type with (grade − 1) % n + 1: weapons use 170, armor
	/// and head 17, and the knife 100 with a bare number as its name. For example, weapon grade 171
	/// gives "weapon1" and 170 gives "weapon170". C# remainder keeps the dividend's sign, so grade
	/// 0 gives "weapon0".
	/// </summary>
	void EquipSpriteSetting(EquipType type, int grade)
	{
		switch (type)
		{
			case EquipType.WeaponL:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("weapon");
                    sb.Append((grade - 1) % 170 + 1);
                    mEquipSprites[(int)type].spriteName = sb.ToString();
                    // Sizes the icon from the tier frame's width with factor 0.2 (0.4 for armor).
                    // Weapons are then turned 45°, the knife −45°, and the others reset to 0°.
                    Util.instance.SizeAfterCallback(mGradeSprites[(int)type].width, mGradeSprites[(int)type], mEquipSprites[(int)type], 0.2f, PerfectSizeType.Long);
                    mEquipSprites[(int)type].transform.localRotation = Quaternion.Euler(0, 0, 45f);
                    break;
                }
			case EquipType.Jacket:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("armor");
                    sb.Append((grade - 1) % 17 + 1);
                    mEquipSprites[(int)type].spriteName = sb.ToString();
                    Util.instance.SizeAfterCallback(mGradeSprites[(int)type].width, mGradeSprites[(int)type], mEquipSprites[(int)type], 0.4f, PerfectSizeType.Long);
                    mEquipSprites[(int)type].transform.localRotation = Quaternion.Euler(0, 0, 0);
                    break;
                }
			case EquipType.WeaponR:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("weapon");
                    sb.Append((grade - 1) % 170 + 1);
                    mEquipSprites[(int)type].spriteName = sb.ToString();
                    Util.instance.SizeAfterCallback(mGradeSprites[(int)type].width, mGradeSprites[(int)type], mEquipSprites[(int)type], 0.2f, PerfectSizeType.Long);
                    mEquipSprites[(int)type].transform.localRotation = Quaternion.Euler(0, 0, 45f);
                    break;
                }
			case EquipType.Head:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("head");
                    sb.Append((grade - 1) % 17 + 1);
                    mEquipSprites[(int)type].spriteName = sb.ToString();
                    Util.instance.SizeAfterCallback(mGradeSprites[(int)type].width, mGradeSprites[(int)type], mEquipSprites[(int)type], 0.2f, PerfectSizeType.Long);
                    mEquipSprites[(int)type].transform.localRotation = Quaternion.Euler(0, 0, 0);
                    break;
                }
			case EquipType.Knife:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append((grade - 1) % 100 + 1);
                    mEquipSprites[(int)type].spriteName = sb.ToString();
                    Util.instance.SizeAfterCallback(mGradeSprites[(int)type].width, mGradeSprites[(int)type], mEquipSprites[(int)type], 0.2f, PerfectSizeType.Long);
                    mEquipSprites[(int)type].transform.localRotation = Quaternion.Euler(0, 0, -45f);
                    break;
                }
		}
	}

	/// <summary>
	/// Receives the equipment's Tier from Setting and maps 0 to 4 onto frame sprites. Any other
	/// value leaves the previous sprite, which can still belong to an earlier ranker since the
	/// popup is reused.
	/// </summary>
	void TierSetting(EquipType type, int grade)
	{
		switch (grade)
		{
			case 0:
				mGradeSprites[(int)type].spriteName = "ui_item_31";
				break;
			case 1:
				mGradeSprites[(int)type].spriteName = "ui_item_7";
				break;
			case 2:
				mGradeSprites[(int)type].spriteName = "ui_item_8";
				break;
			case 3:
				mGradeSprites[(int)type].spriteName = "ui_item_9";
				break;
			case 4:
				mGradeSprites[(int)type].spriteName = "ui_item_10";
				break;
        }
	}

    /// <summary>
    /// Builds each attachment from CostumeAssets using offset data keyed by (eType, index). Size is
    /// the region's original size × skeleton data scale × fScale × data.fSize; for example, 200 px
    /// × 0.01 × 1 × 1.5 gives 3 units. eType values without a case change only the eye alpha.
    /// </summary>
    public void CostumeChange(EquipType eType, int index = 0, float fScale = 1f, Color color = new Color())
    {
        AtlasAttachmentLoader newAtlas = null;
        DataManager DM = DataManager.instance;

        if (sb == null)
        {
            sb = new System.Text.StringBuilder();
        }

        // Index 0 or 4 hides the eye, which is costume number 1 or 5 from Setting; any other index
        // shows it. Setting's four calls each write the same value.
        if (index == 0 || index == 4)
            EyeSlot.a = 0f;
        else
            EyeSlot.a = 1f;

        switch (eType)
        {
            case EquipType.WeaponL:
                {
                    newAtlas = new AtlasAttachmentLoader(new Spine.Atlas[] { CostumeAssets.GetAtlas() });

                    EquipmentOffsetData data = DM.mCostumeOffsetLocalData.GetData(eType, index);
                    RegionAttachment newAttach;
                    newAttach = newAtlas.NewRegionAttachment(null, data.strEquipIamgeName, data.strEquipIamgeName);

                    newAttach.Width = newAttach.RegionOriginalWidth * mHeroSR.skeletonDataAsset.scale * fScale * data.fSize;
                    newAttach.Height = newAttach.RegionOriginalHeight * mHeroSR.skeletonDataAsset.scale * fScale * data.fSize;
                    // Both weapon branches add 8 on X to the table offset. The jacket and head
                    // branches instead rotate the attachment 90°.
                    newAttach.RegionOffsetX = data.Offset.x + 8f;
                    newAttach.RegionOffsetY = data.Offset.y;
                    newAttach.SetColor(new Color(1f, 1f, 1f, 1f));

                    EquipmentSlot[(int)eType].Attachment = newAttach;
                    // UpdateOffset must follow the size, offset and rotation writes because Spine
                    // derives the attachment's vertex offsets from them at this call. Running it
                    // after assigning the slot still works, since the slot holds the same object.
                    newAttach.UpdateOffset();
                    break;
                }
            case EquipType.Jacket:
                {
                    newAtlas = new AtlasAttachmentLoader(new Spine.Atlas[] { CostumeAssets.GetAtlas() });

                    EquipmentOffsetData data = DM.mCostumeOffsetLocalData.GetData(eType, index);
                    RegionAttachment newAttach;

                    newAttach = newAtlas.NewRegionAttachment(null, data.strEquipIamgeName, data.strEquipIamgeName);

                    newAttach.Width = newAttach.RegionOriginalWidth * mHeroSR.skeletonDataAsset.scale * fScale * data.fSize;
                    newAttach.Height = newAttach.RegionOriginalHeight * mHeroSR.skeletonDataAsset.scale * fScale * data.fSize;
                    newAttach.RegionOffsetX = data.Offset.x;
                    newAttach.RegionOffsetY = data.Offset.y;
                    newAttach.Rotation = 90;
                    newAttach.SetColor(new Color(1f, 1f, 1f, 1f));

                    EquipmentSlot[(int)eType].Attachment = newAttach;
                    newAttach.UpdateOffset();
                    break;
                }
            case EquipType.WeaponR:
                {
                    newAtlas = new AtlasAttachmentLoader(new Spine.Atlas[] { CostumeAssets.GetAtlas() });

                    EquipmentOffsetData data = DM.mCostumeOffsetLocalData.GetData(eType, index);
                    RegionAttachment newAttach;

                    newAttach = newAtlas.NewRegionAttachment(null, data.strEquipIamgeName, data.strEquipIamgeName);

                    newAttach.Width = newAttach.RegionOriginalWidth * mHeroSR.skeletonDataAsset.scale * fScale * data.fSize;
                    newAttach.Height = newAttach.RegionOriginalHeight * mHeroSR.skeletonDataAsset.scale * fScale * data.fSize;
                    newAttach.RegionOffsetX = data.Offset.x + 8f;
                    newAttach.RegionOffsetY = data.Offset.y;

                    newAttach.SetColor(new Color(1f, 1f, 1f, 1f));
                    EquipmentSlot[(int)eType].Attachment = newAttach;
                    newAttach.UpdateOffset();
                    break;
                }
            case EquipType.Head:
                {
                    newAtlas = new AtlasAttachmentLoader(new Atlas[] { CostumeAssets.GetAtlas() });

                    EquipmentOffsetData data = DM.mCostumeOffsetLocalData.GetData(eType, index);
                    RegionAttachment newAttach;

                    newAttach = newAtlas.NewRegionAttachment(null, data.strEquipIamgeName, data.strEquipIamgeName);
                    newAttach.Width = newAttach.RegionOriginalWidth * mHeroSR.skeletonDataAsset.scale * fScale * data.fSize;
                    newAttach.Height = newAttach.RegionOriginalHeight * mHeroSR.skeletonDataAsset.scale * fScale * data.fSize;
                    newAttach.RegionOffsetX = data.Offset.x;
                    newAttach.RegionOffsetY = data.Offset.y;
                    newAttach.Rotation = 90;
                    newAttach.SetColor(new Color(1f, 1f, 1f, 1f));
                    EquipmentSlot[(int)eType].Attachment = newAttach;
                    newAttach.UpdateOffset();

                    // The head costume also builds a second image, looked up under EquipType.Knife
                    // for the same index. It is rotated −90° and placed on HeadSlot, while the
                    // first image goes to the Head entry of EquipmentSlot.
                    EquipmentOffsetData data2 = DM.mCostumeOffsetLocalData.GetData(EquipType.Knife, index);
                    RegionAttachment newAttach2;

                    newAttach2 = newAtlas.NewRegionAttachment(null, data2.strEquipIamgeName, data2.strEquipIamgeName);
                    newAttach2.Width = newAttach2.RegionOriginalWidth * mHeroSR.skeletonDataAsset.scale * fScale * data2.fSize;
                    newAttach2.Height = newAttach2.RegionOriginalHeight * mHeroSR.skeletonDataAsset.scale * fScale * data2.fSize;
                    newAttach2.RegionOffsetX = data2.Offset.x;
                    newAttach2.RegionOffsetY = data2.Offset.y;
                    newAttach2.Rotation = -90;
                    newAttach2.SetColor(new Color(1f, 1f, 1f, 1f));
                    newAttach2.UpdateOffset();

                    HeadSlot.Attachment = newAttach2;
                    break;
                }
        }
    }

    /// <summary>
    /// index picks the item; Grade only picks an outline color. Grades 1 to 5 choose fixed colors,
    /// while other nonzero grades keep the color argument, whose default has all components zero.
    /// Grade 0 leaves the material untouched, so the last outline color written stays in place.
    /// </summary>
    public void EquipmentChangeEx(EquipType eType, int index = 0, int Grade = 0, float fScale = 1f, Color color = new Color())
    {
        AtlasAttachmentLoader newAtlas = null;
        DataManager DM = DataManager.instance;
        if (sb == null)
        {
            sb = new System.Text.StringBuilder();
        }

        switch (Grade)
        {
            case 1:
                color = new Color(0.1176f, 0.549f, 0.2078f);
                break;
            case 2:
                color = new Color(0.1137f, 0.2274f, 0.988f);
                break;
            case 3:
                color = new Color(0.6117f, 0.1255f, 0.9921f);
                break;
            case 4:
                color = new Color(0.8314f, 0.0627f, 0.06667f);
                break;
            case 5:
                color = new Color(1f, 0.8235f, 0.1137f);
                break;
        }

        // An index below 1 is clamped to 1. As a result, 0 or a negative index draws item 1, and
        // the remainder math below never goes negative.
        if (index < 1)
        {
            index = 1;
        }

        // Always shows the eye, which undoes a hidden eye left on the cached slot by an earlier
        // costume.
        EyeSlot.a = 1f;
        switch (eType)
        {
            case EquipType.WeaponL:
                {
                    Atlas atlas = null;
                    if(Grade != 0)
                    {
                        // Writes to material 0 of the loaded atlas asset itself, so the color
                        // persists for later popups. It only reaches attachments built from this
                        // atlas, that is, index 170 and up; lower indices draw from DefaultAssets.
                        assets[0].materials[0].SetColor("_OutlineColor", color);
                    }
                    // For example, index 169 uses DefaultAssets and "weapon169", 170 uses
                    // assets[0] and "weapon170", and 171 uses assets[0] and "weapon1".
                    if (index >= 170)
                    {
                        atlas = assets[0].GetAtlas();
                    }
                    else
                    {
                        atlas = DefaultAssets.GetAtlas();
                    }
                    newAtlas = new AtlasAttachmentLoader(new Spine.Atlas[] { atlas });

                    sb.Remove(0, sb.Length);
                    sb.Append("weapon");
                    sb.Append((index - 1) % 170 + 1);
                    Debug.Log(sb.ToString());
                    RegionAttachment newAttach;

                    newAttach = newAtlas.NewRegionAttachment(null, sb.ToString(), sb.ToString());

                    // Size and offset come from DM tables keyed by (type, (index − 1) % 170), so
                    // wrapped indices share a row: 1 and 171 both read row 0.
                    newAttach.Width = newAttach.RegionOriginalWidth * mHeroSR.skeletonDataAsset.scale * fScale * DM.GetEquipmentSize(eType, (index - 1) % 170);
                    newAttach.Height = newAttach.RegionOriginalHeight * mHeroSR.skeletonDataAsset.scale * fScale * DM.GetEquipmentSize(eType, (index - 1) % 170);
                    newAttach.RegionOffsetX = DM.GetEquipmentOffset(eType, (index - 1) % 170).x + 8f;
                    newAttach.RegionOffsetY = DM.GetEquipmentOffset(eType, (index - 1) % 170).y;
                    newAttach.SetColor(new Color(1f, 1f, 1f, 1f));

                    EquipmentSlot[(int)eType].Attachment = newAttach;
                    newAttach.UpdateOffset();
                    break;
                }
            case EquipType.Jacket:
                {
                    Atlas atlas = null;
                    if (Grade != 0)
                    {
                        assets[1].materials[0].SetColor("_OutlineColor", color);
                    }
                    // Armor follows the same pattern with threshold 17: index 17 gives "armor17"
                    // from assets[1], and 18 gives "armor1" from assets[1].
                    if (index >= 17)
                    {
                        atlas = assets[1].GetAtlas();
                    }
                    else
                    {
                        atlas = DefaultAssets.GetAtlas();
                    }
                    newAtlas = new AtlasAttachmentLoader(new Spine.Atlas[] { atlas });

                    sb.Remove(0, sb.Length);
                    sb.Append("armor");
                    sb.Append((index - 1) % 17 + 1);
                    RegionAttachment newAttach;

                    newAttach = newAtlas.NewRegionAttachment(null, sb.ToString(), sb.ToString());

                    newAttach.Width = newAttach.RegionOriginalWidth * mHeroSR.skeletonDataAsset.scale * fScale * DM.GetEquipmentSize(eType, (index - 1) % 17);
                    newAttach.Height = newAttach.RegionOriginalHeight * mHeroSR.skeletonDataAsset.scale * fScale * DM.GetEquipmentSize(eType, (index - 1) % 17);
                    newAttach.RegionOffsetX = DM.GetEquipmentOffset(eType, (index - 1) % 17).x;
                    newAttach.RegionOffsetY = DM.GetEquipmentOffset(eType, (index - 1) % 17).y;
                    newAttach.Rotation = 90f;
                    newAttach.SetColor(new Color(1f, 1f, 1f, 1f));

                    EquipmentSlot[(int)eType].Attachment = newAttach;
                    newAttach.UpdateOffset();
                    break;
                }
            case EquipType.WeaponR:
                {
                    Atlas atlas = null;
                    if (Grade != 0)
                    {
                        assets[2].materials[0].SetColor("_OutlineColor", color);
                    }
                    if (index >= 170)
                    {
                        atlas = assets[2].GetAtlas();
                    }
                    else
                    {
                        atlas = DefaultAssets.GetAtlas();
                    }
                    newAtlas = new AtlasAttachmentLoader(new Spine.Atlas[] { atlas });

                    sb.Remove(0, sb.Length);
                    sb.Append("weapon");
                    sb.Append((index - 1) % 170 + 1);
                    Debug.Log(sb.ToString());
                    RegionAttachment newAttach;

                    newAttach = newAtlas.NewRegionAttachment(null, sb.ToString(), sb.ToString());

                    newAttach.Width = newAttach.RegionOriginalWidth * mHeroSR.skeletonDataAsset.scale * fScale * DM.GetEquipmentSize(eType, (index - 1) % 170);
                    newAttach.Height = newAttach.RegionOriginalHeight * mHeroSR.skeletonDataAsset.scale * fScale * DM.GetEquipmentSize(eType, (index - 1) % 170);
                    newAttach.RegionOffsetX = DM.GetEquipmentOffset(eType, (index - 1) % 170).x + 8f;
                    newAttach.RegionOffsetY = DM.GetEquipmentOffset(eType, (index - 1) % 170).y;

                    newAttach.SetColor(new Color(1f, 1f, 1f, 1f));
                    EquipmentSlot[(int)eType].Attachment = newAttach;
                    newAttach.UpdateOffset();
                    break;
                }
            case EquipType.Head:
                {
                    Atlas atlas = null;
                    if (Grade != 0)
                    {
                        assets[3].materials[0].SetColor("_OutlineColor", color);
                    }
                    if (index >= 17)
                    {
                        atlas = assets[3].GetAtlas();
                    }
                    else
                    {
                        atlas = DefaultAssets.GetAtlas();
                    }
                    newAtlas = new AtlasAttachmentLoader(new Atlas[] { atlas });

                    sb.Remove(0, sb.Length);
                    sb.Append("helmet");
                    sb.Append((index - 1) % 17 + 1);
                    RegionAttachment newAttach;

                    newAttach = newAtlas.NewRegionAttachment(null, sb.ToString(), sb.ToString());

                    newAttach.Width = newAttach.RegionOriginalWidth * mHeroSR.skeletonDataAsset.scale * fScale * DM.GetEquipmentSize(eType, (index - 1) % 17);
                    newAttach.Height = newAttach.RegionOriginalHeight * mHeroSR.skeletonDataAsset.scale * fScale * DM.GetEquipmentSize(eType, (index - 1) % 17);
                    newAttach.RegionOffsetX = DM.GetEquipmentOffset(eType, (index - 1) % 17).x;
                    newAttach.RegionOffsetY = DM.GetEquipmentOffset(eType, (index - 1) % 17).y;
                    newAttach.Rotation = 90;
                    newAttach.SetColor(new Color(1f, 1f, 1f, 1f));
                    EquipmentSlot[(int)eType].Attachment = newAttach;
                    newAttach.UpdateOffset();

                    // The head image uses the same atlas and wrapped number as the helmet. Its
                    // size and offset come from the EquipType value one above Head, and it is
                    // rotated −90°. UpdateOffset runs before it is placed on HeadSlot.
                    sb.Remove(0, sb.Length);
                    sb.Append("head");
                    sb.Append((index - 1) % 17 + 1);

                    RegionAttachment newAttach2;

                    newAttach2 = newAtlas.NewRegionAttachment(null, sb.ToString(), sb.ToString());

                    newAttach2.Width = newAttach2.RegionOriginalWidth * mHeroSR.skeletonDataAsset.scale * fScale * DM.GetEquipmentSize((EquipType)((int)eType + 1), (index - 1) % 17);
                    newAttach2.Height = newAttach2.RegionOriginalHeight * mHeroSR.skeletonDataAsset.scale * fScale * DM.GetEquipmentSize((EquipType)((int)eType + 1), (index - 1) % 17);
                    newAttach2.RegionOffsetX = DM.GetEquipmentOffset((EquipType)((int)eType + 1), (index - 1) % 17).x;
                    newAttach2.RegionOffsetY = DM.GetEquipmentOffset((EquipType)((int)eType + 1), (index - 1) % 17).y;
                    newAttach2.Rotation = -90;
                    newAttach2.SetColor(new Color(1f, 1f, 1f, 1f));
                    newAttach2.UpdateOffset();

                    HeadSlot.Attachment = newAttach2;
                    break;
                }
            // The knife has no skeleton slot. Every pooled sprite in vKnifeStorage gets the
            // wrapped number as its name, for example 101 gives "1". Each is resized to native
            // pixels, and the half scale is applied last.
            case EquipType.Knife:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append((index - 1) % 100 + 1);

                    for (int i = 0; i < DataManager.instance.vKnifeStorage.size; i++)
                    {
                        DataManager.instance.vKnifeStorage.GetStorageObject(i).mKnifeSprite.spriteName = sb.ToString();
                        DataManager.instance.vKnifeStorage.GetStorageObject(i).mKnifeSprite.MakePixelPerfect();
						DataManager.instance.vKnifeStorage.GetStorageObject(i).mKnifeSprite.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
					}
                    break;
                }
        }
    }
}
