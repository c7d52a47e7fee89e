/*
 * Applies the same banded pricing as HeroUpgradeData to the "Hero_Upgrade2" table, for the five
 * stat types that table lacks: Dex, CriPer, DoubleAtt, KnifeCriPer and BigKnifeCriPer.
 * IsLevelUpPossible adds a level cap based on the number of rows.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;

public class HeroUpgradeData2 : HDDataFile
{
    private BetterList<DefineStruct.HeroUpgradeGoldData> mData;

    public HeroUpgradeData2() : base("Hero_Upgrade2")
    {
        mData = new BetterList<DefineStruct.HeroUpgradeGoldData>();
        LoadAll();
    }

    public DefineStruct.HeroUpgradeGoldData GetData(int Index)
    {
        return mData[Index];
    }

    /// <summary>
    /// Same banded sum as HeroUpgradeData.GetPrice; a type outside the five read here throws
    /// KeyNotFoundException once a band is visited.
    /// </summary>
    public long GetPrice(DefineEnum.HeroStatType hType, long Level = 0)
    {
        long value = 0;
        int Before = 0;
        for (int i = 0; i < mData.size; ++i)
        {
            if (mData[i].nLevelMax <= Level)
            {
                value += (mData[i].nLevelMax - Before) * mData[i].vStatInt[hType].Value;
                Before = mData[i].nLevelMax;
            }
            else if (mData[i].nLevelMax > Level)
            {
                value += (Level - Before) * mData[i].vStatInt[hType].Value;
                return value;
            }

        }
        return value;
    }

    /// <summary>
    /// Compares Level with the row count, not with any nLevelMax, and does not consult hType: with
    /// 3 rows, Level 2 gives true and Level 3 gives false.
    /// </summary>
    public bool IsLevelUpPossible(DefineEnum.HeroStatType hType, long Level = 0)
    {
        return Level < mData.size;
    }

    protected override void readRow()
    {
        DefineStruct.HeroUpgradeGoldData data = new DefineStruct.HeroUpgradeGoldData();

        getInt(); // index

        data.nLevelMax = getInt();

        // Columns after the level bound are read in the order Dex, CriPer, DoubleAtt, KnifeCriPer,
        // BigKnifeCriPer.
        data.vStatInt = new Dictionary<DefineEnum.HeroStatType, HDModel.SecValueInt64>();
        data.vStatInt[DefineEnum.HeroStatType.Dex] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.Dex].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.CriPer] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.CriPer].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.DoubleAtt] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.DoubleAtt].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.KnifeCriPer] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.KnifeCriPer].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.BigKnifeCriPer] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.BigKnifeCriPer].Value = getInt();

        mData.Add(data);
    }
}
