/*
 * Loads the "Wave" table into a list of WaveData in row order, so GetData(i) returns the row at
 * position i.
 */
using System.Collections.Generic;

public class WaveLocalData : HDDataFile
{
    List<DefineStruct.WaveData> mData;
    //배열 index 번호로 접근한다.
    public WaveLocalData()
        : base("Wave")
    {
        mData = new List<DefineStruct.WaveData>();

        LoadAll();
    }

    #region 겟터셋터

    public int Count
    {
        get
        {
            return mData.Count;
        }
    }

    #endregion

    #region 데이터 반환

    public DefineStruct.WaveData GetData(int Index)
    {
        return mData[Index];
    }

    #endregion

    #region 부모 함수

    protected override void readRow()
    {
        // The wave number column is read only to step past it, and a wave's position comes from
        // its row order.
        int waveNum = getInt();

        DefineStruct.WaveData waveData = new DefineStruct.WaveData();
        waveData.nMonLevel = getInt();
        waveData.eStrongType = (DefineEnum.MonsterStrongType)getInt();
        waveData.fCreateTime = getFloat();

        mData.Add(waveData);
    }
    #endregion


}
