/*
 * Part of the game's central data manager, covering cloud save/load results, conqueror (hero)
 * levels and stats, rebirth and skill-stone income, artifact draws, the ranker pool, and the mail
 * inbox. The runtime conqueror entries in m_vConquerorDataList pair with the static rows from
 * mConquerorData: level or evolution changes go through ConquerorStatReset, which rewrites the
 * cached ability, fixed attack and cool time. Cloud save and load each use a flag that a 10-second
 * real-time watchdog coroutine polls and the matching callback clears. Mail is created by AddMail
 * with increasing unique indexes and consumed by GetMailItem or GetAllMailItem.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using DefineEnum;
using HDModel;
using Model;

public partial class DataManager : MonoBehaviour
{
    /// <summary>
    /// Packs a floor and a raw score into one float: the score is shifted right by the digit count
    /// of defaultLength and added to floor, then cut to three decimals. Example: defaultLength
    /// 12345 gives (int)log10 = 4, plus 1 = 5 digits, so 10^5; score 6789 with floor 3 gives
    /// 3.06789, and truncation yields 3.067. A score with more digits than defaultLength spills
    /// into the integer part.
    /// </summary>
    public float RawToRankScore(int floor, long defaultLength, long score)
    {
        decimal preResult = (decimal)((float)score / (float)Math.Pow(10, (int)(Mathf.Log10((float)defaultLength) + 1)) + floor);

        // Math.Truncate drops the fourth decimal and beyond instead of rounding, so 3.0679 still
        // becomes 3.067.
        return (float)Math.Truncate(preResult * 1000) / 1000f;
    }

    /// <summary>
    /// Clearing savingflag ends the savingTimeoutCo loop without its failure popup. Result codes
    /// other than the two shown only unblock touch input.
    /// </summary>
    public void  CloudSaveDataCallback(CloudResultCode result)
    {
        savingflag = false;
        TouchBlock(false);
        switch (result)
        {
            case CloudResultCode.SaveFailed:
                DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("SaveFailedText"), false);
                break;
            case CloudResultCode.SaveSuccess:
                DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("SaveSuccessedText"), false);
                break;
        }
    }

    /// <summary>
    /// savingflag is set before the coroutine starts; otherwise the while loop would not run even
    /// once.
    /// </summary>
    public void  savingTimeoutProcess()
    {
        savingflag = true;
        StartCoroutine(savingTimeoutCo());
    }

    IEnumerator  savingTimeoutCo()
    {
        float waitTime = Time.realtimeSinceStartup;
        while (savingflag)
        {
            // Time.realtimeSinceStartup ignores Time.timeScale, so the 10-second limit still holds
            // while the game is paused. After the popup the flag is cleared and the loop exits on
            // its next check.
            if (Time.realtimeSinceStartup - waitTime > 10)
            {
                DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("SaveFailedText"), false);
                savingflag = false;
            }   
            yield return null;
        }
    }

    /// <summary>
    /// Mirrors savingTimeoutProcess for loading; CloudLoadDataCallback clears loadingflag to stop
    /// the watchdog early.
    /// </summary>
    public void  loadingTimeoutProcess()
    {
        loadingflag = true;
        StartCoroutine(loadingTimeoutCo());
    }

    IEnumerator  loadingTimeoutCo()
    {
        float waitTime = Time.realtimeSinceStartup;
        while (loadingflag)
        {
            if (Time.realtimeSinceStartup - waitTime > 10)
            {
                DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("LoadFailedText"), false);
                loadingflag = false;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Stops the load watchdog and unblocks input first, whatever the result. Only LoadSuccess
    /// changes data, and it ends by quitting the application through Reboot.
    /// </summary>
    public void  CloudLoadDataCallback(CloudResultCode result, byte[] data)
    {
        Debug.Log("TelviNo CloudLoadDataCallback result : " + result);
        loadingflag = false;
        TouchBlock(false);
        switch (result)
        {
            case CloudResultCode.LessPlayTime:
                DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("LoadLessPlayTimeText"), false);
                break;
            case CloudResultCode.LoadSuccess:
                mAttend28RewardLastGotDate = HDTime.Time;

                // Applies the downloaded bytes. TouchBlock(true, true) then blocks input again so
                // nothing can be changed before the quit.
                ReadDataFile(true, data);
                TouchBlock(true, true);
                // Removes the local Base64 save copy that sendVOC reads; the SaveDataFile call
                // below writes the loaded state.
                PlayerPrefs.DeleteKey("SaveData");

                // A non-empty load token replaces the server confirm token. The load token is then
                // emptied either way, so it cannot be reused.
                if (!string.IsNullOrEmpty(mLoadConfirmToken))
                {
                    mServerConfirmToken = mLoadConfirmToken;
                }
                mLoadConfirmToken = string.Empty;
                // NotSaveFlag is false only around this single SaveDataFile call and is left true
                // afterwards, until Reboot quits.
                NotSaveFlag = false;
                SaveDataFile();
                NotSaveFlag = true;
                StartCoroutine(Reboot());
                break;
            case CloudResultCode.LoadFailed:
                DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("LoadFailedText"), false);
                break;
        }
    }

    /// <summary>
    /// Shows a toast, waits, then quits, so the loaded data is only used after the player restarts
    /// the game.
    /// </summary>
    public IEnumerator  Reboot()
    {
        TouchBlock(false);
        DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("SafetyLoadCommentText"));

        float times = 0;
        // Each frame adds the fixed physics step, not the frame time, so the wait is counted in
        // frames. With a 0.02 step it lasts 75 frames, whatever the frame rate.
        while (times < 1.5f)
        {
            times += Time.fixedDeltaTime;
            yield return null;
        }
        Application.Quit();
    }

    #region SkillUsedFlag
    /// <summary>
    /// Single and Infinite modes each keep their own per-skill flag arrays, indexed by the
    /// SkillType value. Every other mode reads as false.
    /// </summary>
    public bool  isSkillUsed(DefineEnum.SkillType eType)
    {
        switch (eGameMode)
        {
            case GameMode.Single:
                return vSkillUsedInfo[(int)eType].bSkillUseFlag;
            case GameMode.Infinite:
                return vInfiniteSkillUsedInfo[(int)eType].bSkillUseFlag;
        }
        return false;
    }

    /// <summary>
    /// In modes other than Single and Infinite, the call changes nothing.
    /// </summary>
    public void  setSkillUsed(DefineEnum.SkillType eType, bool bFlag)
    {
        switch (eGameMode)
        {
            case GameMode.Single:
                vSkillUsedInfo[(int)eType].bSkillUseFlag = bFlag;
                break;
            case GameMode.Infinite:
                vInfiniteSkillUsedInfo[(int)eType].bSkillUseFlag = bFlag;
                break;
        }
    }
    #endregion 

    public int  GetNowConquerorLevel(ConquerorType eType)
    {
        return m_vConquerorDataList[eType].nConquerorNowLevel;
    }

    public DefineStruct.ConquerorData  GetConquerorData(DefineEnum.ConquerorType eType)
    {
        return m_vConquerorDataList[eType];
    }

    /// <summary>
    /// Returns the static table row for the type, not the runtime entry returned by
    /// GetConquerorData.
    /// </summary>
    public DefineStruct.ConquerorInfo  GetConquerorInfo(DefineEnum.ConquerorType eType)
    {
        return mConquerorData.GetData((int)eType);
    }

    public bool  GetConquerorisOpened(DefineEnum.ConquerorType eType)
    {
        return m_vConquerorDataList[eType].bConquerorUnlockFlag;
    }

    /// <summary>
    /// Sets the level directly rather than adding to it, then recomputes the stats of every
    /// conqueror.
    /// </summary>
    public void  SetConquerorUnlock(DefineEnum.ConquerorType eType, int Level = 1)
    {
        m_vConquerorDataList[eType].bConquerorUnlockFlag = true;
        m_vConquerorDataList[eType].nConquerorNowLevel = Level;
        ConquerorStatReset();
    }

    /// <summary>
    /// Unlocked heroes pay ConquerorPointCal at a virtual wave of 100 + (level − 1) × 10; locked
    /// heroes pay the table's unlock cost.
    /// </summary>
    public long  GetConquerorUpgradeCost(ConquerorType eType)
    {
        if (m_vConquerorDataList[eType].bConquerorUnlockFlag)
        {
            // Example: level 1 maps to wave 100, which is zero steps, so the cost is
            // ConquerorMinPoint plus the costume and Knights bonuses. Level 5 maps to wave 140.
            return ConquerorPointCal(100 + (m_vConquerorDataList[eType].nConquerorNowLevel - 1) * 10);
        }
        else
        {
            return mConquerorData.GetData((int)eType).nConquerorUnlockPoint;
        }
    }

    /// <summary>
    /// Adds LevelUp with no upper bound in this method, then refreshes the cached stats.
    /// </summary>
    public void  ConquerorUpgrade(DefineEnum.ConquerorType eType, int LevelUp = 1)
    {
        m_vConquerorDataList[eType].nConquerorNowLevel += LevelUp;
        ConquerorStatReset();
    }

    /// <summary>
    /// The evolution level indexes CommonHeader.ConquerorGradeUpValue in the ability and attack
    /// formulas, so it has to stay within that array's range.
    /// </summary>
    public void  ConquerorEvolutionUpgrade(DefineEnum.ConquerorType eType, int LevelUp = 1)
    {
        m_vConquerorDataList[eType].nConquerorEvolutionLevel += LevelUp;
        ConquerorStatReset();
    }

    public int  GetConquerorLevel(DefineEnum.ConquerorType eType)
    {
        return m_vConquerorDataList[eType].nConquerorNowLevel;
    }

    public float  GetConquerorUIAbility(DefineEnum.ConquerorType eType, int Level = 1)
    {
        return 0;
    }

    /// <summary>
    /// Picks a random hero that is locked or still at evolution 0. It returns ConquerorType.Max as
    /// a sentinel when no hero qualifies.
    /// </summary>
    public DefineEnum.ConquerorType GetConquerorEvolutionMaxRandomSeed()
    {
        List<DefineEnum.ConquerorType> vMaxPossibleHero = new List<DefineEnum.ConquerorType>();
        vMaxPossibleHero.Clear();
        for (int i = 0; i < m_vConquerorDataList.Count; i++)
        {
            // The loop casts 0..Count−1 to ConquerorType, so the dictionary keys are expected to
            // be those consecutive enum values.
            if (!m_vConquerorDataList[(DefineEnum.ConquerorType)i].bConquerorUnlockFlag || m_vConquerorDataList[(DefineEnum.ConquerorType)i].nConquerorEvolutionLevel == 0)
            {
                vMaxPossibleHero.Add((DefineEnum.ConquerorType)i);
            }
        }

        if (vMaxPossibleHero.Count == 0)
        {
            return DefineEnum.ConquerorType.Max;
        }

        // UnityEngine.Random.Range with int arguments excludes the upper bound, so each candidate
        // is equally likely.
        int Index = UnityEngine.Random.Range(0, vMaxPossibleHero.Count);
        return vMaxPossibleHero[Index];
    }

    /// <summary>
    /// Same selection as GetConquerorEvolutionMaxRandomSeed, but the candidates are heroes that are
    /// locked or below evolution 4.
    /// </summary>
    public DefineEnum.ConquerorType GetConquerorEvoutionRandomSeed()
    {
        List<DefineEnum.ConquerorType> vMaxLevelHero = new List<DefineEnum.ConquerorType>();
        vMaxLevelHero.Clear();
        for (int i = 0; i < m_vConquerorDataList.Count; i++)
        {
            if (!m_vConquerorDataList[(DefineEnum.ConquerorType)i].bConquerorUnlockFlag || m_vConquerorDataList[(DefineEnum.ConquerorType)i].nConquerorEvolutionLevel < 4)
            {
                vMaxLevelHero.Add((DefineEnum.ConquerorType)i);
            }
        }

        if (vMaxLevelHero.Count == 0)
        {
            return DefineEnum.ConquerorType.Max;
        }

        int Index = UnityEngine.Random.Range(0, vMaxLevelHero.Count);
        return vMaxLevelHero[Index];
    }

    /// <summary>
    /// Recomputes the cached ability, fixed attack and cool time for every hero from its current
    /// level and evolution. Callers that change a level rely on this refresh.
    /// </summary>
    public void  ConquerorStatReset()
    {
        for (int i = 0; i < m_vConquerorDataList.Count; i++)
        {
            DefineStruct.ConquerorInfo cData = mConquerorData.GetData(i);
            if (m_vConquerorDataList[(DefineEnum.ConquerorType)i].nConquerorNowLevel > 0)
            {

                m_vConquerorDataList[(DefineEnum.ConquerorType)i].fConquerorAbility = GetConquerorAbility((DefineEnum.ConquerorType)i);
                m_vConquerorDataList[(DefineEnum.ConquerorType)i].nFixedAttack = GetConquerorFixedAttack((DefineEnum.ConquerorType)i);
                m_vConquerorDataList[(DefineEnum.ConquerorType)i].nConquerorCoolTime = cData.fCoolTime;
            }
            else
            {
                // Heroes at level 0 get zero ability and attack. Their cool time keeps whatever
                // value it had before.
                m_vConquerorDataList[(DefineEnum.ConquerorType)i].fConquerorAbility = 0;
                m_vConquerorDataList[(DefineEnum.ConquerorType)i].nFixedAttack = 0;
            }
        }
    }

    /// <summary>
    /// Locked heroes return the base ability and ignore the level. Otherwise the value is base × (1
    /// + fLevelToAbility × (level − 1) / 100) × the grade multiplier. A negative level means the
    /// stored level is used.
    /// </summary>
    public float GetConquerorAbility(DefineEnum.ConquerorType cType, int level = -1)
    {
        DefineStruct.ConquerorInfo stCData = mConquerorData.GetData((int)cType);
        if (!m_vConquerorDataList[cType].bConquerorUnlockFlag)
        {
            return stCData.nAbility;
        }
        else
        {
            // Example: nAbility 10, fLevelToAbility 5, level 3 gives 10 + 10 × 5 × 2 × 0.01 = 11,
            // which is then multiplied by the grade value for the current evolution.
            if (level < 0)
                return (stCData.nAbility + (stCData.nAbility * stCData.fLevelToAbility * (m_vConquerorDataList[cType].nConquerorNowLevel - 1) * 0.01f)) * CommonHeader.ConquerorGradeUpValue[m_vConquerorDataList[cType].nConquerorEvolutionLevel];
            else
                return (stCData.nAbility + (stCData.nAbility * stCData.fLevelToAbility * (level - 1) * 0.01f)) * CommonHeader.ConquerorGradeUpValue[m_vConquerorDataList[cType].nConquerorEvolutionLevel];
        }
    }

    /// <summary>
    /// Same formula as GetConquerorAbility, but with nAtt and fLevelToAtt. The product is truncated
    /// to long by the cast.
    /// </summary>
    public long GetConquerorFixedAttack(ConquerorType cType, int level = -1)
    {
        DefineStruct.ConquerorInfo stCData = mConquerorData.GetData((int)cType);
        if (!m_vConquerorDataList[cType].bConquerorUnlockFlag)
        {
            return stCData.nAtt;
        }
        else
        {
            if (level < 0)
                return (long)((stCData.nAtt + (stCData.nAtt * stCData.fLevelToAtt * (m_vConquerorDataList[cType].nConquerorNowLevel - 1) * 0.01f)) * CommonHeader.ConquerorGradeUpValue[m_vConquerorDataList[cType].nConquerorEvolutionLevel]);
            else
                return (long)((stCData.nAtt + (stCData.nAtt * stCData.fLevelToAtt * (level - 1) * 0.01f)) * CommonHeader.ConquerorGradeUpValue[m_vConquerorDataList[cType].nConquerorEvolutionLevel]);
        }
    }

    /// <summary>
    /// Rebirth Point Manage Function
    /// </summary>
    public void  useRebirthPoint(long point)
    {
        // Value and Used move by the same amount. The label refresh below is skipped when GM has
        // no label assigned.
        sRebirthPoint.Value -= point;
        sRebirthPoint.Used += point;

        if (GM.RebornPointLabel != null)
        {
            GM.RebornPointLabel.text = string.Format(CommonHeader.GoldFormat, sRebirthPoint.Value);
        }
    }

    /// <summary>
    /// The two percentage bonuses compound, because the second one is applied to the already raised
    /// amount. Example: 1000 with a 10% costume stat gives 1100, and a Knights ability of 20 then
    /// gives 1320.
    /// </summary>
    public void  addRebirthPoint(long point)
    {
        point += (long)(point * GetCostumeStat(CostumeStatType.SpecialRebirthPoint) * 0.01f);
        point += (long)(point * m_vConquerorDataList[ConquerorType.Knights].fConquerorAbility * 0.01f);

        // The same boosted amount goes to the spendable balance, the accumulated conqueror point
        // total, and the Get tally.
        sRebirthPoint.Value += point;
        sAccConquerorPoint.Value += point;
        sRebirthPoint.Get += point;

        // The revival tab is redrawn only while it is the active tab.
        if (m_eActiveTabType == ActiveTabType.Reborn)
            GM.mRevivalTabObject.DataRefresh();
    }

    /// <summary>
    /// Waves below 100 give 0. Above that, every ConquerorAccWave waves is one step, and the amount
    /// added grows each step by alternating odd and even increments.
    /// </summary>
    public long ConquerorPointCal(int CurrnetWave)
    {
        if (CurrnetWave < 100) return 0;
        int Steps = (CurrnetWave - 100) / CommonHeader.ConquerorAccWave;
        long conquerorPoint = CommonHeader.ConquerorMinPoint;

        int oddnum = CommonHeader.ConquerorOddPoint;
        int evennum = CommonHeader.ConquerorEvenPoint;
        int plusnum = 0;

        // Example with 3 steps: plusnum goes O, O+E, 2O+E, so the total added to the minimum is 4O
        // + 2E, where O and E are the odd and even constants.
        for (int i = 0; i < Steps; i++)
        {
            if (i % 2 == 0)
            {
                plusnum += oddnum;
            }
            else
            {
                plusnum += evennum;
            }
            conquerorPoint += plusnum;
        }


        //특수 속성 plus 부분 넣어줌. 
        conquerorPoint += (long)(conquerorPoint * GetCostumeStat(CostumeStatType.SpecialRebirthPoint) * 0.01f);
        // Like addRebirthPoint, the Knights percentage is applied after the costume bonus and
        // compounds with it.
        conquerorPoint += (long)(conquerorPoint * m_vConquerorDataList[ConquerorType.Knights].fConquerorAbility * 0.01f);

        return conquerorPoint;
    }

    // 영웅 성급 패키지로 도달하는 진화 단계 (1성 = 0 ... 5성, 마스터 = 4)
    public int GetConquerorLevelToPackage(Purchaser.IAPProduct product)
    {
        // Products at or past HEROSTAR_MASTER1 all map to 4. Earlier products map to their
        // distance from HEROSTAR1 in the enum order.
        if (product >= Purchaser.IAPProduct.HEROSTAR_MASTER1)
            return 4;
        return product - Purchaser.IAPProduct.HEROSTAR1;
    }

    /// <summary>
    /// Returns a string.Format pattern whose {0} slot takes the package's tier text. There is one
    /// pattern per listed hero type.
    /// </summary>
    public string GetBuyPackageName(DefineEnum.ConquerorType eType)
    {
        switch (eType)
        {
            case ConquerorType.VoodooPriests:
                return "부두술사 {0} 패키지";
            case ConquerorType.Summoner:
                return "소환술사 {0} 패키지";
            case ConquerorType.Merchant:
                return "상인 {0} 패키지";
            case ConquerorType.ElfArcher:
                return "궁수 {0} 패키지";
            case ConquerorType.Necromancer:
                return "네크로맨서 {0} 패키지";
            case ConquerorType.Knights:
                return "기사 {0} 패키지";
            case ConquerorType.Rogue:
                return "도적 {0} 패키지";
            case ConquerorType.Gunner:
                return "거너 {0} 패키지";
            case ConquerorType.Magician:
                return "마법사 {0} 패키지";
            case ConquerorType.Angel:
                return "천사 {0} 패키지";
            case ConquerorType.Warrior:
                return "전사 {0} 패키지";
            // Any type without its own case, ConquerorType.Max included, gets this fallback
            // pattern.
            default:
                return "나쁜놈 {0} 나쁜놈";
        }
    }

    /// <summary>
    /// Store Refresh
    /// </summary>
    public void  StoreProductRefresh()
    {
        // Only the store tab's view is refreshed, and only while it is the active tab.
        if (m_eActiveTabType == ActiveTabType.Store)
            GM.StoreTabObject.StoreRefresh();
    }

    /// <summary>
    /// Returns true for indexes 0 to 4 and 6, and false for 5 and every other value.
    /// </summary>
    public bool  NormalPackageBuyImPossible(int PackageIndex)
    {
        bool bBuyFlag = true;

        switch(PackageIndex)
        {
            case 0: break;
            case 1: break;
            case 2: break;
            case 3: break;
            case 4: break;
            case 6: break;
            default:
                bBuyFlag = false;
                break;
        };

        return bBuyFlag;
    }

    /// <summary>
    /// Sends the message with the email as a parameter to the VOC channel, attaching the decoded
    /// local save bytes.
    /// </summary>
    public void  sendVOC(string email, string message)
    {
        Slack slack = new Slack();
        slack.addParam("email", email);
        // Convert.FromBase64String throws a FormatException if the stored string is not valid
        // Base64.
        slack.PushVoc(Slack.Channel.VOC, message, Convert.FromBase64String(PlayerPrefs.GetString("SaveData")));
    }

    /// <summary>
    /// The inventory index packs type and grade as type × 5 + grade. This overload reads the grade
    /// part, Index % 5: for example, 17 gives grade value 2. It returns an empty string for grades
    /// outside the five cases.
    /// </summary>
    public string  GetArtifactGradeSpriteName(int Index)
    {
        switch ((DefineEnum.ArtifactGradeType)(Index % 5))
        {
            case ArtifactGradeType.C:
                return "ui_relic_34";
            case ArtifactGradeType.B:
                return "ui_relic_35";
            case ArtifactGradeType.A:
                return "ui_relic_36";
            case ArtifactGradeType.S:
                return "ui_relic_37";
            case ArtifactGradeType.SS:
                return "ui_relic_38";
        }

        return string.Empty;
    }

    public string  GetArtifactGradeSpriteName(DefineEnum.ArtifactGradeType type)
    {
        switch (type)
        {
            case ArtifactGradeType.C:
                return "ui_relic_34";
            case ArtifactGradeType.B:
                return "ui_relic_35";
            case ArtifactGradeType.A:
                return "ui_relic_36";
            case ArtifactGradeType.S:
                return "ui_relic_37";
            case ArtifactGradeType.SS:
                return "ui_relic_38";
        }

        return string.Empty;
    }

    /// <summary>
    /// Reads the type part of the packed index, Index / 5; for example, 17 gives type 3. The grade
    /// is ignored.
    /// </summary>
    public string GetArtifactImageSpriteName(int Index)
    {
        DefineEnum.ArtifactType eType = (DefineEnum.ArtifactType)(Index / 5);
        return mArtifactData.GetData(eType).SpriteName;
    }

    /// <summary>
    /// An artifact counts as owned when its type has a non-zero level. Every grade slot of the same
    /// type gives the same answer.
    /// </summary>
    public bool GetInventoryArtifactOpenFlag(int Index)
    {
        DefineEnum.ArtifactType eType = (DefineEnum.ArtifactType)(Index / 5);
        return (mArtifactDataList[eType].nLevel != 0);
    }

    /// <summary>
    /// Ability is the start value plus the per-level value times the level. Example: start 5, step
    /// 2, level 3 gives 11. Unowned artifacts are reset to 0.
    /// </summary>
    public void  ArtifactAbilityRefresh()
    {
        for (int i = 0; i < mArtifactDataList.Count; i++)
        {
            if (mArtifactDataList[(DefineEnum.ArtifactType)i].nLevel > 0)
            {
                mArtifactDataList[(DefineEnum.ArtifactType)i].fAbilityValue = (mArtifactData.GetData((DefineEnum.ArtifactType)i).sStartValue.Value + mArtifactData.GetData((DefineEnum.ArtifactType)i).sAccValue.Value * mArtifactDataList[(DefineEnum.ArtifactType)i].nLevel);
            }
            else
            {
                mArtifactDataList[(DefineEnum.ArtifactType)i].fAbilityValue = 0f;
            }
        }
    }

    /// <summary>
    /// Adds one level to a random artifact type, records it for display, counts an achievement and
    /// refreshes abilities. No currency is spent in this method.
    /// </summary>
    public void  ArtifactGamble()
    {
        // The int overload of Random.Range excludes 34, so the draw is a type value from 0 to 33.
        DefineEnum.ArtifactType rType = (DefineEnum.ArtifactType)UnityEngine.Random.Range(0, 34);

        mArtifactDataList[rType].nLevel += 1;
        mGambleArtifactInfo = rType;
        AddAchievementCount(AchievementType.BuyArtifact, 1);
        ArtifactAbilityRefresh();
    }

    /// <summary>
    /// Ten independent draws, so the same type can gain several levels.
    /// </summary>
    public void  ArtifactX10Gamble()
    {
        for (int i = 0; i < 10; ++i)
        {
            DefineEnum.ArtifactType rType = (DefineEnum.ArtifactType)UnityEngine.Random.Range(0, 34);
            mArtifactDataList[rType].nLevel += 1;
            // mGambleArtifactPackageList must have at least ten slots; each draw fills slot i.
            mGambleArtifactPackageList[i] = rType;
            AddAchievementCount(AchievementType.BuyArtifact, 1);
        }
        // Abilities are refreshed once, after all ten level increments.
        ArtifactAbilityRefresh();
    }

    /// <summary>
    /// Only compares the black gold balance with the cost; nothing is deducted here.
    /// </summary>
    public bool  isPossibleBuyArtifact()
    {
        return sBlackGold.Value >= CommonHeader.ArtifactBuyBlackgoldCost;
    }

    /// <summary>
    /// Linear scan of vRankPool comparing strUUID with the argument by string equality.
    /// </summary>
    public bool  isDataRanker(string UUID)
    {
        for (int i = 0; i < vRankPool.Count; i++)
        {
            if (vRankPool[i].strUUID.Equals(UUID))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first entry with a matching UUID, or null if none matches.
    /// </summary>
    public DefineStruct.RankerPool  GetRanker(string UUID)
    {
        for (int i = 0; i < vRankPool.Count; i++)
        {
            if (vRankPool[i].strUUID.Equals(UUID))
            {
                return vRankPool[i];
            }
        }
        return null;
    }

    public void  CleanRanker()
    {
        vRankPool.Clear();
    }

    /// <summary>
    /// No duplicate check, so the same ranker can be added more than once. removeRanker removes
    /// only the first match.
    /// </summary>
    public void  addRanker(DefineStruct.RankerPool rankerData)
    {
        vRankPool.Add(rankerData);
    }

    public void  removeRanker(DefineStruct.RankerPool rankerData)
    {
        vRankPool.Remove(rankerData);
    }

    /// <summary>
    /// Returns the hero's position in vConquerorOrderList.
    /// </summary>
    public int GetConquerorHeroOrder(int ConquerorType)
    {
        for (int i = 0; i < vConquerorOrderList.Count; i++)
        {
            if (ConquerorType == vConquerorOrderList[i])
            {
                return i;
            }
        }
        // A type missing from the list also returns 0, the same value as the first position.
        return 0;
    }

    /// <summary>
    /// Saves before DataAllReset so the current progress is written before memory is cleared.
    /// NotSaveFlag is then left true while the Logo scene loads.
    /// </summary>
    public void  ChangeLanguage()
    {
        SaveDataFile();
        m_bNowSavingFlag = true;
        NotSaveFlag = true;
        DataAllReset();
        StartCoroutine(LoadLogoScene());
    }

    /// <summary>
    /// Unblocks input and then yields every frame until the asynchronous load of the Logo scene
    /// reports isDone.
    /// </summary>
    public IEnumerator  LoadLogoScene()
    {
        TouchBlock(false);
        AsyncOperation sync = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Logo");
        while (!sync.isDone)
        {
            yield return true;
        }
    }

    public void  TouchNextScene()
    {
        HDSceneManager.instance.SceneChange(DefineEnum.SceneType.Game);
    }

    /// <summary>
    /// Falls back to "KR" when no country code is set or it is empty.
    /// </summary>
    public string  GetRankingLocale()
    {
        return string.IsNullOrEmpty(mCountryCode) ? "KR" : mCountryCode;
    }

    /// <summary>
    /// Every mail takes the next sMailUniqueIndex value and expires three days after HDTime.Time.
    /// Only mails built by the default branch have mUnique false, and only those can be claimed by
    /// GetAllMailItem.
    /// </summary>
    public void  AddMail(DefineEnum.MailProductType type, long lValue)
    {
        switch (type)
        {
            // 신비 장비와 신비 펫은 각각 하나만 지급된다.
            case MailProductType.EquipWLDirect:
            // One mail carries the whole lValue as its product value.
            case MailProductType.EquipJDirect:
            case MailProductType.EquipWRDirect:
            case MailProductType.EquipHDirect:
            case MailProductType.EquipKDirect:
            case MailProductType.PetGDirect:
            case MailProductType.PetFDirect:
                {
                    MailObject tObject = new MailObject();
                    tObject.mProductType = type;
                    tObject.mProductValue.Value = lValue;
                    tObject.mUniqueIndex.Value = sMailUniqueIndex.Value;
                    sMailUniqueIndex.Value++;
                    tObject.mUnique = true;
                    tObject.mGetDate = HDTime.Time;
                    tObject.mExpirationDate = HDTime.Time.AddDays(3);
                    vMailList.Add(tObject);
                    break;
                }

            // 일반 장비, 펫, 전체장비, 전체펫은 한 개씩 각각 지급한다.
            case MailProductType.PetGGamble:
            // lValue becomes that many separate mails, each worth 1. A zero or negative lValue
            // creates none.
            case MailProductType.PetFGamble:
            case MailProductType.EquipWLGamble:
            case MailProductType.EquipJGamble:
            case MailProductType.EquipWRGamble:
            case MailProductType.EquipHGamble:
            case MailProductType.EquipKGamble:
            case MailProductType.EquipAll:
            case MailProductType.PetAll:
                for (int i = 0; i < lValue; i++)
                {
                    MailObject tObject = new MailObject();
                    tObject.mProductType = type;
                    tObject.mProductValue.Value = 1;
                    tObject.mUniqueIndex.Value = sMailUniqueIndex.Value;
                    sMailUniqueIndex.Value++;
                    tObject.mUnique = true;
                    tObject.mGetDate = HDTime.Time;
                    tObject.mExpirationDate = HDTime.Time.AddDays(3);
                    vMailList.Add(tObject);
                }
                break;

            // 한 아이템당 10개의 유물을 준다.
            case MailProductType.Artifact:
                // Example: lValue 23 gives two mails worth 10, then three mails worth 1, for five
                // mails in total.
                for (int i = 0; i < lValue / 10; i++)
                {
                    MailObject tObject = new MailObject();
                    tObject.mProductType = type;
                    tObject.mProductValue.Value = 10;
                    tObject.mUniqueIndex.Value = sMailUniqueIndex.Value;
                    sMailUniqueIndex.Value++;
                    tObject.mUnique = true;
                    tObject.mGetDate = HDTime.Time;
                    tObject.mExpirationDate = HDTime.Time.AddDays(3);
                    vMailList.Add(tObject);
                }
                if (lValue % 10 != 0)
                {
                    for (int i = 0; i < lValue % 10; i++)
                    {
                        MailObject tObject = new MailObject();
                        tObject.mProductType = type;
                        tObject.mProductValue.Value = 1;
                        tObject.mUniqueIndex.Value = sMailUniqueIndex.Value;
                        sMailUniqueIndex.Value++;
                        tObject.mUnique = true;
                        tObject.mGetDate = HDTime.Time;
                        tObject.mExpirationDate = HDTime.Time.AddDays(3);
                        vMailList.Add(tObject);
                    }
                }
                break;

            // Currency, stone, ticket and buff types end up here as a single mail carrying the
            // full amount.
            default:
                MailObject tObject2 = new MailObject();
                tObject2.mProductType = type;
                tObject2.mProductValue.Value = lValue;
                tObject2.mUniqueIndex.Value = sMailUniqueIndex.Value;
                sMailUniqueIndex.Value++;
                tObject2.mUnique = false;
                tObject2.mGetDate = HDTime.Time;
                tObject2.mExpirationDate = HDTime.Time.AddDays(3);
                vMailList.Add(tObject2);
                break;
        }
    }

    /// <summary>
    /// Only updates vMailList; the reward itself is not applied in this method. Matching uses
    /// mUniqueIndex cast to int.
    /// </summary>
    public void  GetMailItem(int itemIndex)
    {
        bool bGetFlag = false;
        for (int i = 0; i < vMailList.Count; i++)
        {
            if ((int)vMailList[i].mUniqueIndex == itemIndex)
            {
                switch (vMailList[i].mProductType)
                {
                    case MailProductType.PetGGamble:
                    case MailProductType.PetFGamble:
                    case MailProductType.EquipWLGamble:
                    case MailProductType.EquipJGamble:
                    case MailProductType.EquipWRGamble:
                    case MailProductType.EquipHGamble:
                    case MailProductType.EquipKGamble:
                        // Gamble mails lose one from their count and are removed when it reaches
                        // 0. Mails from AddMail hold 1, so one claim removes them.
                        vMailList[i].mProductValue.Value--;
                        if (vMailList[i].mProductValue.Value <= 0)
                        {
                            bGetFlag = true;
                            vMailList.Remove(vMailList[i]);
                        }
                        break;
                    default:
                        bGetFlag = true;
                        vMailList.Remove(vMailList[i]);
                        break;
                }
            }
        }
        // Also logs when a matching gamble mail still has a count left, because bGetFlag stays
        // false in that case.
        if (!bGetFlag)
        {
            Debug.Log("TelviNo Mail Item Get Error : Empty Item");
        }
    }

    /// <summary>
    /// True when at least one mail has mUnique false, the only kind GetAllMailItem collects.
    /// </summary>
    public bool  GetPossibleAllMailItem()
    {
        int checker = 0;
        for (int i = 0; i < vMailList.Count; i++)
        {
            if (!vMailList[i].mUnique)
            {
                checker++;
            }
        }
        return !(checker == 0);
    }

    /// <summary>
    /// Applies and removes every mail with mUnique false. Mails with mUnique true stay and must be
    /// claimed one by one.
    /// </summary>
    public void  GetAllMailItem()
    {
        // The loop runs backwards, so removing entry i does not shift entries that have not been
        // visited yet.
        for (int i = vMailList.Count - 1; i >= 0; i--)
        {
            if (!vMailList[i].mUnique)
            {
                MailObject tObject = vMailList[i];
                switch (tObject.mProductType)
                {
                    case MailProductType.Gold:
                        StoreAndAchievAddGold(tObject.mProductValue.Value);
                        break;
                    case MailProductType.MagicStone:
                        AddMagicStone((int)tObject.mProductValue.Value,false);
                        break;
                    case MailProductType.BlackGold:
                        AddBlackGold(tObject.mProductValue.Value);
                        break;
                    case MailProductType.RebirthPoint:
                        addRebirthPoint(tObject.mProductValue.Value);
                        break;
                    case MailProductType.EquipWLPoint:
                        addEquipStone(EquipType.WeaponL, tObject.mProductValue.Value);
                        break;
                    case MailProductType.EquipJPoint:
                        addEquipStone(EquipType.Jacket, tObject.mProductValue.Value);
                        break;
                    case MailProductType.EquipWRPoint:
                        addEquipStone(EquipType.WeaponR, tObject.mProductValue.Value);
                        break;
                    case MailProductType.EquipHPoint:
                        addEquipStone(EquipType.Head, tObject.mProductValue.Value);
                        break;
                    case MailProductType.EquipKPoint:
                        addEquipStone(EquipType.Knife, tObject.mProductValue.Value);
                        break;
                    case MailProductType.PetGPoint:
                        addPetStone(PetType.Grounder, tObject.mProductValue.Value);
                        break;
                    case MailProductType.PetFPoint:
                        addPetStone(PetType.Flyer, tObject.mProductValue.Value);
                        break;
                    // Skill stones are added to the store directly, so the costume and ElfArcher
                    // bonuses of AddSkillStone do not apply to mail.
                    case MailProductType.SkillStone1:
                        sSkillStone[SkillType.WeakPointAttack].Value += tObject.mProductValue.Value;
                        break;
                    case MailProductType.SkillStone2:
                        sSkillStone[SkillType.AttackUp].Value += tObject.mProductValue.Value;
                        break;
                    case MailProductType.SkillStone3:
                        sSkillStone[SkillType.Vomiting].Value += tObject.mProductValue.Value;
                        break;
                    case MailProductType.SkillStone4:
                        sSkillStone[SkillType.KnifeOfPierce].Value += tObject.mProductValue.Value;
                        break;
                    case MailProductType.SkillStone5:
                        sSkillStone[SkillType.KnifeOfAnger].Value += tObject.mProductValue.Value;
                        break;
                    case MailProductType.SkillStone6:
                        sSkillStone[SkillType.Steal].Value += tObject.mProductValue.Value;
                        break;
                    case MailProductType.SkillStone7:
                        sSkillStone[SkillType.FireBomb].Value += tObject.mProductValue.Value;
                        break;
                    case MailProductType.SkillStone8:
                        sSkillStone[SkillType.CriticalUp].Value += tObject.mProductValue.Value;
                        break;
                    case MailProductType.SkillStone9:
                        sSkillStone[SkillType.DexUp].Value += tObject.mProductValue.Value;
                        break;
                    case MailProductType.SkillStone10:
                        sSkillStone[SkillType.FreezeBomb].Value += tObject.mProductValue.Value;
                        break;
                    case MailProductType.BossTicket:
                        BuyTicket((int)tObject.mProductValue.Value, GameMode.Boss);
                        break;
                    case MailProductType.GoldTicket:
                        BuyTicket((int)tObject.mProductValue.Value, GameMode.Gold);
                        break;
                    case MailProductType.InfiniteTicket:
                        BuyTicket((int)tObject.mProductValue.Value, GameMode.Infinite);
                        break;
                    case MailProductType.AutoSkillBuff:
                        BuyBuff(DefineEnum.StoreBuffType.AutoSkill, tObject.mProductValue.Value);
                        break;
                    case MailProductType.GoldBuff:
                        BuyBuff(DefineEnum.StoreBuffType.Gold, tObject.mProductValue.Value);
                        break;
                }
                // Mails whose type has no case above are still removed, even though nothing is
                // granted for them.
                vMailList.Remove(vMailList[i]);
            }
        }
    }

    /// <summary>
    /// Sends a Web_GetAutoReward request, built with a null argument, through the shared
    /// NetworkManager.
    /// </summary>
    public void  GetAutoReward()
    {
        Web_GetAutoReward re = new Web_GetAutoReward(null);
        LanviRex.NetworkManager.instance.Web_Request(re);
    }

    /// <summary>
    /// 콘텐츠 해금
    /// 유물
    /// </summary>
    public void  LockContentsBuy(LockOpenType type)
    {
        // The flag is indexed by the LockOpenType value. The lock check runs before saving, so the
        // content is unlocked in the current session and the purchase is saved immediately.
        LockContentsBuyStoreFlag[(int)type] = true;
        GM.ContentsLockCheck();
        SaveDataFile();
    }

    /// <summary>
    /// Applies the costume and ElfArcher percentages with compounding, adds the result to the stone
    /// store, and returns the boosted amount. Example: 100 with a 10% costume stat gives 110, and
    /// an ElfArcher ability of 50 then gives 165.
    /// </summary>
    public long  AddSkillStone(DefineEnum.SkillType type, long value)
    {
        long skillStone = value;
        skillStone += (long)(skillStone * GetCostumeStat(CostumeStatType.SpecialSkillStone) * 0.01f);
        skillStone += (long)(skillStone * m_vConquerorDataList[ConquerorType.ElfArcher].fConquerorAbility * 0.01f);
        sSkillStone[type] += skillStone;

        return skillStone;
    }
}
