/*
 * Loads the "Item" table into its own list and also appends every row to DataManager's shared
 * m_vHeroItemData list. Building a second instance therefore adds the same rows to that shared
 * list again.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;

public class DropItemData : HDDataFile
{
    private List<DefineStruct.DropItemInfo> mData;

    public DropItemData() : base("Item")
    {
        mData = new List<DefineStruct.DropItemInfo>();
        LoadAll();
    }

    /// <summary>
    /// Index is the position in file order, which need not equal the nIndex read from the row.
    /// </summary>
    public DefineStruct.DropItemInfo GetData(int Index)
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
        DefineStruct.DropItemInfo data = new DefineStruct.DropItemInfo();
        data.nIndex = getInt(); // Index
        data.strItemName = getString();
        data.strItemText = getString();
        mData.Add(data);
        DataManager.instance.m_vHeroItemData.Add(data);
    }
}
