/*
 * Loads the Achievement table once when built and groups its rows by achievement type, keeping
 * each type's rows in table order. Lookups index those lists by position, and Count gives the
 * number of types, not of achievements.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;
using DefineStruct;

public class AchievementData : HDDataFile
{
    private Dictionary<DefineEnum.AchievementType, List<DefineStruct.AchievementLocalData>> mData;

    public AchievementData() : base("Achievement")
    {
        mData = new Dictionary<DefineEnum.AchievementType, List<DefineStruct.AchievementLocalData>>();
        LoadAll();
    }

    /// <summary>
    /// nOrder is a list position, not a match on nAchievementOrder: if type A's rows are the
    /// table's third and seventh, GetData(A, 1) returns the seventh. A type with no rows throws
    /// KeyNotFoundException.
    /// </summary>
    public DefineStruct.AchievementLocalData GetData(DefineEnum.AchievementType eType, int nOrder)
    {
        return mData[eType][nOrder];
    }

    public int GetAchievementCount(DefineEnum.AchievementType eType)
    {
        return mData[eType].Count;
    }

    public int Count
    {
        get
        {
            return mData.Count;
        }
    }

    protected override void readRow()
    {
        getInt(); // index
        DefineEnum.AchievementType eType = (DefineEnum.AchievementType)getInt();
        DefineStruct.AchievementLocalData data = new DefineStruct.AchievementLocalData();
        data.nAchievementOrder = getInt();
        data.eRewardType = (DefineEnum.AchievementRewardType)getInt();
        data.nRewardValue = getInt();
        data.strTitle = getString();
        data.strComment = getString();
        data.nRewardCondition = getInt();

        if (mData.ContainsKey(eType))
        {
            mData[eType].Add(data);
        }
        else
        {
            List<DefineStruct.AchievementLocalData> vList = new List<DefineStruct.AchievementLocalData>();
            vList.Add(data);
            mData.Add(eType, vList);
        }
    }
}
