/*
 * Loads the "DailyReward" table into a list in file order. GetData returns a row by its zero-based
 * position, and Count gives the number of rows.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;
using DefineStruct;

public class DailyRewardData : HDDataFile
{
    private List<DefineStruct.DailyRewardInfo> mData;

    public DailyRewardData() : base("DailyReward")
    {
        mData = new List<DefineStruct.DailyRewardInfo>();
        LoadAll();
    }
    public DefineStruct.DailyRewardInfo GetData(int idx)
    {
        return mData[idx];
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
        DefineStruct.DailyRewardInfo data = new DefineStruct.DailyRewardInfo();
        // This column is read only to move past it; rows are found by list position instead.
        getInt(); // index

        data.ProductType.Value = getInt();
        data.ProductValue.Value = getInt();

        mData.Add(data);
    }
}
