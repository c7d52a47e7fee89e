/*
 * Settles a finished gold stage run as soon as Setting is called. It awards gold, records stars
 * for the stage, may grant magic stones, submits an improved ranking score and spends the entry
 * tickets. Closing restores the backed-up skills and switches back to single mode.
 */
using UnityEngine;

using DefineHeader;

public class GoldStageResultPopup : DormeBex.PopupBase
{
    public HDLabel TitleLabel;
    public HDLabel GoldLabel;
    public HDLabel MagicStoneLabel;

    DataManager DM;

    string GoldFormat = "{0:#,##0}";

    #region BaseFunction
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

        this.SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);
        DeleteDelegate = this.DeleteMethod;

        DM = DataManager.instance;

    }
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
    #endregion
    #region Setting
    /// <summary>
    /// Game speed is set to 0 first, stopping gameplay while the result is shown. GoldStageIndex is
    /// 1-based, so the stage's star entry is at GoldStageIndex - 1.
    /// </summary>
    public void Setting()
    {
        TitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("GoldStageResultTitleText"));

        DataManager.instance.CommonSpeed = 0;

        int Star = 0;

        if (DataManager.instance.m_eGameResultType == DefineEnum.GameResultType.WIN)
        {
            GoldLabel.ForceText(string.Format(CommonHeader.numberFormat, DM.sGoldStageGold.Value));

            DM.sGold.Value += DM.sGoldStageGold.Value;

            Star = 3;

            // A win gives 3 stars. Only when this beats the stored record is a new entry added at
            // key Count with 0 stars, opening the next stage on the first full clear.
            if (DM.vGoldStageData[DM.GoldStageIndex - 1] < Star)
            {
                DM.vGoldStageData[DM.GoldStageIndex - 1] = Star;

                DM.vGoldStageData.Add(DM.vGoldStageData.Count, 0);
            }
        }
        else
        {
            // A loss rates the run by the share of wave monsters killed: below GoldStageStar[1]
            // gives 1 star, otherwise 2.
            float clearPer = (float)DM.m_nWaveinDieMonsterCount / DM.mGoldWaveData.Count;

            if (clearPer < CommonHeader.GoldStageStar[1])
            {
                Star = 1;
            }
            else
            {
                Star = 2;
            }

            if (DM.vGoldStageData[DM.GoldStageIndex - 1] < Star)
            {
                DM.vGoldStageData[DM.GoldStageIndex - 1] = Star;
            }

            // Scales the collected gold by the star's reward factor and truncates. For example,
            // 1000 gold with a factor of 0.5 pays 500.
            DM.sGoldStageGold.Value = (int)(DM.sGoldStageGold.Value * CommonHeader.GoldStageStarReward[Star - 1]);

            GoldLabel.ForceText(string.Format(CommonHeader.numberFormat, DM.sGoldStageGold.Value));

            DM.sGold.Value += DM.sGoldStageGold.Value;

            MagicStoneLabel.ForceText(string.Format(CommonHeader.numberFormat, 0));
        }

        // Random.Range(0, 100) returns 0 to 99, so GoldMagicStonePer acts as a percent chance.
        if (Random.Range(0, 100) < CommonHeader.GoldMagicStonePer)
        {
            MagicStoneLabel.ForceText(string.Format(CommonHeader.numberFormat, CommonHeader.GoldMagicStoneValue));
            DataManager.instance.AddMagicStone(CommonHeader.GoldMagicStoneValue, true);
		}
		else
		{
			MagicStoneLabel.ForceText(string.Format(CommonHeader.numberFormat, 0));
		}

        // The score puts the stage in the thousands and kills below. Stage 4 with 250 kills gives
        // (4 + 0.25) × 1000 = 4250.
        long Score = (long)((DM.GoldStageIndex + DM.m_nWaveinDieMonsterCount / 1000f) * 1000);

        // The ranking request is only sent when the new score beats the stored gold ranking score.
        if (DM.mMyRankingInfo.vScoreList[DefineEnum.RankingType.Gold] < Score)
        {
            DM.mMyRankingInfo.vScoreList[DefineEnum.RankingType.Gold] = Score;

            Web_RegistRanking tempWeb = new Web_RegistRanking(null);
            tempWeb.Setting(DefineEnum.RankingType.Gold);
            LanviRex.NetworkManager.instance.Web_Request(tempWeb, false);
        }

        // Tickets are charged here on every settlement, win or loss.
        DM.UseTicket(CommonHeader.GoldStageUseTicket, DefineEnum.GameMode.Gold);
    }
    #endregion

    /// <summary>
    /// Also the base DeleteDelegate, so every close path restores skills and returns to single
    /// mode.
    /// </summary>
    public void DeleteMethod()
    {
        DataManager.instance.BackupSkillInfo(false);
        DataManager.instance.StartGameMode(DefineEnum.GameMode.Single);

        ClosePopup();
    }

    public void ClickOkButton()
    {
        DeleteMethod();
    }

}
