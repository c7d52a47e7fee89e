/*
 * Loads the "PackageStore" table and groups its rows by package number, each key holding that
 * package's rows in table order. GetData looks up a group directly by package number.
 * GetDataFromPackNumber searches the groups by the package number of each group's first row.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorePackageData : HDDataFile
{
    Dictionary<int, List<DefineStruct.PackageStoreInfo>> mData;


    //배열 index 번호로 접근한다.
    public StorePackageData()
        : base("PackageStore")
    {
        mData = new Dictionary<int, List<DefineStruct.PackageStoreInfo>>();

        LoadAll();
    }

    #region 겟 데이터

    public List<DefineStruct.PackageStoreInfo> GetData(int idx)
    {
        return mData[idx];
    }

    #endregion

    #region 겟터셋터

    /// <summary>
    /// Number of distinct package numbers, not the number of rows.
    /// </summary>
    public int Count
    {
        get
        {
            return mData.Count;
        }
    }

    /// <summary>
    /// Walks keys 0 up to Count minus 1 and checks the first row of each group, returning the group
    /// whose package number matches. With no match it returns the group under key 0, so with keys 0
    /// and 1 a search for 7 gives the key-0 group.
    /// </summary>
    public List<DefineStruct.PackageStoreInfo> GetDataFromPackNumber(int idx)
    {
        for (int i = 0; i < mData.Count; ++i)
        {
            if (mData[i][0].nPackageNumber == idx)
            {
                return mData[i];
            }
        }

        return mData[0];
    }

    #endregion

    #region 부모 함수

    protected override void readRow()
    {
        DefineStruct.PackageStoreInfo infoData = new DefineStruct.PackageStoreInfo();

        int unnamed = getInt();
        infoData.nOrder = getInt();
        infoData.nPackageNumber = getInt();
        infoData.nInNumber = getInt();
        infoData.strTitle = getString();
        infoData.strComment = getString();
        // Stored as 1 for true, and any other value reads as false.
        infoData.isInfinite = getInt() == 1;// bool 
        infoData.nGiveType = (DefineEnum.PackageProductType)getInt();
        infoData.nLv = getInt();
        infoData.nGiveValue = getInt();

        // The first row of a package creates its list, and later rows append to it.
        if (mData.ContainsKey(infoData.nPackageNumber))
        {
            mData[infoData.nPackageNumber].Add(infoData);
        }
        else
        {
            List<DefineStruct.PackageStoreInfo> infoListData = new List<DefineStruct.PackageStoreInfo>();
            infoListData.Add(infoData);

            mData.Add(infoData.nPackageNumber, infoListData);
        }
    }
    #endregion
}
