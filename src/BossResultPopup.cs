/*
 * Shows the result of a world boss run and pays its rewards. Setting, called when the run ends,
 * grades the run in stars and keeps the best star count for each stage. It also rolls skill stones
 * for ten skill types and a chance at magic stones, spends the boss ticket and registers a new
 * best ranking score. It reads and changes shared DataManager state, cached in DM by
 * InitializePopup. Closing, from the OK button or the base popup's delete delegate, goes through
 * DeleteMethod, which returns the game to single mode.
 */
using UnityEngine;
using DormeBex;

public class BossResultPopup : PopupBase
{
	public HDLabel TitleLabel;

	/// <summary>
	/// Indexed by skill type 0 to 9, so it needs at least ten labels; Setting writes every one of
	/// them.
	/// </summary>
	public HDLabel[] SkillStoneLabels;

	public HDLabel MagicStoneLabel;

	/// <summary>
	/// Assigned only in InitializePopup; Setting uses it alongside DataManager.instance, the same
	/// object, so Setting needs InitializePopup to have run first.
	/// </summary>
	DataManager DM;

	string GoldFormat = "{0:#,##0}";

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

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);

		// Closing through the base popup also runs DeleteMethod, not just the OK button.
		DeleteDelegate = DeleteMethod;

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


	public void Setting ()
	{
        DataManager.instance.CommonSpeed = 0;
        TitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText(DataManager.instance.m_eGameResultType == DefineEnum.GameResultType.WIN ? "BossResultPopup_SuccessText" : "BossResultPopup_FailedText"));    

        int starNum = 0;
        // The skill type whose index equals this roll, an int from 0 to 9, gets its amount
        // multiplied by BossRewardAccValue.
        int randomNum = Random.Range(0, 10);
        DefineStruct.WorldBossMonsterInfo info = DataManager.instance.mWorldBossData.GetData(DataManager.instance.BossStageIndex);

        if (DataManager.instance.m_eGameResultType == DefineEnum.GameResultType.WIN) // win
        {
            starNum = 3;
            // BossStageIndex is 1-based. A win on a stage with fewer than three stars stores 3 and
            // adds a zero-star entry keyed by the current count, which opens the next stage; a
            // repeat win adds nothing.
            if (DM.vWorldBossStageData[DM.BossStageIndex - 1] < starNum )
            {
                DM.vWorldBossStageData[DM.BossStageIndex -1] = starNum;
                DM.vWorldBossStageData.Add(DM.vWorldBossStageData.Count, 0);
            }
            for (int i = 0; i < 10; i++) // skillstone
            {
                if (randomNum == i) // 특별 분수
                {
                    // Integer Random.Range excludes Max, so the base is in [Min, Max). The costume
                    // bonus is a percentage truncated to int: a base of 200 with a stat of 15
                    // gives 200 + 30 = 230.
                    int value = Random.Range((int)info.sSkillStone.Min.Value, (int)info.sSkillStone.Max.Value) * CommonHeader.BossRewardAccValue;
                    value += (int)((float)value * (DM.GetCostumeStat(DefineEnum.CostumeStatType.SpecialSkillStone) * 0.01f));
                            
                    DataManager.instance.sSkillStone[((DefineEnum.SkillType)i)].Value +=  value;                   
                    SkillStoneLabels[i].ForceText(string.Format(CommonHeader.numberFormat, value));

                }
                else
                {
                    int value = Random.Range((int)info.sSkillStone.Min.Value, (int)info.sSkillStone.Max.Value);
                    value += (int)((float)value * (DM.GetCostumeStat(DefineEnum.CostumeStatType.SpecialSkillStone) * 0.01f));
                    DataManager.instance.sSkillStone[((DefineEnum.SkillType)i)].Value += value;
                    SkillStoneLabels[i].ForceText(string.Format(CommonHeader.numberFormat, value));
                }           
            }
        }     
        else // lose
        {
            // Share of the boss's HP removed: max 1000 with 600 left gives 0.4. Below BossStar[1]
            // earns one star, otherwise two.
            float value = (float)(DM.WorldBossMaxHp - DM.WorldBossHp) / (float)DM.WorldBossMaxHp;  

            if (value < CommonHeader.BossStar[1])
                starNum = 1;
            else
                starNum = 2;
            // A loss can raise the stored stars but never opens a new stage.
            if (DM.vWorldBossStageData[DM.BossStageIndex - 1] < starNum)
            {
                DM.vWorldBossStageData[DM.BossStageIndex - 1] = starNum;
            }

            for (int i = 0; i < 10; i++) // skillstone
            {
                if (randomNum == i)
                {
                    int sValue = Random.Range((int)info.sSkillStone.Min.Value, (int)info.sSkillStone.Max.Value) * CommonHeader.BossRewardAccValue;

                    // Loss rewards are scaled by the star count's entry in BossStarReward and go
                    // through AddSkillStone, whose returned amount is what the label shows.
                    sValue = (int)((float)sValue * CommonHeader.BossStarReward[starNum - 1]);
                    long conValue = DM.AddSkillStone(((DefineEnum.SkillType)i), sValue);
                    SkillStoneLabels[i].ForceText(string.Format(CommonHeader.numberFormat, conValue));
                }
                else
                {
                    int sValue = Random.Range((int)info.sSkillStone.Min.Value, (int)info.sSkillStone.Max.Value);
                    sValue = (int)((float)sValue * CommonHeader.BossStarReward[starNum - 1]);
                    long conValue = DM.AddSkillStone(((DefineEnum.SkillType)i), sValue);      

                    SkillStoneLabels[i].ForceText(string.Format(CommonHeader.numberFormat, conValue));
                }
            }

            MagicStoneLabel.ForceText(string.Format(CommonHeader.numberFormat, 0));
        }

        // A percent roll: Random.Range(0, 100) gives 0 to 99, so an nMagicStonePer of 30 wins on
        // 30 of the 100 values and pays the fixed nMagicStoneMax.
        if (Random.Range(0, 100) < info.nMagicStonePer) // magicstone
		{
            MagicStoneLabel.ForceText(string.Format(CommonHeader.numberFormat, info.nMagicStoneMax));
            DataManager.instance.AddMagicStone(info.nMagicStoneMax, true);

        } else
        {
            MagicStoneLabel.ForceText(string.Format(CommonHeader.numberFormat, 0));
        }
        DM.UseTicket(CommonHeader.WorldBossUseTicket, DefineEnum.GameMode.Boss);
        // 랭킹 저장
        if (DM.mMyRankingInfo.vScoreList[DefineEnum.RankingType.Boss] < (long)(DM.RawToRankScore(DM.BossStageIndex, DM.WorldBossMaxHp, DM.WorldBossMaxHp - DM.WorldBossHp) * 1000f))
        {
            DM.mMyRankingInfo.vScoreList[DefineEnum.RankingType.Boss] = (long)(DM.RawToRankScore(DM.BossStageIndex, DM.WorldBossMaxHp, DM.WorldBossMaxHp - DM.WorldBossHp) * 1000);

            Web_RegistRanking reqRegist = new Web_RegistRanking();
            reqRegist.Setting(DefineEnum.RankingType.Boss);

            LanviRex.NetworkManager.instance.Web_Request(reqRegist, false);
        }

        if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
            DM.GM.mSkillTabObject.Refresh();
    }

	public void DeleteMethod()
	{
        // Backs up skill info and starts single mode before closing, so the player goes back to
        // the normal game.
        DataManager.instance.BackupSkillInfo(false);


        DataManager.instance.StartGameMode(DefineEnum.GameMode.Single);
        ClosePopup();
	}

    public void ClickOkButton()
    {
        DeleteMethod();
    }
}
