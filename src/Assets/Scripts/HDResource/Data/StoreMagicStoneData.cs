/*
 * Loads the "MagicStoneStore" table into a list of MagicStoneStoreInfo in row order, one entry per
 * row, and GetData reads it back by position.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreMagicStoneData : HDDataFile
{
    List<DefineStruct.MagicStoneStoreInfo> mData;


    //배열 index 번호로 접근한다.
    public StoreMagicStoneData()
        : base("MagicStoneStore")
    {
        mData = new List<DefineStruct.MagicStoneStoreInfo>();

        LoadAll();
    }

    #region 겟 데이터

    public DefineStruct.MagicStoneStoreInfo GetData(int Index)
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
        DefineStruct.MagicStoneStoreInfo infoData = new DefineStruct.MagicStoneStoreInfo();
        // Skips the first column, and only title, comment and reward value are kept from each row.
        int unnamed = getInt();

        infoData.strTitle = getString();
        infoData.strComment = getString();
        infoData.nRewardValue = getInt();

        mData.Add(infoData);
    }
    #endregion


}
