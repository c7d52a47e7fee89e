/*
 * Loads the "Equipment" table and groups rows into one list per equipment type, in reading order.
 * Each row holds four min/max ability pairs followed by several integer columns. GetData picks a
 * row by type and list position.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;
using DefineStruct;

public class EquipmentLocalData : HDDataFile
{

    private Dictionary<DefineEnum.EquipType, BetterList<DefineStruct.EquipmentData>> mData;
    public EquipmentLocalData() : base("Equipment")
    {
        mData = new Dictionary<DefineEnum.EquipType, BetterList<DefineStruct.EquipmentData>>();
        LoadAll();


    }

    /// <summary>
    /// mTier is a position within the type's list, not a search on nTier: position 0 is the first
    /// row read for that type, whatever its nTier; a type with no rows throws KeyNotFoundException.
    /// </summary>
    public DefineStruct.EquipmentData GetData(DefineEnum.EquipType eType, int mTier)
    {
        return mData[eType][mTier];
    }

    public int Count
    {
        get
        {
            // Number of distinct equipment types, not rows.
            return mData.Count;
        }
    }

    protected override void readRow()
    {
        // Skips the leading index column; the reads after it must follow the column order exactly,
        // because each call takes the next value.
        getInt();
        DefineStruct.EquipmentData data = new DefineStruct.EquipmentData();
        int eType = getInt();
        data.eType = (DefineEnum.EquipType)eType;
        data.nTier = getInt();
        // Each fMiniMax takes two consecutive floats, Min first and then Max.
        data.sBasicAbility = new fMiniMax();
        data.sBasicAbility.Min.Value = getFloat();
        data.sBasicAbility.Max.Value = getFloat();
        data.sAccAbility = new fMiniMax();
        data.sAccAbility.Min.Value = getFloat();
        data.sAccAbility.Max.Value = getFloat();
        data.sBasicSpecialAbility = new fMiniMax();
        data.sBasicSpecialAbility.Min.Value = getFloat();
        data.sBasicSpecialAbility.Max.Value = getFloat();
        data.sAccSpecialAbility = new fMiniMax();
        data.sAccSpecialAbility.Min.Value = getFloat();
        data.sAccSpecialAbility.Max.Value = getFloat();
        data.nBasicDissValue = getInt();
        data.nAccDissValue = getInt();
        data.nBasicGradeUpPoint = getInt();
        data.nAccGradeUpPoint = getInt();
        data.nMaxLevel = getInt();
        data.nAccLevelUpPoint = getInt();
        data.nLevelAccAbility = getInt();

        if (mData.ContainsKey(data.eType))
        {
            mData[data.eType].Add(data);
        }
        else
        {
            BetterList<DefineStruct.EquipmentData> vList = new BetterList<DefineStruct.EquipmentData>();
            vList.Add(data);
            mData.Add(data.eType, vList);
        }


    }
}
