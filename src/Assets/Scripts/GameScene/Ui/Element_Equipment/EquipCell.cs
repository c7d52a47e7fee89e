/*
 * Shows one stored equipment item as a reusable list cell and handles that cell's install,
 * disassemble, lock and info buttons. The cell keeps only an index into DM.vEquipStorage for the
 * equipment type being viewed, DM.mNowViewEquipment. Init, Next and Prev set that index, and
 * Refresh rebuilds every widget from the stored entry. Compare switches Refresh into a preview
 * mode, which shows a chosen level and the ability for that level instead of the item's own level
 * and fixed ability. Awake must run before any of these, since it caches DataManager and the
 * StringBuilder they use.
 */
using UnityEngine;

public class EquipCell : MonoBehaviour {
    public  UIWidget    BackgroundWidget;
    public  Transform   CellTrans;
    public UISprite mTier;
    public UISprite mEquipSprite;
    public HDLabel mNameLabel;
    public HDLabel mLevelLabel;
    public HDLabel mGradeLabel;
    public HDLabel mAbilityLabel;
    public HDLabel mSpecialAbilityLabel;

	public UISprite mLockSprite;
	public UIButton mLockButton;

    /// <summary>
    /// Position in the current type's storage list. It stays -1 until Init, Next or Prev assigns
    /// it, and every storage lookup here uses it as given, with no range check.
    /// </summary>
    int                 mCellIndex = -1;

    /// <summary>
    /// Cached in Awake. Every method below reads storage, the viewed type and the tab state through
    /// it.
    /// </summary>
    DataManager         DM;

    /// <summary>
    /// Set only through Compare. When true, Refresh shows mCompareLevel and the ability computed
    /// for it rather than the stored level and fixed ability.
    /// </summary>
    bool                isCompare = false;
    /// <summary>
    /// Preview level, capped at CommonHeader.EquipLimitLv by Compare. A value of 0 or below hides
    /// the level label in compare mode.
    /// </summary>
    int                 mCompareLevel = 0;

    /// <summary>
    /// Reused to build the sprite name on each Refresh. Each switch case clears it with Remove(0,
    /// Length) before appending, so no earlier name leaks into the next one.
    /// </summary>
    System.Text.StringBuilder   sb;

	void Awake () {
        DM = DataManager.instance;
        sb = new System.Text.StringBuilder();
    }

	void Start () {
    }

    void Update () {
	}

    /// <summary>
    /// First binding of the cell. The collider is resized only after Refresh has filled the
    /// widgets. Next and Prev skip that resize and only rebind.
    /// </summary>
    public void Init(int CellIndex)
    {
        mCellIndex = CellIndex;
        Refresh();
        BackgroundWidget.ResizeCollider();
    }

    /// <summary>
    /// Rebinds this reused cell to another storage index as the list moves. Next and Prev have the
    /// same body, so the direction comes only from the index the caller passes.
    /// </summary>
    public void Next(int cellIndex)
    {
        mCellIndex = cellIndex;
        Refresh();
    }

    public void Prev(int cellIndex)
    {
        mCellIndex = cellIndex;
        Refresh();
    }

    public void Refresh()
    {
        // Cells that are still alive under another tab return here without reading storage or
        // touching any widget.
        if (DM.m_eActiveTabType != DefineEnum.ActiveTabType.Equipment)
            return;

        // Fetched once for the grade, level and ability reads. The lock state just below is read
        // from storage again through the same two indices.
        DefineStruct.EquipmentInfo Info = DM.vEquipStorage[DM.mNowViewEquipment][mCellIndex];

        // The frame sprite comes from Info.Tier, while the name, icon and grade text below come
        // from Info.Grade.
        TierSetting(Info.Tier);

		// Sprite "ui_item_11" marks locked and "ui_item_12" unlocked. ClickLock uses the same
		// pair, so both places must change together.
		if (DM.vEquipStorage [DM.mNowViewEquipment] [mCellIndex].Lock) {
			mLockSprite.spriteName = "ui_item_11";
			mLockButton.normalSprite = "ui_item_11";
		} else {
			mLockSprite.spriteName = "ui_item_12";
			mLockButton.normalSprite = "ui_item_12";
		}
        // Both branches set the grade, name, icon, rotation and special ability the same way. They
        // differ in the level source, the ability source, and the Jacket size fit (Long here,
        // Height in the normal branch). A change to one branch usually needs to be repeated in the
        // other.
        if (isCompare)
        {
            // The preview level is shown as "+N", so Compare(true, 3) displays "+3". A level of 0
            // hides the label instead of showing "+0".
            if (mCompareLevel > 0)
            {
                mLevelLabel.ForceText(string.Format("+{0}"
                    , mCompareLevel));
                mLevelLabel.gameObject.SetActive(true);
            }
            else
            {
                mLevelLabel.gameObject.SetActive(false);
            }

            // Grade text is the localized "Common_GradeText" format with the raw grade as its only
            // argument.
            mGradeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText")
                , Info.Grade));

