/*
 * Loads the "ItemStore" table into a list of ItemStoreInfo in row order, and GetData returns the
 * entry at a position in that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreItemData : HDDataFile
{
    List<DefineStruct.ItemStoreInfo> mData;


    //배열 index 번호로 접근한다.
    public StoreItemData()
        : base("ItemStore")
    {
        mData = new List<DefineStruct.ItemStoreInfo>();

        LoadAll();
    }

    #region 겟 데이터

    public DefineStruct.ItemStoreInfo GetData(int Index)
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
        DefineStruct.ItemStoreInfo infoData = new DefineStruct.ItemStoreInfo();

        // The first column is read only to step past it, so an entry's position in mData comes
        // from its row order and not from any index column.
        int unnamed = getInt();

        infoData.eProductType = (DefineEnum.ItemStoreProductType)getInt();
        infoData.strTitle = getString();
        infoData.strComment = getString();
        infoData.nPaymentType = getInt();
        infoData.nCost = getInt();
        infoData.nRewardValue = getInt();

        mData.Add(infoData);
    }
    #endregion
}
