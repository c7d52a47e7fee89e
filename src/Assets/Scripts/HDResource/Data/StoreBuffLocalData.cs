/*
 * Loads the "Store_Buff" table into a list of StoreBuffInfo in row order, and GetData returns the
 * entry at a position in that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreBuffLocalData : HDDataFile
{
    List<DefineStruct.StoreBuffInfo> mData;


    //배열 index 번호로 접근한다.
    public StoreBuffLocalData()
        : base("Store_Buff")
    {
        mData = new List<DefineStruct.StoreBuffInfo>();

        LoadAll();
    }

    #region 겟 데이터

    public DefineStruct.StoreBuffInfo GetData(int Index)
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
        DefineStruct.StoreBuffInfo infoData = new DefineStruct.StoreBuffInfo();
        // Reads index, buy type as the enum's integer, price, time, and then name and description
        // text, in the table's column order.
        infoData.nIndex = getInt();
        infoData.nType = (DefineEnum.BuffBuyType)getInt();
        infoData.nPrice = getInt();
        infoData.nTime = getInt();
        infoData.strBuffName = getString();
        infoData.strBuffText = getString();

        mData.Add(infoData);
    }
    #endregion


}
