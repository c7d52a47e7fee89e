/*
 * Loads the "MonsterAttribute" table as world, then groups, then monsters, where consecutive rows
 * of one world sharing an nWave form a group. Each lookup maps a wave number to a world and takes
 * the first group whose nWave lies beyond that wave. It then returns a random monster from that
 * group, or the first monster of world 1 when no group qualifies.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;
using DefineStruct;

public class MonsterAttributeData : HDDataFile
{
    private Dictionary<int, BetterList<BetterList<DefineStruct.MonAttributeData>>> mData;
    private int PrevValue = -1;

    public MonsterAttributeData() : base("MonsterAttribute")
    {
        mData = new Dictionary<int, BetterList<BetterList<DefineStruct.MonAttributeData>>>();
        LoadAll();
    }

    /// <summary>
    /// Uses DataManager's current wave rather than the Index argument.
    /// </summary>
    public DefineStruct.MonAttributeData GetData(int Index)
    {
        // Wave 1 maps to world 1, and so does wave 501: (500 % 500) / StagePerWorld + 1 = 1. World
        // numbers therefore repeat every 500 waves, and a world with no rows throws
        // KeyNotFoundException.
        int wave = (DataManager.instance.m_nNowWave - 1) % 500 / CommonHeader.StagePerWorld + 1;
        for (int i = 0; i < mData[wave].size; ++i)
        {
            // Groups are tested in reading order, and the test is strict, so a group whose nWave
            // equals the current wave is passed over.
            if (mData[wave][i][0].nWave > DataManager.instance.m_nNowWave)
            {
                // With int arguments, Random.Range excludes the upper bound, so Current is always
                // a valid position in the group.
                int Current = Random.Range(0, mData[wave][i].size);
                return mData[wave][i][Current];
            }
        }
        return mData[1][0][0];
    }

    /// <summary>
    /// Same search as GetData, driven by Index; because it tests nWave &gt; Index - 1, a group
    /// whose nWave equals Index does qualify here.
    /// </summary>
    public DefineStruct.MonAttributeData GetInfiniteData(int Index)
    {
        int wave = (Index - 1) % 500 / CommonHeader.StagePerWorld + 1;
        for (int i = 0; i < mData[wave].size; ++i)
        {
            if (mData[wave][i][0].nWave > Index - 1)
            {
                int Current = Random.Range(0, mData[wave][i].size);
                return mData[wave][i][Current];
            }
        }
        return mData[1][0][0];
    }

    /// <summary>
    /// Same computation as GetInfiniteData.
    /// </summary>
    public DefineStruct.MonAttributeData GetGoldData(int Index)
    {
        int wave = (Index - 1) % 500 / CommonHeader.StagePerWorld + 1;
        for (int i = 0; i < mData[wave].size; ++i)
        {
            if (mData[wave][i][0].nWave > Index - 1)
            {
                int Current = Random.Range(0, mData[wave][i].size);
                return mData[wave][i][Current];
            }
        }
        return mData[1][0][0];
    }

    protected override void readRow()
    {
        DefineStruct.MonAttributeData data = new DefineStruct.MonAttributeData();
        getInt(); // skip index
        data.fMonSize = getFloat();
        data.strMonName = getString();
        data.strMonPrefab = getString();
        data.strMonSkin = getString();
        data.strMissile = getString();
        data.eAttributeType = (DefineEnum.AttributeType)getInt();
        data.nWorld = getInt();
        data.nWave = getInt();

        // A row whose nWave differs from the last group's starts a new group, even if that nWave
        // appeared earlier, so rows of one wave must be contiguous within a world to share a
        // group.
        if (mData.ContainsKey(data.nWorld))
        {
            if (mData[data.nWorld].size == 0)
            {
                BetterList<DefineStruct.MonAttributeData> vList = new BetterList<DefineStruct.MonAttributeData>();
                vList.Add(data);
                mData[data.nWorld].Add(vList);
            }
            else if (mData[data.nWorld][mData[data.nWorld].size - 1][0].nWave != data.nWave)
            {
                BetterList<DefineStruct.MonAttributeData> vList = new BetterList<DefineStruct.MonAttributeData>();
                vList.Add(data);
                mData[data.nWorld].Add(vList);
            }
            else
            {
                mData[data.nWorld][mData[data.nWorld].size - 1].Add(data);
            }
        }
        else
        {
            BetterList<BetterList<DefineStruct.MonAttributeData>> vList = new BetterList<BetterList<DefineStruct.MonAttributeData>>();
            BetterList<DefineStruct.MonAttributeData> vListItemList = new BetterList<DefineStruct.MonAttributeData>();
            vListItemList.Add(data);
            vList.Add(vListItemList);
            mData.Add(data.nWorld, vList);

        }
    }

}
