/*
 * Loads the "Skill_Upgrade" table, where each row holds one upgrade level for ten skill types side
 * by side, and regroups it per skill type. Row r becomes entry r in every type's list, so
 * GetData(type, level) picks a level by row position and GetSkillUpgradeMaxLevel equals the number
 * of rows read.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillUpdateData : HDDataFile
{
    Dictionary<DefineEnum.SkillType, BetterList<DefineStruct.SkillUpgradeData>> mData;


    //배열 index 번호로 접근한다.
    public SkillUpdateData()
        : base("Skill_Upgrade")
    {
        mData = new Dictionary<DefineEnum.SkillType, BetterList<DefineStruct.SkillUpgradeData>>();

        LoadAll();
    }

    #region 겟터셋터

    public int Count
    {
        get
        {
            return mData.Count;
        }
    }

    #endregion

    #region 데이터 반환

    //한스킬에 대한 최대 업그레이드 횟수
    public int GetSkillUpgradeMaxLevel(DefineEnum.SkillType sType)
    {
        // With 5 rows read, every skill type's list has size 5 and valid levels run from 0 to 4.
        return mData[sType].size;
    }

    public DefineStruct.SkillUpgradeData GetData(DefineEnum.SkillType sType, int level)
    {
        return mData[sType][level];
    }

    #endregion


    #region 부모 함수

    protected override void readRow()
    {
        // The leading column is read only to step past it.
        int level = getInt();

        // Column group i of the row belongs to skill type i, so enum values 0 to 9 must line up
        // with the groups in the table.
        for (int i = 0; i < 10; ++i)
        {
            DefineStruct.SkillUpgradeData infoData = new DefineStruct.SkillUpgradeData();
            infoData.nSkillLevel = getInt();
            infoData.nSkillUpCost = getInt();
            infoData.nSkillAbility = getFloat();
            infoData.nSkillCoolTime = getInt();

            if (mData.ContainsKey((DefineEnum.SkillType)i))
            {
                mData[(DefineEnum.SkillType)i].Add(infoData);
            }
            else
            {
                BetterList<DefineStruct.SkillUpgradeData> infoListData = new BetterList<DefineStruct.SkillUpgradeData>();
                infoListData.Add(infoData);

                mData.Add((DefineEnum.SkillType)i, infoListData);
            }
        }
    }
    #endregion


}
