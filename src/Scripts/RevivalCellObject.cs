/*
 * Shows one conqueror type as a reusable row in a scrolling list and lets the player unlock it,
 * level it up or open its evolution popup. The scrolling tab sets the row's type with Init, Next
 * or Prev, and each of these calls Refresh. Refresh reads the player's per-type state from
 * DataManager.m_vConquerorDataList and the type's table entry from DM.mConquerorData, then fills
 * every label and picks which buttons show. The click handlers spend rebirth points held in
 * DataManager, change that shared state, refresh, and then write the save file. DM is only set in
 * Awake, so Awake must run before any other method.
 */
using UnityEngine;

public class RevivalCellObject : CellBase
{
    /// <summary>
    /// 캐릭터 그림
    /// </summary>
    public UISprite CharacterSprite;

    /// <summary>
    /// 캐릭터 이름
    /// </summary>
    public HDLabel NameLabel;

    /// <summary>
    /// 캐릭터 능력
    /// </summary>
    public HDLabel AbilityLabel;

    /// <summary>
    /// 캐릭터 설명
    /// </summary>
    public HDLabel CommentLabel;

    /// <summary>
    /// 캐릭터 레벨
    /// </summary>
    public HDLabel LevelLabel;

    /// <summary>
    /// 캐릭터 필요 재화수(회생 스톤)
    /// </summary>
    public HDLabel UnlockPointLabel;

    /// <summary>
    /// 레벨업 필요 코스트
    /// </summary>
    public HDLabel LevelUpCostLabel;

    /// <summary>
    /// 레벨업 증가 수치표본
    /// </summary>
    public HDLabel LevelUpValueLabel;

    /// <summary>
    /// 공격력
    /// </summary>
    public HDLabel AttLabel;

    /// <summary>
    /// 치명타확률
    /// </summary>
    public HDLabel CriticalLabel;

    /// <summary>
    /// 공격주기
    /// </summary>
    public HDLabel AttCoolTimeLabel;

    /// <summary>
    /// 치명타 데미지
    /// </summary>
    public HDLabel CriDmgLabel;

    /// <summary>
    /// 공격횟수
    /// </summary>
    public HDLabel AttCountLabel;

    /// <summary>
    /// 영입비용 라벨 오브젝트
    /// </summary>
    public GameObject UnlockCostLabelObject;

    /// <summary>
    /// 영입 라벨 오브젝트
    /// </summary>
    public GameObject UnlockLabelObject;

    /// <summary>
    /// 영입조건 라벨 오브젝트
    /// </summary>
    public GameObject UnlockConditionLabelObject;

    /// <summary>
    /// 영입조건 라벨
    /// </summary>
    public HDLabel UnlockConditionLabel;
    /// <summary>
    /// 구매버튼 게임 오브젝트
    /// </summary>
    public GameObject BuyButton;

    /// <summary>
    /// 진화버튼 게임 오브젝트
    /// </summary>
    public GameObject EvolutionButton;

    /// <summary>
    /// 영입버튼 게임 오브젝트
    /// </summary>
    public GameObject UnlockButton;

    /// <summary>
    /// 정령사 타입
    /// </summary>
    public DefineEnum.ConquerorType mType;

    /// <summary>
    /// 정령사 정보
    /// </summary>
    public DefineStruct.ConquerorData mData;

    /// <summary>
    /// 정령사 정보
    /// </summary>
    public DefineStruct.ConquerorInfo mInfo;

    /// <summary>
    /// 트랜스폼
    /// </summary>
    public Transform CellTrans;

    /// <summary>
    /// Cached from DataManager.instance in Awake. Every read and write of conqueror state and
    /// rebirth points goes through it.
    /// </summary>
    DataManager DM;

    System.Text.StringBuilder sb;

    /// <summary>
    /// 캐릭터 셀 인덱스
    /// </summary>
    int mCellIndex = -1;

    /// <summary>
    /// 레벨
    /// </summary>
    private string lv = "Lv.{0}";

    /// <summary>
    /// 캐릭터 이미지 이름
    /// </summary>
    string ImageNameNotOpen = "{0}-1";

    /// <summary>
    /// Sprite name built from the 1-based type number and the 1-based evolution level. For example,
    /// index 2 at evolution level 0 gives "3-1".
    /// </summary>
    string ImageNameOpen = "{0}-{1}";

    /// <summary>
    /// The tab activates each cell before calling Init, so Awake has already run and set DM when
    /// Refresh first uses it.
    /// </summary>
    private void Awake()
    {
        DM = DataManager.instance;
        sb = new System.Text.StringBuilder();
    }

