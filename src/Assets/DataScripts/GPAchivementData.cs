/*
 * Loads the "Google_Achievement" table twice over: grouped by achievement type for completion
 * checks, and as one flat list in file order. Both collections hold the same entry objects, so
 * flags set by isCompleteAchiev show through GetData too. Flags start false at load and live only
 * in memory.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;
using DefineStruct;

public class GPAchivementData : HDDataFile
{
    private Dictionary<DefineEnum.AchievementType, List<DefineStruct.GPAchievementInfo>> mData;
    private List<DefineStruct.GPAchievementInfo> mDirectData;

    public GPAchivementData() : base("Google_Achievement")
    {
        mData = new Dictionary<DefineEnum.AchievementType, List<DefineStruct.GPAchievementInfo>>();
        mDirectData = new List<GPAchievementInfo>();
        LoadAll();
    }

    /// <summary>
    /// Returns the code of the first unflagged entry of this type whose nRewardCondition is at most
    /// count, and flags it so that later calls move past it. Only one entry is flagged per call.
    /// With conditions 10 and 50 and count 60, the first call returns the 10 entry's code, the
    /// second the 50 entry's, and the third string.Empty. A type with no rows throws
    /// KeyNotFoundException.
    /// </summary>
    public string isCompleteAchiev(DefineEnum.AchievementType aType, int count)
    {
        for (int i = 0; i < mData[aType].Count; ++i)
        {
            if (mData[aType][i].bCompleteFlag == false && mData[aType][i].nRewardCondition <= count)
            {
                mData[aType][i].bCompleteFlag = true;
                return mData[aType][i].strCode;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made through it change this object's data.
    /// </summary>
    public List<DefineStruct.GPAchievementInfo> GetData()
    {
        return mDirectData;
    }

    protected override void readRow()
    {
        DefineStruct.GPAchievementInfo data = new DefineStruct.GPAchievementInfo();
        data.nIndex = getInt();
        data.eType = (DefineEnum.AchievementType)getInt();
        data.strCode = getString();
        data.striOSCode = getString();
        data.nRewardCondition = getInt();
        data.bCompleteFlag = false;
        if (mData.ContainsKey(data.eType))
        {
            mData[data.eType].Add(data);
        }
        else
        {
            List<DefineStruct.GPAchievementInfo> vList = new List<DefineStruct.GPAchievementInfo>();
            vList.Add(data);
            mData.Add(data.eType, vList);
        }
        mDirectData.Add(data);
    }
}
