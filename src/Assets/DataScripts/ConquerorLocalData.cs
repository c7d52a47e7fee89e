/*
 * Loads the Conqueror table once when built into a list in row order. GetData(i) returns the i-th
 * row because the index column is read and dropped, so it matches a ConquerorType only while the
 * table lists types from 0 without gaps.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;
using DefineStruct;

public class ConquerorLocalData : HDDataFile
{
    private const int EvolutionCount = 4;
    private List<DefineStruct.ConquerorInfo> mData;

    public ConquerorLocalData() : base("Conqueror")
    {
        mData = new List<DefineStruct.ConquerorInfo>();
        LoadAll();
    }

    public DefineStruct.ConquerorInfo GetData(int Index)
    {
        return mData[Index];
    }

    protected override void readRow()
    {
        getInt(); // index (ConquerorType)
        DefineStruct.ConquerorInfo data = new DefineStruct.ConquerorInfo();
        data.strConquerorName = getString();
        data.strConquerorAbilityText = getString();
        data.nAbility = getInt();
        data.nAtt = getInt();
        data.nCriticalDmg = getInt();
        data.fCoolTime = getFloat();
        data.nCriticalPer = getInt();
        data.nAttCount = getInt();
        data.fLevelToAbility = getFloat();
        data.fLevelToAtt = getFloat();
        data.nLevelToCost = getInt();
        data.nConquerorUnlockIndex = getInt();
        data.nConquerorUnlockLevel = getInt();
        data.nConquerorUnlockPoint = getInt();
        data.nEvolutionPossibleLevel = new int[EvolutionCount];
        data.nEvolutionCost = new int[EvolutionCount];
        // The four evolution steps sit as interleaved pairs, possible level then cost, first for
        // step 0 and then for step 1, filling eight columns in all.
        for (int i = 0; i < EvolutionCount; ++i)
        {
            data.nEvolutionPossibleLevel[i] = getInt();
            data.nEvolutionCost[i] = getInt();
        }
        mData.Add(data);
    }
}
