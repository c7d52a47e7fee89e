/*
 * Loads "EquipmentName" rows into per-type lists of sprite and display names. GetData wraps the
 * index, so any non-negative index picks an existing entry.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;

public class EquipmentNameData : HDDataFile
{
    private Dictionary<DefineEnum.EquipType, BetterList<DefineStruct.EquipNameData>> mData;
    public EquipmentNameData() : base("EquipmentName")
    {
        mData = new Dictionary<DefineEnum.EquipType, BetterList<DefineStruct.EquipNameData>>();
        LoadAll();
    }

    public int Count
    {
        get
        {
            return mData.Count;
        }
    }
    public DefineStruct.EquipNameData GetData(DefineEnum.EquipType eType, int Index)
    {
        // For a type with 4 names, Index 6 gives 6 % 4 = 2, the third entry; a negative Index
        // leaves a negative remainder, and a type with no rows throws KeyNotFoundException.
        return mData[eType][Index%mData[eType].size];
    }
    protected override void readRow()
    {
        // Skips the index column so that the type is read from the second column.
        getInt();
        DefineStruct.EquipNameData data = new DefineStruct.EquipNameData();
        data.eType = (DefineEnum.EquipType)getInt();
        data.strSpriteName = getString();
        data.strName = getString();
        if(mData.ContainsKey(data.eType))
        {
            mData[data.eType].Add(data);
        }
        else 
        {
            BetterList<DefineStruct.EquipNameData> vList = new BetterList<DefineStruct.EquipNameData>();
            vList.Add(data);
            mData.Add(data.eType, vList);
        }
    }
}