    /// <summary>
    /// 셀 초기화
    /// </summary>
    public void Init(int CellIndex)
    {
        // Sets the row's index the same way as Next and Prev. The index must be a valid
        // ConquerorType value, because Refresh casts it straight to the enum.
        mCellIndex = CellIndex;
        Refresh();
    }

    /// <summary>
    /// 인덱스 재배정(한칸 다음)
    /// </summary>
    public void Next(int cellIndex)
    {
        mCellIndex = cellIndex;
        Refresh();
    }
    /// <summary>
    /// 인덱스 재배정(한칸 이전)
    /// </summary>
    public void Prev(int cellIndex)
    {
        mCellIndex = cellIndex;
        Refresh();
    }
    /// <summary>
    /// 갱신
    /// </summary>
    public void Refresh()
    {
        // mData is the player's live state for this type, keyed by the enum. mInfo is the table
        // entry for the same index. Later branches read both.
        mData = DM.m_vConquerorDataList[(DefineEnum.ConquerorType)mCellIndex];
        mInfo = DM.mConquerorData.GetData(mCellIndex);
        NameLabel.ForceText(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorName));
        // Uses the live evolution level, so the picture changes after an evolution once the row is
        // refreshed.
        CharacterSprite.spriteName = string.Format(ImageNameOpen, mCellIndex+1, mData.nConquerorEvolutionLevel + 1);
        // Each type has its own localized ability template, filled with DM.GetConquerorAbility for
        // that type. A type with no case leaves AbilityLabel showing its previous text.
        switch ((DefineEnum.ConquerorType)mCellIndex)
        {
            case DefineEnum.ConquerorType.VoodooPriests:
                AbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RevivalAbilityText1"),DM.GetConquerorAbility((DefineEnum.ConquerorType)mCellIndex)));
                break;
            case DefineEnum.ConquerorType.Summoner:
                AbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RevivalAbilityText2"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCellIndex)));
                break;
            case DefineEnum.ConquerorType.Merchant:
                AbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RevivalAbilityText3"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCellIndex)));
                break;
            case DefineEnum.ConquerorType.ElfArcher:
                AbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RevivalAbilityText4"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCellIndex)));
                break;
            case DefineEnum.ConquerorType.Necromancer:
                AbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RevivalAbilityText5"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCellIndex)));
                break;
            case DefineEnum.ConquerorType.Knights:
                AbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RevivalAbilityText6"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCellIndex)));
                break;
            case DefineEnum.ConquerorType.Rogue:
                AbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RevivalAbilityText7"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCellIndex)));
                break;
            case DefineEnum.ConquerorType.Gunner:
                AbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RevivalAbilityText8"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCellIndex)));
                break;
            case DefineEnum.ConquerorType.Magician:
                AbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RevivalAbilityText9"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCellIndex)));
                break;
            case DefineEnum.ConquerorType.Angel:
                AbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RevivalAbilityText10"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCellIndex)));
                break;
            case DefineEnum.ConquerorType.Warrior:
                AbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RevivalAbilityText11"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCellIndex)));
                break;
        }

