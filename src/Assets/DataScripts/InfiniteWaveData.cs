/*
 * Loads the "InfiniteWave" table of monster level and spawn time per wave. It has no strength-type
 * column, unlike GoldWaveData, and GetData wraps the index around the row count.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;
using DefineStruct;

public class InfiniteWaveData : HDDataFile
{
    private List<DefineStruct.WaveData> mData;
    public InfiniteWaveData() : base("InfiniteWave")
    {
        mData = new List<DefineStruct.WaveData>();
        LoadAll();
    }
    public int Count
    {
        get
        {
            return mData.Count;
        }
    }
    public DefineStruct.WaveData GetData(int Index)
    {
        // With 8 rows, Index 8 returns row 0; an empty table throws DivideByZeroException.
        return mData[Index%mData.Count];
    }
    protected override void readRow()
    {
        getInt(); // skip index
        DefineStruct.WaveData data = new DefineStruct.WaveData();
        data.nMonLevel = getInt();
        data.fCreateTime = getFloat();
        mData.Add(data);
    }
}
