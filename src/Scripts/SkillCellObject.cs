/*
 * Shows one skill as a reusable row chosen by an integer index and upgrades it with that skill's
 * own stones. Refresh puts the row in one of three states: locked until DM.sBestWave reaches the
 * skill's open level, upgradeable below the table's max level, or max. Skill levels index the
 * upgrade table as level minus one, so the current level's cost and ability come from row
 * sNowLevel - 1. ClickUpgrade spends stones, raises the level, saves and refreshes the row.
 */
using UnityEngine;

public class SkillCellObject : MonoBehaviour
{
    /// <summary>
    /// 레벨
    /// </summary>
    public HDLabel mLevelLabel;

    /// <summary>
    /// 스킬설명 텍스트
    /// </summary>
    public HDLabel mCommentLabel;


    /// <summary>
    /// 스킬강화석 텍스트
    /// </summary>
    public HDLabel mSkillStoneLabel;


    /// <summary>
    /// 현재 능력 텍스트
    /// </summary>
    public HDLabel mNowAbilityLabel;

    /// <summary>
    /// 강화 후 능력 텍스트
    /// </summary>
    public HDLabel mUpAbilityLabel;

    /// <summary>
    /// 강화 비용 소모량 게이지
    /// </summary>
    public UISlider mSkillStoneSlider;

    /// <summary>
    /// 강화 버튼 오브젝트
    /// </summary>
    public GameObject mUpgradeButton;

    /// <summary>
    /// 강화 맥스 상태 오브젝트
    /// </summary>
    public GameObject mUpgradeMaxObject;


    /// <summary>
    /// 스킬 잠금 상태 오브젝트
    /// </summary>
    public GameObject mLockObject;

    /// <summary>
    /// 스킬 잠금 텍스트
    /// </summary>
    public HDLabel mLockLabel;

    /// <summary>
    /// 트랜스폼
    /// </summary>
    public Transform CellTrans;
    /// <summary>
    /// Its world position is where the upgrade effect is played.
    /// </summary>
    public GameObject mSprite;
    public HDButton mButton;
    /// <summary>
    /// Serialized, but Awake always replaces it with DataManager.instance, so a value set in the
    /// inspector does not last.
    /// </summary>
    [SerializeField]
    DataManager DM;

    /// <summary>
    /// 초기화 값 세팅
    /// </summary>
    int mCellIndex = -1;

    private void Awake()
    {
        DM = DataManager.instance;
    }


    /// <summary>
    /// Does nothing once the level has reached GetSkillUpgradeMaxLevel. Otherwise the cost comes
    /// from row level - 1, so level 3 pays row 2's nSkillUpCost.
    /// </summary>
    public void ClickUpgrade()
    {
        if (DM.mSkillUpdateData.GetSkillUpgradeMaxLevel((DefineEnum.SkillType)mCellIndex) > DM.vSkillInfo[(DefineEnum.SkillType)mCellIndex].sNowLevel.Value)
        {
            DefineStruct.SkillUpgradeData mData = DM.mSkillUpdateData.GetData((DefineEnum.SkillType)mCellIndex, (DM.vSkillInfo[(DefineEnum.SkillType)mCellIndex].sNowLevel.Value) - 1);
            // Stones equal to the cost are enough.
            if (mData.nSkillUpCost <= DM.sSkillStone[(DefineEnum.SkillType)mCellIndex].Value)
            {
                // Sound, achievement count and effect fire before the stones and level change.
                HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound((int)SoundDataIndex.SOUND_NAME_UPGRADE);
                DM.AddAchievementCount(DefineEnum.AchievementType.SkillUpgrade, 1);

                EffectManager.instance.Play(DefineEnum.EffectType.StatUpEffect, mSprite.transform.position, new Vector3(50, 50, 50), 1);




                // Stones are taken from this skill's own counter in sSkillStone, keyed by the same
                // type.
                DM.sSkillStone[(DefineEnum.SkillType)mCellIndex].Value -= mData.nSkillUpCost;
                DM.vSkillInfo[(DefineEnum.SkillType)mCellIndex].sNowLevel.Value++;

                DM.SaveDataFile();
                // After the level rises, Refresh reads the next row's cost, or switches to the max
                // state.
                Refresh();
            }
            else
            {
                HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound((int)SoundDataIndex.SOUND_NAME_NEGATIVE_SOUND, 0.3f);
                DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_SkillStoneLack"), false);
            }

        }

    }

