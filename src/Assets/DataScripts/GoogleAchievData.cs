/*
 * Reads the same "Google_Achievement" table as GPAchivementData into one flat list, with every
 * completion flag false. The entries are separate objects from that class's, so flags set there do
 * not appear here.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;
using DefineStruct;

public class GoogleAchievData : HDDataFile
{
    private List<DefineStruct.GPAchievementInfo> mData;

    public GoogleAchievData() : base("Google_Achievement")
    {
        mData = new List<DefineStruct.GPAchievementInfo>();
        LoadAll();
    }

    /// <summary>
    /// Index is the position in file order, not the nIndex column.
    /// </summary>
    public DefineStruct.GPAchievementInfo GetData(int Index)
    {
        return mData[Index];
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
        DefineStruct.GPAchievementInfo data = new DefineStruct.GPAchievementInfo();
        data.nIndex = getInt();
        data.eType = (DefineEnum.AchievementType)getInt();
        data.strCode = getString();
        data.striOSCode = getString();
        data.nRewardCondition = getInt();
        data.bCompleteFlag = false;
        mData.Add(data);
    }
}