        // Locked type: only the unlock button shows and the level text is cleared. Unlocked types
        // go to the else branch, which shows the buy and evolution buttons.
        if (!DM.m_vConquerorDataList[(DefineEnum.ConquerorType)mCellIndex].bConquerorUnlockFlag)
        {
            UnlockButton.SetActive(true);
            BuyButton.SetActive(false);
            EvolutionButton.SetActive(false);
            LevelLabel.ForceText(string.Empty);
            // Index 0, or any type whose nConquerorUnlockIndex is -1, has no prerequisite, so its
            // unlock cost is shown right away.
            if (mCellIndex == 0 || mInfo.nConquerorUnlockIndex == -1)
            {
                UnlockCostLabelObject.SetActive(true);
                UnlockLabelObject.SetActive(true);
                UnlockConditionLabelObject.SetActive(false);
            }
            else if (DM.m_vConquerorDataList[(DefineEnum.ConquerorType)DM.mConquerorData.GetData(mCellIndex).nConquerorUnlockIndex].nConquerorNowLevel >= DM.mConquerorData.GetData(mCellIndex).nConquerorUnlockLevel)
            {
                // The prerequisite type has reached nConquerorUnlockLevel, so the cost is shown as
                // in the no-prerequisite case. For example, with unlock index 3 and unlock level
                // 50, type 3 at level 50 shows the cost, while at level 49 it falls to the
                // condition text.
                UnlockCostLabelObject.SetActive(true);
                UnlockLabelObject.SetActive(true);
                UnlockConditionLabelObject.SetActive(false);
            }
            else
            {
                // The prerequisite is not met, so the cost and unlock labels are hidden. The
                // condition label is filled with the prerequisite type's localized name and the
                // required level.
                UnlockCostLabelObject.SetActive(false);
                UnlockLabelObject.SetActive(false);
                UnlockConditionLabelObject.SetActive(true);
                UnlockConditionLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroOpenConditionText"), HDTextLanguage.TextManager.instance.GetText(DM.mConquerorData.GetData(mInfo.nConquerorUnlockIndex).strConquerorName), mInfo.nConquerorUnlockLevel));
            }
        }
        else
        {
            UnlockButton.SetActive(false);
            BuyButton.SetActive(true);
            EvolutionButton.SetActive(true);
            // Shows the live level through the "Lv.{0}" pattern, so level 7 reads "Lv.7".
            LevelLabel.ForceText(string.Format(lv, DM.m_vConquerorDataList[(DefineEnum.ConquerorType)mCellIndex].nConquerorNowLevel));
        }
        // "#,##0" adds thousands separators and drops decimals, so 12345 shows as "12,345". The
        // title text and the value are joined with no space between them.
        AttLabel.ForceText(string.Format("{0}{1:#,##0}",HDTextLanguage.TextManager.instance.GetText("RvivalAttTitleText"), DM.GetConquerorFixedAttack((DefineEnum.ConquerorType)mCellIndex))
                        );
        CriticalLabel.ForceText(string.Format("{0}{1:#,##0}%", HDTextLanguage.TextManager.instance.GetText("RvivalCriticalTitleText"), mInfo.nCriticalPer));
        // The cool time is printed with default float formatting, so 1.5 reads as "1.5sec".
        AttCoolTimeLabel.ForceText(string.Format("{0}{1}sec", HDTextLanguage.TextManager.instance.GetText("RvivalAttCoolTimeTitleText"), mInfo.fCoolTime));
        CriDmgLabel.ForceText(string.Format("{0}{1:#,##0}%", HDTextLanguage.TextManager.instance.GetText("RvivalCriticalDmgTitleText"), mInfo.nCriticalDmg));
        AttCountLabel.ForceText(string.Format("{0}{1:#,##0}", HDTextLanguage.TextManager.instance.GetText("RvivalAttCountTitleText"), mInfo.nAttCount));
        // Unlock cost is taken from the table entry and shown whether or not the type is already
        // unlocked.
        UnlockPointLabel.ForceText(string.Format(CommonHeader.numberFormat, DM.mConquerorData.GetData(mCellIndex).nConquerorUnlockPoint));
        LevelUpCostLabel.ForceText(DM.GetConquerorUpgradeCost((DefineEnum.ConquerorType)mCellIndex).ToString());
        // The preview is GetConquerorAbility at nConquerorNowLevel + 1 minus what
        // GetConquerorAbility returns for a level argument of -1. The result is formatted with
        // CommonHeader.CharFloatFormat.
        LevelUpValueLabel.ForceText(string.Format(CommonHeader.CharFloatFormat, DM.GetConquerorAbility((DefineEnum.ConquerorType)mCellIndex, mData.nConquerorNowLevel + 1) - DM.GetConquerorAbility((DefineEnum.ConquerorType)mCellIndex, -1)));
    }
    /// <summary>
    /// Unlocks this type for rebirth points. A non-zero index first rechecks the same prerequisite
    /// rule Refresh uses and does nothing at all, not even a toast, when it fails. Index 0 skips
    /// that check and also places and starts its hero directly.
    /// </summary>
    public void ClickUnlock()
    {
        if (mCellIndex != 0)
        {
            if (DM.mConquerorData.GetData(mCellIndex).nConquerorUnlockIndex == -1 || DM.m_vConquerorDataList[(DefineEnum.ConquerorType)DM.mConquerorData.GetData(mCellIndex).nConquerorUnlockIndex].nConquerorNowLevel >= DM.mConquerorData.GetData(mCellIndex).nConquerorUnlockLevel)
            {
                // Having exactly the unlock cost is enough, since the comparison is >=.
                if (DM.sRebirthPoint.Value >= DM.mConquerorData.GetData(mCellIndex).nConquerorUnlockPoint)
                {
                    // The level, the spent points, the unlock flag and the order-list entry are
                    // all set before ConquerorStatReset and the hero placement run.
                    DM.m_vConquerorDataList[(DefineEnum.ConquerorType)mCellIndex].nConquerorNowLevel++;
                    DM.useRebirthPoint(DM.mConquerorData.GetData(mCellIndex).nConquerorUnlockPoint);
                    DM.m_vConquerorDataList[(DefineEnum.ConquerorType)mCellIndex].bConquerorUnlockFlag = true;
                    DM.vConquerorOrderList.Add(mCellIndex);
                    DM.ConquerorStatReset();
                    // HeroPositionSetting gets the new type's index, which is also the entry just
                    // added to vConquerorOrderList.
                    DM.GM.HeroPositionSetting(mCellIndex);
                    Refresh();
                    // Saving comes last, so the file gets the unlocked state and the reduced point
                    // total together.
                    DM.SaveDataFile();
                }
                else
                {
                    DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_RebirthStoneLack"), false);
                }
            }
        }
        else
        {
            if (DM.sRebirthPoint.Value >= DM.mConquerorData.GetData(mCellIndex).nConquerorUnlockPoint)
            {
                DM.m_vConquerorDataList[(DefineEnum.ConquerorType)mCellIndex].nConquerorNowLevel++;
                DM.useRebirthPoint(DM.mConquerorData.GetData(mCellIndex).nConquerorUnlockPoint);
                DM.m_vConquerorDataList[(DefineEnum.ConquerorType)mCellIndex].bConquerorUnlockFlag = true;
                DM.vConquerorOrderList.Add(mCellIndex);
                // Refreshes every visible row and the point label, not just this row.
                DM.GM.mRevivalTabObject.DataRefresh();
                DM.ConquerorStatReset();
                // The last entry of vConquerorOrderList is the index just added (0 here).
                // GetConquerorHeroOrder maps it to a slot in mConquerorHeros, and the same lookup
                // is repeated for setup, activation, animation and skin.
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(DM.vConquerorOrderList[DM.vConquerorOrderList.Count - 1])].Setting((DefineEnum.ConquerorType)DM.vConquerorOrderList[DM.vConquerorOrderList.Count - 1]);
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(DM.vConquerorOrderList[DM.vConquerorOrderList.Count - 1])].gameObject.SetActive(true);
                // Walking speed is CommonSubCharSpeed plus 0.005 per index. For index 0 the offset
                // is zero.
                Util.instance.PlaySpineAnimation(DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(DM.vConquerorOrderList[DM.vConquerorOrderList.Count - 1])].SubCharAnimation, "walking", true, DM.CommonSubCharSpeed() + mCellIndex * 0.005f);
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(DM.vConquerorOrderList[DM.vConquerorOrderList.Count - 1])].ChangeSubSkin();
                Refresh();
                DM.SaveDataFile();
            }
            else
            {
                DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_RebirthStoneLack"), false);
            }
        }
    }
    /// <summary>
    /// Opens the evolution popup only while the evolution level is below the last index of
    /// CommonHeader.ConquerorGradeUpValue. With a length of 5, levels 0–3 open the popup and level
    /// 4 shows the completion toast.
    /// </summary>
    public void ClickUpgradeGrade()
    {
        if (mData.nConquerorEvolutionLevel < CommonHeader.ConquerorGradeUpValue.Length - 1)
        {
            EvolutionPopup nT = DormeBex.PopupManager.instance.CreatePopup<EvolutionPopup>(DefineEnum.PopupType.EvolutionPopup);
            nT.Setting(mCellIndex);
        }
        else
        {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("EvolutionCompleteCommentText"), false);
        }
    }
    /// <summary>
    /// The cost is read from GetConquerorUpgradeCost twice, once for the check and once for the
    /// charge, and then the type is upgraded by one level. The whole tab is refreshed, not just
    /// this row, so every row and the point label show the new total before saving.
    /// </summary>
    public void ClickLevelup()
    {
        if (DM.sRebirthPoint.Value >= DM.GetConquerorUpgradeCost((DefineEnum.ConquerorType)mCellIndex))
        {
            DM.useRebirthPoint(DM.GetConquerorUpgradeCost((DefineEnum.ConquerorType)mCellIndex));
            DM.ConquerorUpgrade((DefineEnum.ConquerorType)mCellIndex, 1);
            DM.GM.mRevivalTabObject.DataRefresh();
            DM.SaveDataFile();
        }
        else
        {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_RebirthStoneLack"), false);
        }
    }
}
