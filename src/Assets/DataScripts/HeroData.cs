/*
 * Loads the "hero" table as level bands: each row has an upper level bound nLevelMax and a
 * per-level value for each hero stat. GetDataInt and GetDataFloat turn a level into a total by
 * adding each band's value times the levels that fall inside it. Rows must be in ascending
 * nLevelMax order. Integer stats and the three critical-damage stats are kept in separate
 * dictionaries keyed by stat type.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;

public class HeroData : HDDataFile
{

    private BetterList<DefineStruct.HeroStat> mData;
    public HeroData() : base("hero")
    {
        mData = new BetterList<DefineStruct.HeroStat>();
        LoadAll();
    }

    /// <summary>
    /// Take rows (nLevelMax 10, Att 5) and (20, Att 8) at Level 15. The first band adds (10-0)*5 =
    /// 50 and sets Before to 10. The second has 20 &gt; 15, so it adds (15-10)*8 = 40 and returns
    /// 90. Levels past the last bound add nothing, so Level 25 gives 50 + 80 = 130. Level 0 gives
    /// 0.
    /// </summary>
    public long GetDataInt(DefineEnum.HeroStatType type, long Level = 0)
    {
        long value = 0;
        int Before = 0;

        for (int i = 0; i < mData.size; ++i)
        {
            if (mData[i].nLevelMax <= Level)
            {
                // A type stored only in vStatFloat (CriDmg, KnifeCriDmg, BigKnifeCriDmg) throws
                // KeyNotFoundException here.
                value += (mData[i].nLevelMax - Before) * mData[i].vStatInt[type].Value;
                Before = mData[i].nLevelMax;
            }
            else if (mData[i].nLevelMax > Level)  
            {
                value += (Level - Before) * mData[i].vStatInt[type].Value;
                return value;
            }

        }
        return value;
    }

    /// <summary>
    /// Same banded sum as GetDataInt, but over vStatFloat, which holds only the three
    /// critical-damage types; any other type throws KeyNotFoundException once a band is visited.
    /// </summary>
    public float GetDataFloat(DefineEnum.HeroStatType type, long Level = 0)
    {
        float value = 0.0f;
        int Before = 0;

        for (int i = 0; i < mData.size; ++i)
        {
            if (mData[i].nLevelMax <= Level)
            {
                value += (mData[i].nLevelMax - Before) * mData[i].vStatFloat[type].Value;
                Before = mData[i].nLevelMax;
            }
            else if (mData[i].nLevelMax > Level)
            {
                value += (Level - Before) * mData[i].vStatFloat[type].Value;
                return value;
            }

        }
        return value;
    }

    protected override void readRow()
    {

        DefineStruct.HeroStat data;
        data = new DefineStruct.HeroStat();
        data.nIndex = getInt();
        data.nLevelMax = getInt();
        data.vStatInt = new Dictionary<DefineEnum.HeroStatType, HDModel.SecValueInt64>();
        data.vStatFloat = new Dictionary<DefineEnum.HeroStatType, HDModel.SecValueFloat>();

        // After the level bound, columns are read in this fixed order: Att, Hp, Def, Dex, Heal,
        // CriDmg, CriPer, DoubleAtt, KnifeAtt, KnifeCriDmg, KnifeCriPer, BigKnifeAtt,
        // BigKnifeCriDmg, BigKnifeCriPer. Moving one read shifts every later column.
        HDModel.SecValueInt64 AttData = new SecValueInt64(5f);
        AttData.Value = getInt();
        data.vStatInt.Add(DefineEnum.HeroStatType.Att, AttData);

        HDModel.SecValueInt64 HpData = new SecValueInt64(5f);
        HpData.Value = getInt();
        data.vStatInt.Add(DefineEnum.HeroStatType.Hp, HpData);

        HDModel.SecValueInt64 DefData = new SecValueInt64(5f);
        DefData.Value = getInt();
        data.vStatInt.Add(DefineEnum.HeroStatType.Def, DefData);

        HDModel.SecValueInt64 DexData = new SecValueInt64(5f);
        DexData.Value = getInt();
        data.vStatInt.Add(DefineEnum.HeroStatType.Dex, DexData);

        HDModel.SecValueInt64 HealData = new SecValueInt64(5f);
        HealData.Value = getInt();
        data.vStatInt.Add(DefineEnum.HeroStatType.Heal, HealData);

        SecValueFloat CriDmgdamage = new SecValueFloat();
        // The critical-damage columns are scaled by 0.01 on load, so a cell of 150 is stored as
        // 1.5; the knife variants below are scaled the same way.
        CriDmgdamage.Value = getFloat() * 0.01f;
        data.vStatFloat.Add(DefineEnum.HeroStatType.CriDmg, CriDmgdamage);
        HDModel.SecValueInt64 CriPerData = new SecValueInt64(5f);
        CriPerData.Value = getInt();
        data.vStatInt.Add(DefineEnum.HeroStatType.CriPer, CriPerData);

        HDModel.SecValueInt64 DoubleAttData = new SecValueInt64(5f);
        DoubleAttData.Value = getInt();
        data.vStatInt.Add(DefineEnum.HeroStatType.DoubleAtt, DoubleAttData);


        HDModel.SecValueInt64 KnifeAttData = new SecValueInt64(5f);
        KnifeAttData.Value = getInt();
        data.vStatInt.Add(DefineEnum.HeroStatType.KnifeAtt, KnifeAttData);

        SecValueFloat KnifeCriDmg = new SecValueFloat();
        KnifeCriDmg.Value = getFloat() * 0.01f;
        data.vStatFloat.Add(DefineEnum.HeroStatType.KnifeCriDmg, KnifeCriDmg);
        HDModel.SecValueInt64 KnifeCriPerData = new SecValueInt64(5f);
        KnifeCriPerData.Value = getInt();
        data.vStatInt.Add(DefineEnum.HeroStatType.KnifeCriPer, KnifeCriPerData);

        HDModel.SecValueInt64 BigKnifeAttData = new SecValueInt64(5f);
        BigKnifeAttData.Value = getInt();
        data.vStatInt.Add(DefineEnum.HeroStatType.BigKnifeAtt, BigKnifeAttData);

        SecValueFloat BigKnifeCriDmg = new SecValueFloat();
        BigKnifeCriDmg.Value = getFloat() * 0.01f;
        data.vStatFloat.Add(DefineEnum.HeroStatType.BigKnifeCriDmg, BigKnifeCriDmg);
        HDModel.SecValueInt64 BigKnifeCriPerDmg = new SecValueInt64(5f);
        BigKnifeCriPerDmg.Value = getInt();
        data.vStatInt.Add(DefineEnum.HeroStatType.BigKnifeCriPer, BigKnifeCriPerDmg);


        mData.Add(data);
    }
}
