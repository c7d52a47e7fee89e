/*
 * Loads the "PlayReward" table into a list in row order, one PlayRewardData per row, and GetData
 * returns the entry at a position in that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayRewardLocalData : HDDataFile
{
    List<DefineStruct.PlayRewardData> mData;


    //배열 index 번호로 접근한다.
    public PlayRewardLocalData()
        : base("PlayReward")
    {
        mData = new List<DefineStruct.PlayRewardData>();

        LoadAll();
    }

    #region 겟 데이터

    public DefineStruct.PlayRewardData GetData(int Index)
    {
        return mData[Index];
    }

    #endregion

    #region 겟터셋터

    public int Count
    {
        get
        {
            return mData.Count;
        }
    }

    #endregion

    #region 부모 함수

    protected override void readRow()
    {
        // Columns are read in table order: index, play time, reward type as the enum's integer
        // value, then reward count.
        DefineStruct.PlayRewardData data = new DefineStruct.PlayRewardData();

        data.nIndex = getInt();
        data.nPlayTime = getInt();
        data.eRewardType = (DefineEnum.PlayRewardType)getInt();
        data.nRewardCount = getInt();

        mData.Add(data);
    }
    #endregion


}
