/*
 * Loads the "Hero_Upgrade" table as level bands, each with an upper level bound and a per-level
 * price for nine stat types. GetPrice sums those prices band by band up to a level, so rows must
 * be in ascending nLevelMax order. Dex, CriPer, DoubleAtt, KnifeCriPer and BigKnifeCriPer have no
 * column in this table.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;

public class HeroUpgradeData : HDDataFile
{
    private BetterList<DefineStruct.HeroUpgradeGoldData> mData;

    public HeroUpgradeData() : base("Hero_Upgrade")
    {
        mData = new BetterList<DefineStruct.HeroUpgradeGoldData>();
        LoadAll();
    }

    public DefineStruct.HeroUpgradeGoldData GetData(int Index)
    {
        return mData[Index];
    }

    /// <summary>
    /// Take rows (nLevelMax 5, Att 100) and (10, Att 200) at Level 7. The first band gives 5*100 =
    /// 500, then (7-5)*200 = 400 is added and 900 is returned. Past the last bound nothing more is
    /// added. A stat type without a column throws KeyNotFoundException.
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

    protected override void readRow()
    {
        DefineStruct.HeroUpgradeGoldData data = new DefineStruct.HeroUpgradeGoldData();

        // The index column is skipped; rows are addressed by list position.
        getInt(); // index

        data.nLevelMax = getInt();

        // Unlike HeroData, CriDmg and the other critical-damage columns are read as integers here,
        // with no scaling.
        data.vStatInt = new Dictionary<DefineEnum.HeroStatType, HDModel.SecValueInt64>();
        data.vStatInt[DefineEnum.HeroStatType.Att] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.Att].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.Hp] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.Hp].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.Def] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.Def].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.Heal] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.Heal].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.CriDmg] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.CriDmg].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.KnifeAtt] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.KnifeAtt].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.KnifeCriDmg] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.KnifeCriDmg].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.BigKnifeAtt] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.BigKnifeAtt].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.BigKnifeCriDmg] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.BigKnifeCriDmg].Value = getInt();
        mData.Add(data);
    }
}
