/*
 * Loads the "Pet" table and groups its rows by pet type: readRow turns each row into a
 * PetLocalData and appends it to the list for its type, and GetData picks an entry by type and by
 * its position within that type. Rows of one type keep table order, so types A, B, A give A two
 * entries, rows one and three.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetData : HDDataFile
{
    /// <summary>
    /// Keyed by pet type, and a key exists only once a row of that type has been read, so looking
    /// up a type with no rows throws KeyNotFoundException.
    /// </summary>
    Dictionary<DefineEnum.PetType, BetterList<DefineStruct.PetLocalData>> mData;


    //배열 index 번호로 접근한다.
    public PetData()
        : base("Pet")
    {
        // Created before LoadAll because readRow adds rows into it.
        mData = new Dictionary<DefineEnum.PetType, BetterList<DefineStruct.PetLocalData>>();

        LoadAll();
    }

    #region 겟터셋터

    /// <summary>
    /// Number of distinct pet types, not the number of rows.
    /// </summary>
    public int Count
    {
        get
        {
            return mData.Count;
        }
    }

    #endregion

    #region 겟 데이터

    public DefineStruct.PetLocalData GetData(DefineEnum.PetType eType, int Index)
    {
        return mData[eType][Index];
    }

    #endregion

    #region 부모 함수

    protected override void readRow()
    {
        // The first column is read only to step past it, and the reads below follow the table's
        // column order.
        int unnamed = getInt();

        DefineStruct.PetLocalData infoData = new DefineStruct.PetLocalData();
        infoData.eType = (DefineEnum.PetType)getInt();
        infoData.nSpriteType = getInt();
        infoData.sAbilityValue = new DefineStruct.sMiniMax();
        infoData.sAbilityValue.Min.Value = getInt();
        infoData.sAbilityValue.Max.Value = getInt();
        infoData.sAbilityAccValue = new DefineStruct.sMiniMax();
        infoData.sAbilityAccValue.Min.Value = getInt();
        infoData.sAbilityAccValue.Max.Value = getInt();
        infoData.sSkillAbilityValue = new DefineStruct.sMiniMax();
        infoData.sSkillAbilityValue.Min.Value = getInt();
        infoData.sSkillAbilityValue.Max.Value = getInt();
        infoData.nDisassambleValue = getInt();
        infoData.nDisassambleAccValue = getInt();
        infoData.nBasicGradeUpPoint = getInt();
        infoData.nAccGradeUpPoint = getInt();
        infoData.nMaxLevel = getInt();
        infoData.nAccLevelUpPoint = getInt();
        infoData.nLevelAccAbility = getInt();

        // The first row of a type creates its list, and later rows append to it.
        if (mData.ContainsKey(infoData.eType))
        {
            mData[infoData.eType].Add(infoData);
        }
        else
        {
            BetterList<DefineStruct.PetLocalData> infoListData = new BetterList<DefineStruct.PetLocalData>();
            infoListData.Add(infoData);

            mData.Add(infoData.eType, infoListData);
        }
    }
    #endregion


}
