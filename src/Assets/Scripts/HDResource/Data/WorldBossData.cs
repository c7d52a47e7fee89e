/*
 * Loads the "WorldBossMonster" table into a list of WorldBossMonsterInfo in row order, and GetData
 * reads it back by position. Each row gives a boss's stats, prefab names, reward ranges and wave
 * limit.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldBossData : HDDataFile
{
    List<DefineStruct.WorldBossMonsterInfo> mData;

    //배열 index 번호로 접근한다.
    public WorldBossData()
        : base("WorldBossMonster")
    {
        mData = new List<DefineStruct.WorldBossMonsterInfo>();

        LoadAll();
    }

    #region 겟 데이터

    public DefineStruct.WorldBossMonsterInfo GetData(int Index)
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
        DefineStruct.WorldBossMonsterInfo infoData = new DefineStruct.WorldBossMonsterInfo();

        // These reads follow the table's column order, so any change to the table layout must be
        // mirrored here.
        infoData.nIndex = getInt();
        infoData.eType = (DefineEnum.MonsterType)getInt();
        infoData.nLevel = getInt();
        // The attack and HP columns are stored as percentages and scaled to factors here, so 150
        // becomes 1.5.
        infoData.fAttAcc = getFloat() * 0.01f;
        infoData.fHpAcc = getFloat() * 0.01f;
        infoData.nDef = getInt();
        infoData.nCt = getInt();
        infoData.nCtp = getInt();
        infoData.nDex = getInt();
        infoData.fMonsterScale = getFloat();
        infoData.strPrefabName = getString();
        infoData.strPrefabSkinName = getString();
        infoData.strMissilePrefabName = getString();

        // The gold and skill stone ranges are each read from two int columns into their Min and
        // Max values.
        infoData.sGold = new DefineStruct.lMiniMax();
        infoData.sGold.Min.Value = getInt();
        infoData.sGold.Max.Value = getInt();
        infoData.sSkillStone = new DefineStruct.lMiniMax();
        infoData.sSkillStone.Min.Value = getInt();
        infoData.sSkillStone.Max.Value = getInt();
        infoData.nMagicStonePer = getInt();
        infoData.nMagicStoneMax = getInt();
        infoData.nWaveLimit = getInt();

        mData.Add(infoData);
    }
    #endregion


}