            // There is no default case. A viewed type not listed here keeps whatever name, icon
            // and ability text the cell showed before.
            switch(DM.mNowViewEquipment)
            {
                case DefineEnum.EquipType.WeaponL:
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("weapon");
                        // Weapon grades wrap into 1..170 for both the sprite and the name number.
                        // For example, grade 1 gives "weapon1", grade 170 gives "weapon170", and
                        // grade 171 gives "weapon1" again.
                        sb.Append((Info.Grade - 1) % 170 + 1);

                        mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName")
                        , (Info.Grade - 1) % 170 + 1));

                        mEquipSprite.spriteName = sb.ToString();

                        // Icon sizing is handed to Util, using the tier frame's width. The factor
                        // is 0.2 for most types and 0.4 for Jacket.
                        Util.instance.SizeAfterCallback(mTier.width, mTier, mEquipSprite
                            , 0.2f, DefineEnum.PerfectSizeType.Long);

                        // Rotation is set on every refresh because the same sprite can show any
                        // type. Weapons use 45 degrees, Jacket and Head use 0, and Knife uses -45.
                        mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 45);

                        // In compare mode the ability shown is DM.GetEquipAbilityFromLv at
                        // mCompareLevel, not the stored sFixedAbility.
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText1")
                        , DM.GetEquipAbilityFromLv(Info, mCompareLevel)));
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText1")
                        , Info.sFixedSpecialAbility.Value));
                    }
                    break;
                case DefineEnum.EquipType.Jacket:
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("armor");
                        // Armor and head grades wrap into 1..17. For example, grade 18 gives
                        // "armor1" and grade 34 gives "armor17".
                        sb.Append((Info.Grade - 1) % 17 + 1);

                        mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ArmorName")
                        , (Info.Grade - 1) % 17 + 1));

                        mEquipSprite.spriteName = sb.ToString();

                        Util.instance.SizeAfterCallback(mTier.width, mTier, mEquipSprite
                            , 0.4f, DefineEnum.PerfectSizeType.Long);

                        mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 0);

                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText2")
                        , DM.GetEquipAbilityFromLv(Info, mCompareLevel)));
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText2")
                        , Info.sFixedSpecialAbility.Value));
                    }
                    break;
                case DefineEnum.EquipType.WeaponR:
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("weapon");
                        sb.Append((Info.Grade - 1) % 170 + 1);

                        mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName")
                        , (Info.Grade - 1) % 170 + 1));

                        mEquipSprite.spriteName = sb.ToString();

                        Util.instance.SizeAfterCallback(mTier.width, mTier, mEquipSprite
                            , 0.2f, DefineEnum.PerfectSizeType.Long);

                        mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 45);

                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText3")
                        , DM.GetEquipAbilityFromLv(Info, mCompareLevel)));
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText3")
                        , Info.sFixedSpecialAbility.Value));
                    }
                    break;
                case DefineEnum.EquipType.Head:
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("head");
                        sb.Append((Info.Grade - 1) % 17 + 1);

                        mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("HeadName")
                        , (Info.Grade - 1) % 17 + 1));

                        mEquipSprite.spriteName = sb.ToString();

                        Util.instance.SizeAfterCallback(mTier.width, mTier, mEquipSprite
                            , 0.2f, DefineEnum.PerfectSizeType.Long);

                        mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 0);

                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText4")
                        , DM.GetEquipAbilityFromLv(Info, mCompareLevel)));
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText4")
                        , Info.sFixedSpecialAbility.Value));
                    }
                    break;
                case DefineEnum.EquipType.Knife:
                    {
                        sb.Remove(0, sb.Length);
                        // Knife sprite names are the bare wrapped number with no prefix, in the
                        // range 1..100. For example, grade 101 gives the sprite name "1".
                        sb.Append((Info.Grade - 1) % 100 + 1);

                        mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Knife")
                        , (Info.Grade - 1) % 100 + 1));

                        mEquipSprite.spriteName = sb.ToString();

                        Util.instance.SizeAfterCallback(mTier.width, mTier, mEquipSprite
                            , 0.2f, DefineEnum.PerfectSizeType.Long);

                        mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, -45);

                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText5")
                        , DM.GetEquipAbilityFromLv(Info, mCompareLevel)));
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText5")
                        , Info.sFixedSpecialAbility.Value));
                    }
                    break;
            }
        }
        else
        {
            // Normal mode shows the item's own stored level, again hidden when it is 0.
            if (Info.sLevel.Value > 0)
            {
                mLevelLabel.ForceText(string.Format("+{0}"
                    , Info.sLevel.Value));
                mLevelLabel.gameObject.SetActive(true);
            }
            else
            {
                mLevelLabel.gameObject.SetActive(false);
            }

            mGradeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText")
                , Info.Grade));

            switch(DM.mNowViewEquipment)
            {
                case DefineEnum.EquipType.WeaponL:
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("weapon");
                        sb.Append((Info.Grade - 1) % 170 + 1);

                        mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName")
                        , (Info.Grade - 1) % 170 + 1));

                        mEquipSprite.spriteName = sb.ToString();

                        Util.instance.SizeAfterCallback(mTier.width, mTier, mEquipSprite
                            , 0.2f, DefineEnum.PerfectSizeType.Long);

                        mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 45);

                        // Outside compare mode the ability is the stored fixed value, with nothing
                        // computed.
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText1")
                        , Info.sFixedAbility.Value));
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText1")
                        , Info.sFixedSpecialAbility.Value));
                    }
                    break;
                case DefineEnum.EquipType.Jacket:
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("armor");
                        sb.Append((Info.Grade - 1) % 17 + 1);

                        mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ArmorName")
                        , (Info.Grade - 1) % 17 + 1));

                        mEquipSprite.spriteName = sb.ToString();

                        // Jacket is fitted by Height in this branch and by Long in the compare
                        // branch.
                        Util.instance.SizeAfterCallback(mTier.width, mTier, mEquipSprite
                            , 0.4f, DefineEnum.PerfectSizeType.Height);

                        mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 0);

                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText2")
                        , Info.sFixedAbility.Value));
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText2")
                        , Info.sFixedSpecialAbility.Value));
                    }
                    break;
                case DefineEnum.EquipType.WeaponR:
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("weapon");
                        sb.Append((Info.Grade - 1) % 170 + 1);

                        mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName")
                        , (Info.Grade - 1) % 170 + 1));

                        mEquipSprite.spriteName = sb.ToString();

                        Util.instance.SizeAfterCallback(mTier.width, mTier, mEquipSprite
                            , 0.2f, DefineEnum.PerfectSizeType.Long);

                        mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 45);

                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText3")
                        , Info.sFixedAbility.Value));
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText3")
                        , Info.sFixedSpecialAbility.Value));
                    }
                    break;
                case DefineEnum.EquipType.Head:
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("head");
                        sb.Append((Info.Grade - 1) % 17 + 1);

                        mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("HeadName")
                        , (Info.Grade - 1) % 17 + 1));

                        mEquipSprite.spriteName = sb.ToString();

                        Util.instance.SizeAfterCallback(mTier.width, mTier, mEquipSprite
                            , 0.2f, DefineEnum.PerfectSizeType.Long);

                        mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 0);

                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText4")
                        , Info.sFixedAbility.Value));
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText4")
                        , Info.sFixedSpecialAbility.Value));
                    }
                    break;
                case DefineEnum.EquipType.Knife:
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append((Info.Grade - 1) % 100 + 1);

                        mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Knife")
                        , (Info.Grade - 1) % 100 + 1));

                        mEquipSprite.spriteName = sb.ToString();

                        Util.instance.SizeAfterCallback(mTier.width, mTier, mEquipSprite
                            , 0.2f, DefineEnum.PerfectSizeType.Long);

                        mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, -45);

                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText5")
                        , Info.sFixedAbility.Value));
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText5")
                        , Info.sFixedSpecialAbility.Value));
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Maps tiers 0 to 4 to frame sprites. Any other value leaves the previous sprite name in
    /// place, so a reused cell would keep the last item's frame.
    /// </summary>
    void TierSetting(int grade)
    {
        switch (grade)
        {
            case 0:
                mTier.spriteName = "ui_item_31";
                break;
            case 1:
                mTier.spriteName = "ui_item_7";
                break;
            case 2:
                mTier.spriteName = "ui_item_8";
                break;
            case 3:
                mTier.spriteName = "ui_item_9";
                break;
            case 4:
                mTier.spriteName = "ui_item_10";
                break;
        }
    }

    /// <summary>
    /// The skill tab refresh runs before the install, followed by a sound, DM.InstallEquip and a
    /// redraw of this cell. WeaponR has no case here, so installing one refreshes no skill slot.
    /// Knife refreshes both slots 3 and 4.
    /// </summary>
    public void ClickInstall()
    {
        switch (DM.mNowViewEquipment)
        {
            case DefineEnum.EquipType.WeaponL:
                DM.GM.SkillTabAbilityRefresh(0);
                break;
            case DefineEnum.EquipType.Jacket:
                DM.GM.SkillTabAbilityRefresh(1);
                break;
            case DefineEnum.EquipType.Head:
                DM.GM.SkillTabAbilityRefresh(2);
                break;
            case DefineEnum.EquipType.Knife:
                DM.GM.SkillTabAbilityRefresh(3);
                DM.GM.SkillTabAbilityRefresh(4);
                break;
        }

        HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound(13
                , 1.0f);
        // Passes the stored entry for this cell's index under the viewed type. The false flag is
        // handed on to InstallEquip unchanged.
        DM.InstallEquip(DM.mNowViewEquipment, DM.vEquipStorage[DM.mNowViewEquipment][mCellIndex], false);
        // Redraws the cell so it shows whatever DM.InstallEquip left in storage for this index.
        Refresh();
    }

    /// <summary>
    /// A locked item never reaches the popup. It gets a quieter sound (volume 0.3) and a localized
    /// toast instead.
    /// </summary>
    public void ClickDisassambel()
    {
        if (DM.vEquipStorage[DM.mNowViewEquipment][mCellIndex].Lock == true)
        {
            HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound(12
                , 0.3f);
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("EquipLockText"), false);
        }
        else
        {
            HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound(2
            , 1.0f);
            EquipDisassamblePopup Popup
                = DormeBex.PopupManager.instance.CreatePopup<EquipDisassamblePopup>(DefineEnum.PopupType.EquipDisassamblePopup);
            // The popup receives only this cell's index and the false flag, not the entry itself.
            Popup.Setting(mCellIndex, false);
        }
    }

    /// <summary>
    /// Flips the lock flag in storage and then updates only the two lock sprites. It skips a full
    /// Refresh, so the other widgets stay as they are.
    /// </summary>
    public void ClickLock()
    {
        HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound(2
            , 1.0f);
        // The new value is written through the storage indexer. That is where Refresh and
        // ClickDisassambel read the lock flag from.
        DM.vEquipStorage[DM.mNowViewEquipment][mCellIndex].Lock = !DM.vEquipStorage[DM.mNowViewEquipment][mCellIndex].Lock;

        if (DM.vEquipStorage[DM.mNowViewEquipment][mCellIndex].Lock)
        {
            mLockSprite.spriteName = "ui_item_11";
            mLockButton.normalSprite = "ui_item_11";
        }
        else
        {
            mLockSprite.spriteName = "ui_item_12";
            mLockButton.normalSprite = "ui_item_12";
        }
    }

    /// <summary>
    /// Opens the info popup for this index. It passes DefineEnum.EquipType.Max as the type argument
    /// and false as the flag.
    /// </summary>
    public void ClickInfomation()
    {
        HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound(2
            , 1.0f);
        EquipInfoPopup Popup =
            DormeBex.PopupManager.instance.CreatePopup<EquipInfoPopup>(DefineEnum.PopupType.EquipInfoPopup);
        Popup.Setting(mCellIndex, false, DefineEnum.EquipType.Max);
    }

    /// <summary>
    /// Only the upper bound is clamped. If lv is above CommonHeader.EquipLimitLv, the limit is
    /// stored instead, while a 0 or negative lv is kept and hides the level label in compare mode.
    /// </summary>
    public void Compare(bool flag, int lv)
    {
        if (lv > CommonHeader.EquipLimitLv)
            mCompareLevel = CommonHeader.EquipLimitLv;
        else
            mCompareLevel = lv;

        // Compare(false, lv) still stores the clamped lv. Refresh ignores it until compare mode is
        // turned back on.
        isCompare = flag;

        // Redraws the cell at once, so the preview turns on or off without waiting for the next
        // Init, Next or Prev.
        Refresh();
    }
}