    /// <summary>
    /// 셀 초기화
    /// </summary>
    public void Init(int CellIndex)
    {
        mCellIndex = CellIndex;
        Refresh();
        // Set only once here. Next and Prev reuse the button as it is.
        mButton.PressClickFlag = true;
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

        // All three state objects are hidden first, because the row is reused across skills and
        // exactly one branch below turns its own object back on.
        mUpgradeButton.SetActive(false);
        mUpgradeMaxObject.SetActive(false);
        mLockObject.SetActive(false);

        // The skill opens once the best wave reaches its entry in SkillOpenLevel. An entry of 30
        // unlocks at best wave 30.
        if (CommonHeader.SkillOpenLevel[mCellIndex] <= DM.sBestWave.Value)
        {
            if (DM.mSkillUpdateData.GetSkillUpgradeMaxLevel((DefineEnum.SkillType)mCellIndex) > DM.vSkillInfo[(DefineEnum.SkillType)mCellIndex].sNowLevel.Value)
            {
                mLevelLabel.ForceText(string.Format("Lv.{0}", DM.vSkillInfo[(DefineEnum.SkillType)mCellIndex].sNowLevel.Value));
                mUpgradeButton.SetActive(true);
                // Shows owned stones over the cost, as "1,200/1,500".
                mSkillStoneLabel.ForceText(string.Format("{0:#,##0}/{1:#,##0}", DM.sSkillStone[(DefineEnum.SkillType)mCellIndex].Value, DM.mSkillUpdateData.GetData((DefineEnum.SkillType)mCellIndex, (DM.vSkillInfo[(DefineEnum.SkillType)mCellIndex].sNowLevel.Value) - 1).nSkillUpCost));
                NowAbilitySetting();
                // Gain of the next upgrade: the ability in row sNowLevel minus the ability in row
                // sNowLevel - 1. At level 3 that is row 3 minus row 2.
                float upability = DM.mSkillUpdateData.GetData((DefineEnum.SkillType)mCellIndex, DM.vSkillInfo[(DefineEnum.SkillType)mCellIndex].sNowLevel.Value).nSkillAbility - DM.mSkillUpdateData.GetData((DefineEnum.SkillType)mCellIndex, DM.vSkillInfo[(DefineEnum.SkillType)mCellIndex].sNowLevel.Value - 1).nSkillAbility;
                mUpAbilityLabel.ForceText(string.Format("+{0:#,##0}%", upability));
                // Float casts avoid integer division. 600 of 1500 gives 0.4 rather than 0.
                mSkillStoneSlider.value = ((float)DM.sSkillStone[(DefineEnum.SkillType)mCellIndex].Value / (float)DM.mSkillUpdateData.GetData((DefineEnum.SkillType)mCellIndex, (DM.vSkillInfo[(DefineEnum.SkillType)mCellIndex].sNowLevel.Value) - 1).nSkillUpCost);
            }
            else
            {
                mLevelLabel.ForceText("Lv.Max");
                mUpgradeMaxObject.SetActive(true);
            }
        }
        else
        {
            // A locked skill hides its level but still shows the current ability through
            // NowAbilitySetting.
            mLockObject.SetActive(true);
            mLevelLabel.ForceText(string.Empty);
            mLockLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("SkillLockText"), CommonHeader.SkillOpenLevel[mCellIndex]));
            NowAbilitySetting();
        }
    }

    /// <summary>
    /// 현재 능력치 셋팅
    /// </summary>
    public void NowAbilitySetting()
    {
        // Reads the current level's row (level - 1). Indices 0–9 each use their own localized
        // template, and any other index leaves the label unchanged.
        DefineStruct.SkillUpgradeData mData = DM.mSkillUpdateData.GetData((DefineEnum.SkillType)mCellIndex, (DM.vSkillInfo[(DefineEnum.SkillType)mCellIndex].sNowLevel.Value) - 1);
        switch (mCellIndex)
        {
            case 0:
                mNowAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("SkillAbilityText1"), mData.nSkillAbility));
                break;
            case 1:
                mNowAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("SkillAbilityText2"), mData.nSkillAbility));
                break;
            case 2:
                mNowAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("SkillAbilityText3"), mData.nSkillAbility));
                break;
            case 3:
                mNowAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("SkillAbilityText4"), mData.nSkillAbility));
                break;
            case 4:
                mNowAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("SkillAbilityText5"), mData.nSkillAbility));
                break;
            case 5:
                mNowAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("SkillAbilityText6"), mData.nSkillAbility));
                break;
            case 6:
                mNowAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("SkillAbilityText7"), mData.nSkillAbility));
                break;
            case 7:
                mNowAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("SkillAbilityText8"), mData.nSkillAbility));
                break;
            case 8:
                mNowAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("SkillAbilityText9"), mData.nSkillAbility));
                break;
            case 9:
                mNowAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("SkillAbilityText10"), mData.nSkillAbility));
                break;
        }
    }
}
