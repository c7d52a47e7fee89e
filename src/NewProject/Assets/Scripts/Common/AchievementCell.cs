/// <summary>
/// 도전과제 셀 스크립트
/// </summary>

using UnityEngine;
using HDModel;
using DefineEnum;
using HDTextLanguage;
using DormeBex;
using HD.Patten;

public class AchievementCell : MonoBehaviour
{
    // Cell의 Index
    public int mCellIndex;

    // Text
    public HDLabel mTitleLabel;
    public HDLabel mCommentLabel;

    // 컨셉
    public UISprite mAchievementSprite;

    // 화폐 컨셉
    public GameObject mGoldSprite;
    public GameObject mMagicStoneSprite;

    // 버튼 컨셉
    public UISprite mGetButtonSprite;
    public UIButton mGetButton;

    // 보상 수치
    public HDLabel mGetCountLabel;

    // 보상 이펙트
    public ParticleSystem mGetEffect;

    public Transform CellTrans;

    /// <summary>
    /// True when every reward step has been claimed. ClickGet then shows a toast instead of
    /// granting a reward.
    /// </summary>
    bool mCompleteFlag;

    private DefineEnum.AchievementType mType;

    private DataManager DM;

    void Awake()
    {
        // Refresh and ClickGet use DM, so Init has to run after Awake.
        DM = DataManager.instance;
    }

    // Cell 초기화 setting
    public void Init(int CellIndex)
    {
        mCellIndex = CellIndex;
        Refresh();

		// The reward effect is hidden on each Init and turned back on only after a successful
		// claim.
		mGetEffect.gameObject.SetActive(false);
    }

    // 다음 Cell setting
    public void Next(int cellIndex)
    {
        mCellIndex = cellIndex;
        Refresh();
    }

    // 이전 Cell setting
    public void Prev(int cellIndex)
    {
        mCellIndex = cellIndex;
        Refresh();
    }

    // cell 내정보 refresh
    void Refresh()
    {
        // The cell index is used directly as the AchievementType, so cell n shows the achievement
        // whose enum value is n.
        mType = (DefineEnum.AchievementType)mCellIndex;
        // nOrder is the next step to claim. At or past the step count, the last step (nOrder - 1)
        // is shown and marked complete; for example, 5 of 5 steps shows step 4. Otherwise step
        // nOrder is shown.
        DefineStruct.AchievementLocalData data;

        // 모든 보상을 획득했는가
        if (DM.vAchievementList[mType].nOrder >= DM.mAchievementData.GetAchievementCount(mType))
        {
            // 마지막 보상 데이터를 가져온다
            data = DM.mAchievementData.GetData(mType, DM.vAchievementList[mType].nOrder - 1);
            mCompleteFlag = true;
        }
        else
        {
            // 보상 조건이 나오지 않았다면 보상 받기 버튼 기능x
            data = DM.mAchievementData.GetData(mType, DM.vAchievementList[mType].nOrder);
            mCompleteFlag = false;

            // For TotalPlayTime the condition is multiplied by 60, so a condition of 30 needs a
            // count of 1800. The comment label still shows the unscaled 30.
            long CompletePointCount = mType == DefineEnum.AchievementType.TotalPlayTime ?
                                        DM.mAchievementData.GetData(mType, (DM.vAchievementList[mType].nOrder)).nRewardCondition * 60 :
                                        DM.mAchievementData.GetData(mType, (DM.vAchievementList[mType].nOrder)).nRewardCondition;

            // Only colors change here. The button is never disabled, and ClickGet checks the
            // condition again itself.
            if (DM.vAchievementList[mType].nNowCompleteCount >= CompletePointCount)
            {
                // 보상 버튼 컨셉 활성
                mGetButtonSprite.color = new Color(1.0f, 1.0f, 1.0f);
                // All UIButton state colors are set to the sprite color so hover and press keep
                // the same look.
                mGetButton.defaultColor = mGetButtonSprite.color;
                mGetButton.hover = mGetButtonSprite.color;
                mGetButton.pressed = mGetButtonSprite.color;
            }
            else
            {
                // 보상 버튼 컨셉 비활성
                mGetButtonSprite.color = new Color(0.3f, 0.3f, 0.3f);
                mGetButton.defaultColor = mGetButtonSprite.color;
                mGetButton.hover = mGetButtonSprite.color;
                mGetButton.pressed = mGetButtonSprite.color;
            }
        }

        mTitleLabel.ForceText(TextManager.instance.GetText(data.strTitle));
        // The localized comment is a format string with the unscaled reward condition passed as
        // argument 0.
        mCommentLabel.ForceText(string.Format(TextManager.instance.GetText(data.strComment), data.nRewardCondition));
        mGetCountLabel.ForceText(string.Format(CommonHeader.numberFormat, data.nRewardValue));

        // Only Gold and MagicStone switch the icons; any other reward type leaves them as they
        // were.
        switch (data.eRewardType)
        {
            case DefineEnum.AchievementRewardType.Gold:
                mGoldSprite.SetActive(true);
                mMagicStoneSprite.SetActive(false);
                break;

            case DefineEnum.AchievementRewardType.MagicStone:
                mGoldSprite.SetActive(false);
                mMagicStoneSprite.SetActive(true);
                break;
        }
    }

    // 보상 받기 버튼을 누른다
    public void ClickGet()
    {
        // 모두 획득했는가
        if (mCompleteFlag)
        {
            // 토스트 띄움
            DormeBex.PopupManager.instance.CreateToast(TextManager.instance.GetText("AchievementAllCompleteText"), false);
            return;
        }

        // 보상 조건이 되는가
        long CompletePointCount = mType == DefineEnum.AchievementType.TotalPlayTime ?
                                    DM.mAchievementData.GetData(mType, (DM.vAchievementList[mType].nOrder)).nRewardCondition * 60 :
                                    DM.mAchievementData.GetData(mType, (DM.vAchievementList[mType].nOrder)).nRewardCondition;

        // Repeats Refresh's check, including the ×60 scaling for TotalPlayTime, so a reward is
        // granted only when the current count meets the condition.
        if (DM.vAchievementList[mType].nNowCompleteCount >= CompletePointCount)
        {
            // 보상 획득 사운드
            Singleton<HDSound>.Instance.PlaySound((int)SoundType.OPEN_POPUP, 1.0f);
            DM.GetAchievementReward(mType);
            // Refresh runs after the reward is granted, so the cell shows the updated DataManager
            // state.
            Refresh();
            mGetEffect.gameObject.SetActive(true);
            mGetEffect.Play();
            // Incremented once for each successful claim, across all achievements.
            DataManager.instance.AchievementTotalGetCount+=1;
        }
        else
        {
            // 조건이 되지않을시
            Singleton<HDSound>.Instance.PlaySound((int)SoundType.DENY, 0.3f);
            // A failed claim plays the deny sound and shows a toast, and changes no state.
            DormeBex.PopupManager.instance.CreateToast(TextManager.instance.GetText("Common_ConditionLack"), false);
            return;
        }
    }

}
