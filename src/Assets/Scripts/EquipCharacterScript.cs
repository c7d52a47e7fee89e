/*
 * Drives an equipment screen: a header for the equipped item of the selected type, a recycled
 * scroll list of owned items of that type, and buttons for level-up, comparison and storage
 * expansion. All data lives in the shared DataManager (DM); this component reads and writes it and
 * pushes text and sprites into NGUI widgets. EquipTypeChange is the main entry point: it switches
 * the type, sorts that type's storage, fills the header, then calls Refresh and ScrollInitialize
 * to rebuild the list. Update keeps a fixed ring of EquipCell objects in view by moving cells from
 * one end to the other as the scroll position passes cell boundaries. ClickLevelUp and
 * BuyInventoryPlus change DM and then redraw through UseEquipRefresh or Refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class EquipCharacterScript : MonoBehaviour {

    /// <summary>
    /// One label per equipment type, indexed by the enum value cast to int, each showing
    /// "count/capacity" for that type.
    /// </summary>
    public HDLabel[] mEquipTopSizeCountLabels;
    public HDLabel mEquipBottomSizeCountLabel;

    #region SET EQUIP
    public UISprite mEquipGradeSprite;
    public UISprite mEquipSprite;
    public HDLabel mGradeLabel;
    public HDLabel mLevelLabel;
    public HDLabel mNameLabel;
    public HDLabel mAbilityLabel;
    public HDLabel mSpecialAbilityLabel;
    #endregion

    #region EQUIP LEVELUP
    public HDLabel mLevelUpPointLabel;
    public UISlider mLevelUpPointSlider;
    #endregion

    #region Compare
    public CompareButtonScript mCompareButton;
    #endregion

    public GameObject EquipEmptyObject;
    /// <summary>
    /// Indexed by (int)EquipType in EquipTypeChange, so the toggles must be in enum order.
    /// </summary>
    public UIToggle[] EquipSelectButton;
    public GameObject[] NotiSprites;
    public HDButton mUpgradeButton;

    #region LIST
    public Transform mScrollTrans;
    public UIPanel mScrollPanel;
    public UIScrollView mScrollView;
    public UIGrid mScrollGrid;
    /// <summary>
    /// Fixed pool of cells reused as a ring buffer; the cell at mCellNowIndex % Length is the one
    /// at the top.
    /// </summary>
    public EquipCell[] vCellList;

    /// <summary>
    /// Data index shown by the top cell of the ring; it stays between 0 and mListMaxValue while
    /// scrolling.
    /// </summary>
    int mCellNowIndex = 0;
    int mScrollRevision = 0;
    Vector2 mCellSize;

    /// <summary>
    /// Highest value mCellNowIndex may reach: item count minus pool size. With 20 items and 8 cells
    /// it is 12, so the last cell then shows item 19. It is negative when there are fewer items
    /// than cells, which turns off downward recycling.
    /// </summary>
    int mListMaxValue;

    #endregion

    DataManager DM;

    DefineEnum.EquipType mEquipType;

    /// <summary>
    /// Reused for building sprite names in the header.
    /// </summary>
    StringBuilder sb;

    /// <summary>
    /// DM is cached here so it is set before Start and before any button handler uses it.
    /// </summary>
    void Awake()
    {
        DM = DataManager.instance;
        sb = new StringBuilder();
    }

    /// <summary>
    /// Opens on the WeaponL list; the header stays empty until EquipTypeChange or UseEquipRefresh
    /// runs.
    /// </summary>
    void Start()
    {
        mEquipType = DefineEnum.EquipType.WeaponL;
        DM.mNowViewEquipment = mEquipType;

        // Must be computed before the list is first scrolled, because Update reads it on every
        // frame.
        mListMaxValue = DM.vEquipStorage[mEquipType].Count - vCellList.Length;

        ScrollInitialize();

        // Gives the compare button a reference back to this screen.
        mCompareButton.mEquip = this;

        mUpgradeButton.PressClickFlag = true;
    }

    /// <summary>
    /// Recycles cells by comparing the content offset with the current top index. Scrolling down
    /// moves the top cell below the bottom one; scrolling up moves the bottom cell above the top
    /// one. The down threshold (index + 2 cells) and the up threshold (index + 1 cells) are one
    /// cell apart, so a small back-and-forth movement does not flip a cell on every frame.
    /// </summary>
    void Update()
    {
        // Down case: the content has moved more than two cells past the current top, and there are
        // still items below the last cell.
        if (mScrollTrans.localPosition.y > (mCellNowIndex + 2) * mCellSize.y && mListMaxValue > mCellNowIndex)
        {
            // Number of cells to shift this frame, so a fast fling is handled at once. With
            // 135-unit cells, index 0 and y = 300: ceil((300 - 270) / 135) = 1.
            mScrollRevision = Mathf.CeilToInt((mScrollTrans.localPosition.y - (mCellNowIndex + 2) * mCellSize.y) / mCellSize.y);

            for (int i = 0; i < mScrollRevision; ++i)
            {
                // Stops at the last valid top index so no cell is asked for an item past the end
                // of the list.
                if (mListMaxValue == mCellNowIndex)
                {
                    break;
                }

                EquipCell FCell = vCellList[mCellNowIndex % vCellList.Length];
                Vector3 Pos = FCell.CellTrans.localPosition;
                // Moves the cell down by the height of the whole pool. With 8 cells of 135 it
                // drops 1080 units, just below the current bottom cell.
                Pos.y -= mCellSize.y * vCellList.Length;
                FCell.CellTrans.localPosition = Pos;
                mCellNowIndex++;

                // The moved cell is now the last one, so it shows data index top + Length - 1.
                // From top 0 with 8 cells that is item 8.
                FCell.Next(mCellNowIndex + vCellList.Length - 1);
            }

            // Bounds are recomputed because the content's extent changed; turning off the spring
            // stops the scroll view from pulling back toward the old bounds.
            mScrollView.UpdateBounds();
            mScrollView.DisableSpring();
        }
        else if (mCellNowIndex > 0)
        {
            // Up case: the content has moved back above one cell past the current top, so the top
            // row needs an earlier item.
            if (mScrollTrans.localPosition.y < (mCellNowIndex + 1) * mCellSize.y)
            {
                // Same shift count as the down case, measured from the upper threshold. Index 3,
                // cell 135, y = 400: ceil((540 - 400) / 135) = 2 cells.
                mScrollRevision = Mathf.CeilToInt(((mCellNowIndex + 1) * mCellSize.y - mScrollTrans.localPosition.y) / mCellSize.y);

                for (int i = 0; i < mScrollRevision; ++i)
                {
                    if (mCellNowIndex == 0)
                    {
                        break;
                    }

                    // Picks the cell holding the bottom slot of the ring, the one just before the
                    // top cell when wrapping.
                    EquipCell FCell = vCellList[(mCellNowIndex + vCellList.Length - 1) % vCellList.Length];
                    Vector3 Pos = FCell.CellTrans.localPosition;
                    Pos.y += mCellSize.y * vCellList.Length;
                    FCell.CellTrans.localPosition = Pos;
                    mCellNowIndex--;

                    // The cell moved to the top shows the new top index after the decrement.
                    FCell.Prev(mCellNowIndex);
                }

                mScrollView.UpdateBounds();
                mScrollView.DisableSpring();
            }
        }
     }

    public void Setting()
    {
        
    }

    /// <summary>
    /// Scales cells to the screen width against a 720-wide layout, then assigns data to the pool
    /// and resets the grid and the scroll. With BottomSize.x = 1080 the rate is 1.5, so cells are
    /// 1065 x 202.5; the widget size is cast to int and truncated to 1065 x 202, while the grid
    /// keeps 202.5.
    /// </summary>
    void ScrollInitialize()
    {
        float sizeRate = (DataManager.instance.BottomSize.x) / 720.0f;
        mCellSize = new Vector2(710.0f * sizeRate, 135.0f * sizeRate);
        mScrollGrid.cellWidth = mCellSize.x;
        mScrollGrid.cellHeight = mCellSize.y;

        for (int i = 0; i < vCellList.Length; ++i)
        {
            vCellList[i].GetComponent<UIWidget>().width = (int)mCellSize.x;
            vCellList[i].GetComponent<UIWidget>().height = (int)mCellSize.y;
            // Only as many cells as there are stored items are turned on and filled; the rest are
            // hidden, so a short list shows no empty rows.
            if (i < DM.vEquipStorage[mEquipType].Count)
            {
                vCellList[i].gameObject.SetActive(true);

                vCellList[i].Init(i);
                // Anchors are updated right away so the widget uses its new size before the grid
                // lays it out.
                vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
            }
            else
            {
                vCellList[i].gameObject.SetActive(false);
            }
        }

        // The grid is turned on and repositioned after the cells are activated, so it lays out
        // only the active ones; ResetPosition then scrolls back to the top to match mCellNowIndex
        // = 0.
        mScrollGrid.enabled = true;
        mScrollGrid.Reposition();
        mScrollView.ResetPosition();
    }

    /// <summary>
    /// Rebuilds the list for a type and redraws the counters and the level-up bar. It does nothing
    /// unless the Equipment tab is active, so callers can call it from any state without touching
    /// hidden widgets. It resets the ring to the top but does not resize the cells.
    /// </summary>
    public void Refresh(DefineEnum.EquipType eType)
    {
        if (DM.m_eActiveTabType != DefineEnum.ActiveTabType.Equipment)
        {
            return;
        }

        mEquipType = eType;
        DM.mNowViewEquipment = mEquipType;

        mListMaxValue = DM.vEquipStorage[mEquipType].Count - vCellList.Length;

        // Resetting the top index here must go together with the grid and scroll reset below, or
        // Update would compare the new scroll position against an old index.
        mCellNowIndex = 0;

        for (int i = 0; i < vCellList.Length; ++i)
        {
            if (i < DM.vEquipStorage[mEquipType].Count)
            {
                vCellList[i].gameObject.SetActive(true);

                vCellList[i].Init(i);
                vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
            }
            else
            {
                vCellList[i].gameObject.SetActive(false);
            }
        }

        mScrollGrid.enabled = true;
        mScrollGrid.Reposition();
        mScrollView.ResetPosition();

        for (int i = 0; i < mEquipTopSizeCountLabels.Length; ++i)
        {
            // Casting i to EquipType assumes the labels follow the enum order and that no label
            // index goes past the types stored in DM.
            mEquipTopSizeCountLabels[i].ForceText(string.Format("{0}/{1}", DM.vEquipStorage[(DefineEnum.EquipType)i].Count, DM.vEquipStorageSize[(DefineEnum.EquipType)i]));
        }
        // eType and mEquipType are the same at this point, since mEquipType was just set from
        // eType.
        mEquipBottomSizeCountLabel.ForceText(string.Format("{0}/{1}", DM.vEquipStorage[eType].Count, DM.vEquipStorageSize[mEquipType]));

        DefineStruct.EquipmentData data = DM.mEquipData.GetData(eType, DM.vEquipUseStorage[eType].Tier);
        // Cost in stones of the next level of the equipped item: a base for its tier, plus a step
        // per grade above 1, raised by a percentage equal to level times nAccLevelUpPoint. Base
        // 105 and step 10 at grade 3 give 125; at level 1 with nAccLevelUpPoint 3 that is 3%,
        // ceil(3.75) = 4, so the cost is 129.
        int point = data.nBasicGradeUpPoint + (DM.vEquipUseStorage[eType].Grade - 1) * data.nAccGradeUpPoint;
        point += Mathf.CeilToInt(point * 0.01f * (DM.vEquipUseStorage[mEquipType].sLevel.Value * data.nAccLevelUpPoint));

        mLevelUpPointLabel.ForceText(string.Format("{0}/{1}", DM.sEquipStone[eType].Value, point));
        // Fill is the share of stones held against the cost; with 64 stones and a cost of 129 it
        // is about 0.5.
        mLevelUpPointSlider.value = (float)DM.sEquipStone[eType].Value / (float)point;

        // The empty-state object shows only when this type has no stored items.
        EquipEmptyObject.SetActive(DM.vEquipStorage[mEquipType].Count == 0);
    }

    public void ClickEquipType1()
    {
        EquipTypeChange(DefineEnum.EquipType.WeaponL);
    }

    public void ClickEquipType2()
    {
        EquipTypeChange(DefineEnum.EquipType.Jacket);
    }

    public void ClickEquipType3()
    {
        EquipTypeChange(DefineEnum.EquipType.WeaponR);
    }

    public void ClickEquipType4()
    {
        EquipTypeChange(DefineEnum.EquipType.Head);
    }

    public void ClickEquipType5()
    {
        EquipTypeChange(DefineEnum.EquipType.Knife);
    }

    /// <summary>
    /// Sets the frame sprite from the tier. Only values 0 to 4 are handled; any other value leaves
    /// the previous sprite in place.
    /// </summary>
    void TierSetting(int grade)
    {
        switch (grade)
        {
            case 0:
                {
                    mEquipGradeSprite.spriteName = "ui_item_31";
                }
                break;
            case 1:
                {
                    mEquipGradeSprite.spriteName = "ui_item_7";
                }
                break;
            case 2:
                {
                    mEquipGradeSprite.spriteName = "ui_item_8";
                }
                break;
            case 3:
                {
                    mEquipGradeSprite.spriteName = "ui_item_9";
                }
                break;
            case 4:
                {
                    mEquipGradeSprite.spriteName = "ui_item_10";
                }
                break;
        }
    }

    /// <summary>
    /// Switches the screen to another type: updates the toggle, resets the list index, sorts that
    /// type's storage in DM before the cells read it, fills the header from the equipped item, then
    /// rebuilds the list. The header is filled even when the Equipment tab is not active, because
    /// only Refresh checks the tab.
    /// </summary>
    public void EquipTypeChange(DefineEnum.EquipType eType)
    {
        HDModel.HDSound.Instance.PlaySound((int)DefineEnum.SoundType.ScanExplane, 0.8f);
        // The toggle is found by the enum value, so EquipSelectButton must be in enum order.
        EquipSelectButton[(int)eType].Set(true, true);
        mEquipType = eType;
        DM.mNowViewEquipment = mEquipType;

        mListMaxValue = DM.vEquipStorage[mEquipType].Count - vCellList.Length;

        mCellNowIndex = 0;

        DM.EquipmentStorageSort(mEquipType);

        TierSetting(DM.vEquipUseStorage[eType].Tier);

        // The "+level" badge is shown only at level 1 or above; at level 0 it is hidden, not shown
        // as "+0".
        if(DM.vEquipUseStorage[mEquipType].sLevel.Value > 0)
        {
            mLevelLabel.ForceText(string.Format("+{0}", DM.vEquipUseStorage[mEquipType].sLevel.Value));
            mLevelLabel.gameObject.SetActive(true);
        }
        else
        {
            mLevelLabel.gameObject.SetActive(false);
        }

        mGradeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText"), DM.vEquipUseStorage[eType].Grade));

        switch (eType)
        {
            case DefineEnum.EquipType.WeaponL:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append(@"weapon");
                    // The weapon number wraps every 170 grades: grade 1 gives 1, grade 170 gives
                    // 170 and grade 171 gives 1 again. The same number picks both the sprite name
                    // and the value put into the localized name.
                    sb.Append(((DM.vEquipUseStorage[eType].Grade - 1) % 170) + 1);
                    mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName"), ((DM.vEquipUseStorage[eType].Grade - 1) % 170) + 1));
                    mEquipSprite.spriteName = sb.ToString();
                    // The scale factor passed to the rect fit differs by type: armor uses 0.4
                    // here, the other types 0.2.
                    HDModel.HDUtil.PerfectRectSetting(mEquipGradeSprite, mEquipSprite, 0.2f);

                    mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 45.0f);

                    mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText1"), DM.vEquipUseStorage[eType].sFixedAbility.Value));
                    mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText1"), DM.vEquipUseStorage[eType].sFixedSpecialAbility.Value));
                }
                break;
            case DefineEnum.EquipType.Jacket:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append(@"armor");
                    // Armor and head numbers wrap every 17 grades, so grade 18 shows item 1.
                    sb.Append(((DM.vEquipUseStorage[eType].Grade - 1) % 17) + 1);
                    mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ArmorName"), ((DM.vEquipUseStorage[eType].Grade - 1) % 17) + 1));
                    mEquipSprite.spriteName = sb.ToString();
                    HDModel.HDUtil.PerfectRectSetting(mEquipGradeSprite, mEquipSprite, 0.4f);
                    mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 0);

                    mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText2"), DM.vEquipUseStorage[eType].sFixedAbility.Value));
                    mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText2"), DM.vEquipUseStorage[eType].sFixedSpecialAbility.Value));
                }
                break;
            case DefineEnum.EquipType.WeaponR:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append(@"weapon");
                    sb.Append(((DM.vEquipUseStorage[eType].Grade - 1) % 170) + 1);
                    mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName"), ((DM.vEquipUseStorage[eType].Grade - 1) % 170) + 1));
                    mEquipSprite.spriteName = sb.ToString();
                    HDModel.HDUtil.PerfectRectSetting(mEquipGradeSprite, mEquipSprite, 0.2f);

                    mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 45.0f);

                    mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText3"), DM.vEquipUseStorage[eType].sFixedAbility.Value));
                    mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText3"), DM.vEquipUseStorage[eType].sFixedSpecialAbility.Value));
                }
                break;
            case DefineEnum.EquipType.Head:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append(@"head");
                    sb.Append(((DM.vEquipUseStorage[eType].Grade - 1) % 17) + 1);
                    mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("HeadName"), ((DM.vEquipUseStorage[eType].Grade - 1) % 17) + 1));
                    mEquipSprite.spriteName = sb.ToString();
                    HDModel.HDUtil.PerfectRectSetting(mEquipGradeSprite, mEquipSprite, 0.2f);
                    mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 0);

                    mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText4"), DM.vEquipUseStorage[eType].sFixedAbility.Value));
                    mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText4"), DM.vEquipUseStorage[eType].sFixedSpecialAbility.Value));
                }
                break;
            case DefineEnum.EquipType.Knife:
                {
                    sb.Remove(0, sb.Length);
                    // Knife sprites are named by the number alone, which wraps every 100 grades;
                    // grade 101 uses sprite "1".
                    sb.Append((DM.vEquipUseStorage[mEquipType].Grade - 1) % 100 + 1);
                    mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Knife"), ((DM.vEquipUseStorage[eType].Grade - 1) % 100) + 1));
                    mEquipSprite.spriteName = sb.ToString();
                    HDModel.HDUtil.PerfectRectSetting(mEquipGradeSprite, mEquipSprite, 0.2f);
                    mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, -45.0f);

                    mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText5"), DM.vEquipUseStorage[eType].sFixedAbility.Value));
                    mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText5"), DM.vEquipUseStorage[eType].sFixedSpecialAbility.Value));
                }
                break;
        }

        // Refresh reads DM.mNowViewEquipment, which was set to eType above, so both refer to the
        // same type.
        Refresh(DM.mNowViewEquipment);
        // Runs after Refresh, so the cells get the screen-scaled size and are assigned again even
        // when Refresh returned early because another tab was active.
        ScrollInitialize();
    }

    /// <summary>
    /// Redraws the header for the current type after the equipped item has changed, for example
    /// after a level-up. It first asks DM to recompute the item's stats, so the values read
    /// afterwards are up to date. It ends with Refresh, which rebuilds the list and recomputes the
    /// counters and the level-up bar.
    /// </summary>
    public void UseEquipRefresh()
    {
        if (DM.m_eActiveTabType != DefineEnum.ActiveTabType.Equipment)
        {
            return;
        }

        DM.mNowViewEquipment = mEquipType;
        // The stats must be recomputed before the labels and the level-up cost below read the
        // item.
        DM.EquipStatRefresh(DM.vEquipUseStorage[mEquipType]);

        TierSetting(DM.vEquipUseStorage[mEquipType].Tier);

        if (DM.vEquipUseStorage[mEquipType].sLevel.Value > 0)
        {
            mLevelLabel.ForceText(string.Format("+{0}", DM.vEquipUseStorage[mEquipType].sLevel.Value));
            mLevelLabel.gameObject.SetActive(true);
        }
        else
        {
            mLevelLabel.gameObject.SetActive(false);
        }

        mGradeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText"), DM.vEquipUseStorage[mEquipType].Grade));
        DefineStruct.EquipmentData data = DM.mEquipData.GetData(mEquipType, DM.vEquipUseStorage[mEquipType].Tier);
        int point = data.nBasicGradeUpPoint + (DM.vEquipUseStorage[mEquipType].Grade - 1) * data.nAccGradeUpPoint;
        // Same cost formula as in Refresh, using the level that is now stored.
        point += Mathf.CeilToInt(point *  0.01f * (DM.vEquipUseStorage[mEquipType].sLevel.Value * data.nAccLevelUpPoint));
        mLevelUpPointLabel.ForceText(string.Format("{0}/{1}", DM.sEquipStone[mEquipType].Value, point));
        mLevelUpPointSlider.value = (float)DM.sEquipStone[mEquipType].Value / (float)point;

        switch (mEquipType)
        {
            case DefineEnum.EquipType.WeaponL:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append(@"weapon");
                    sb.Append(((DM.vEquipUseStorage[mEquipType].Grade - 1) % 170) + 1);
                    mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName"), ((DM.vEquipUseStorage[mEquipType].Grade - 1) % 170) + 1));
                    mEquipSprite.spriteName = sb.ToString();
                    HDModel.HDUtil.PerfectRectSetting(mEquipGradeSprite, mEquipSprite, 0.2f);

                    mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 45.0f);

                    mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText1"), DM.vEquipUseStorage[mEquipType].sFixedAbility.Value));
                    mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText1"), DM.vEquipUseStorage[mEquipType].sFixedSpecialAbility.Value));
                }
                break;
            case DefineEnum.EquipType.Jacket:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append(@"armor");
                    sb.Append(((DM.vEquipUseStorage[mEquipType].Grade - 1) % 17) + 1);
                    mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ArmorName"), ((DM.vEquipUseStorage[mEquipType].Grade - 1) % 17) + 1));
                    mEquipSprite.spriteName = sb.ToString();
                    HDModel.HDUtil.PerfectRectSetting(mEquipGradeSprite, mEquipSprite, 0.4f);
                    mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 0);

                    mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText2"), DM.vEquipUseStorage[mEquipType].sFixedAbility.Value));
                    mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText2"), DM.vEquipUseStorage[mEquipType].sFixedSpecialAbility.Value));
                }
                break;
            case DefineEnum.EquipType.WeaponR:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append(@"weapon");
                    sb.Append(((DM.vEquipUseStorage[mEquipType].Grade - 1) % 170) + 1);
                    mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName"), ((DM.vEquipUseStorage[mEquipType].Grade - 1) % 170) + 1));
                    mEquipSprite.spriteName = sb.ToString();
                    HDModel.HDUtil.PerfectRectSetting(mEquipGradeSprite, mEquipSprite, 0.2f);

                    mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 45.0f);

                    mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText3"), DM.vEquipUseStorage[mEquipType].sFixedAbility.Value));
                    mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText3"), DM.vEquipUseStorage[mEquipType].sFixedSpecialAbility.Value));
                }
                break;
            case DefineEnum.EquipType.Head:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append(@"head");
                    sb.Append(((DM.vEquipUseStorage[mEquipType].Grade - 1) % 17) + 1);
                    mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("HeadName"), ((DM.vEquipUseStorage[mEquipType].Grade - 1) % 17) + 1));
                    mEquipSprite.spriteName = sb.ToString();
                    HDModel.HDUtil.PerfectRectSetting(mEquipGradeSprite, mEquipSprite, 0.2f);
                    mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, 0);

                    mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText4"), DM.vEquipUseStorage[mEquipType].sFixedAbility.Value));
                    mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText4"), DM.vEquipUseStorage[mEquipType].sFixedSpecialAbility.Value));
                }
                break;
            case DefineEnum.EquipType.Knife:
                {
                    sb.Remove(0, sb.Length);
                    sb.Append((DM.vEquipUseStorage[mEquipType].Grade - 1) % 100 + 1);
                    mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Knife"), ((DM.vEquipUseStorage[mEquipType].Grade - 1) % 100) + 1));
                    mEquipSprite.spriteName = sb.ToString();
                    HDModel.HDUtil.PerfectRectSetting(mEquipGradeSprite, mEquipSprite, 0.2f);
                    mEquipSprite.transform.localRotation = Quaternion.Euler(0, 0, -45.0f);

                    mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText5"), DM.vEquipUseStorage[mEquipType].sFixedAbility.Value));
                    mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText5"), DM.vEquipUseStorage[mEquipType].sFixedSpecialAbility.Value));
                }
                break;
        }

        for (int i = 0; i < mEquipTopSizeCountLabels.Length; ++i)
        {
            mEquipTopSizeCountLabels[i].ForceText(string.Format("{0}/{1}", DM.vEquipStorage[(DefineEnum.EquipType)i].Count, DM.vEquipStorageSize[(DefineEnum.EquipType)i]));
        }
        mEquipBottomSizeCountLabel.ForceText(string.Format("{0}/{1}", DM.vEquipStorage[mEquipType].Count, DM.vEquipStorageSize[mEquipType]));

        EquipEmptyObject.SetActive(DM.vEquipStorage[mEquipType].Count == 0);

        Refresh(mEquipType);
    }

    /// <summary>
    /// Spends stones to raise the equipped item of the current type by one level. The cost is
    /// computed at the current level, the stones are taken, and only then is the level raised. It
    /// fails with a toast at the level cap or when there are not enough stones.
    /// </summary>
    public void ClickLevelUp()
    {
        DefineStruct.EquipmentData data = DM.mEquipData.GetData(mEquipType, DM.vEquipUseStorage[mEquipType].Tier);
        // The cap is strict: an item at EquipLimitLv - 1 can still be upgraded once, up to
        // EquipLimitLv.
        if (DM.vEquipUseStorage[mEquipType].sLevel.Value < CommonHeader.EquipLimitLv)
        {
            int point = data.nBasicGradeUpPoint + (DM.vEquipUseStorage[mEquipType].Grade - 1) * data.nAccGradeUpPoint;
            point += Mathf.CeilToInt(point * 0.01f * (DM.vEquipUseStorage[mEquipType].sLevel.Value * data.nAccLevelUpPoint));

            if (DM.sEquipStone[mEquipType].Value >= point)
            {
                HDModel.HDSound.Instance.PlaySound((int)DefineEnum.SoundType.EquipUpgradeStart);
                // Stones are spent before the level changes, so the charge matches the cost that
                // was shown on the bar.
                DM.useEquipStone(mEquipType, point);
                DM.vEquipUseStorage[mEquipType].sLevel.Value++;

                DM.AddAchievementCount(DefineEnum.AchievementType.EquipUpgrade);

                EffectManager.instance.Play(DefineEnum.EffectType.StatUpEffect, mEquipSprite.transform.position, new Vector3(50, 50, 50), 1.0f);

                // Casting EquipType to StatUpdateType assumes both enums use the same numbers for
                // each type.
                DefineEnum.StatUpdateType eType = (DefineEnum.StatUpdateType)mEquipType;

                // Before and after values of the hero stat tied to this type (for example Att for
                // WeaponL, Hp for Jacket) feed the power-change display.
                long beforePower = 0;
                long afterPower = 0;

                switch (mEquipType)
                {
                    case DefineEnum.EquipType.WeaponL:
                        // Read before UseEquipRefresh, which recomputes the stats through
                        // DM.EquipStatRefresh, so this is the value before the new level applies.
                        beforePower = DM.GetStatLongValue(DefineEnum.HeroStatType.Att);
                        break;
                    case DefineEnum.EquipType.Jacket:
                        beforePower = DM.GetStatLongValue(DefineEnum.HeroStatType.Hp);
                        break;
                    case DefineEnum.EquipType.WeaponR:
                        beforePower = DM.GetStatLongValue(DefineEnum.HeroStatType.KnifeAtt);
                        break;
                    case DefineEnum.EquipType.Head:
                        beforePower = DM.GetStatLongValue(DefineEnum.HeroStatType.Def);
                        break;
                    case DefineEnum.EquipType.Knife:
                        beforePower = DM.GetStatLongValue(DefineEnum.HeroStatType.BigKnifeAtt);
                        break;
                }

                // Recomputes the stats and redraws the screen; the afterPower read below reflects
                // the new level only because this call ran EquipStatRefresh first, which needs the
                // Equipment tab to be active.
                UseEquipRefresh();

                switch (mEquipType)
                {
                    case DefineEnum.EquipType.WeaponL:
                        afterPower = DM.GetStatLongValue(DefineEnum.HeroStatType.Att);
                        break;
                    case DefineEnum.EquipType.Jacket:
                        afterPower = DM.GetStatLongValue(DefineEnum.HeroStatType.Hp);
                        break;
                    case DefineEnum.EquipType.WeaponR:
                        afterPower = DM.GetStatLongValue(DefineEnum.HeroStatType.KnifeAtt);
                        break;
                    case DefineEnum.EquipType.Head:
                        afterPower = DM.GetStatLongValue(DefineEnum.HeroStatType.Def);
                        break;
                    case DefineEnum.EquipType.Knife:
                        afterPower = DM.GetStatLongValue(DefineEnum.HeroStatType.BigKnifeAtt);
                        break;
                }
                
                DM.GM.ShowDPSChange(beforePower, afterPower, eType);
            }
            else
            {
                HDModel.HDSound.Instance.PlaySound((int)DefineEnum.SoundType.MagicStone, 0.3f);
                DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("EquipStoneLackText"), false);
            }
        }
        else
        {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("EquipMaxLevelText"), false);
        }
    } 

    /// <summary>
    /// Tells each active cell to turn the comparison view on or off, passing the equipped item's
    /// level for the comparison. Cells beyond the item count are skipped because they are hidden.
    /// </summary>
    public void Compare(bool flag)
    {
        HDModel.HDSound.Instance.PlaySound((int)DefineEnum.SoundType.ScanExplane);

        Debug.Log("flag = " + flag);

        for (int i = 0; i < vCellList.Length; ++i)
        {
            if (i < DM.vEquipStorage[mEquipType].Count)
            {
                vCellList[i].Compare(flag, DM.vEquipUseStorage[mEquipType].sLevel.Value);
            }
        }
    }

    public void ClickInfomation()
    {
        EquipInfoPopup popup = DormeBex.PopupManager.instance.CreatePopup<EquipInfoPopup>(DefineEnum.PopupType.EquipInfoPopup);
        popup.Setting(0, true, DefineEnum.EquipType.Max);
    }

    /// <summary>
    /// Offers to buy more storage for the type being viewed. At or above the size cap it only shows
    /// a toast; otherwise it opens a confirm popup that calls BuyInventoryPlus on confirm and No on
    /// close.
    /// </summary>
    public void ClickInventoryPlus()
    {
        if (DM.vEquipStorageSize[DM.mNowViewEquipment] >= CommonHeader.mEquipStorageMaxSize)
        {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("InventoryPlusIsMaxText"), false);
        }
        else
        {
            SelectPopup popup = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
            // The cost in the message is the same constant that BuyInventoryPlus checks and
            // spends.
            popup.Setting(HDTextLanguage.TextManager.instance.GetText("InventoryPlusBuyTitleText1"), string.Format(HDTextLanguage.TextManager.instance.GetText("InventoryPlusBuyCommentText"), CommonHeader.mEquipStorageSizeUpCost), false, BuyInventoryPlus, No, true);
            popup.OkayMultiLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Popup_PackageBuyButtonText"));
            popup.NoButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Close"));
        }
    }

    /// <summary>
    /// Confirm handler of the storage popup: if the magic stones cover the cost, it spends them,
    /// adds 5 slots to the viewed type, redraws and closes the popup. If not, it shows a toast and
    /// leaves the popup open.
    /// </summary>
    void BuyInventoryPlus()
    {
        if (DM.sMagicStone.Value >= CommonHeader.mEquipStorageSizeUpCost)
        {
            DM.UseMagicStone(CommonHeader.mEquipStorageSizeUpCost);
            DM.EquipStorageSizeUp(DM.mNowViewEquipment, 5);
            // Refresh is needed so the "count/capacity" labels show the new size.
            Refresh(DM.mNowViewEquipment);

            DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
        }
        else
        {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"), false);
        }
    }

    void No()
    {
        DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
    }
}
