/*
 * Loads the "MonsterUpgrade" table as level bands, each keyed by its upper bound nLevel. Each band
 * holds per-level stat values, a min/max gold range, and attack and HP revision figures. The
 * getters sum a value band by band up to a level, so rows must be in ascending nLevel order. For
 * Att and Hp, GetDataInt also sums the revision over the same levels and raises the total by that
 * many percent.
 */
using UnityEngine;
using System.Collections.Generic;
using HDModel;

public class MonsterUpgradeData : HDDataFile
{
    private BetterList<DefineStruct.MonUpgradeData> mData;

    public MonsterUpgradeData() : base("MonsterUpgrade")
    {
        mData = new BetterList<DefineStruct.MonUpgradeData>();
        LoadAll();
    }

    public DefineStruct.MonUpgradeData GetData(int Index)
    {
        return mData[Index];
    }

    /// <summary>
    /// Take Att rows (nLevel 10, Att 5, AttRevision 2) and (20, Att 8, AttRevision 1) at Level 15.
    /// The value is 10*5 + 5*8 = 90 and the revision is 2*10 + 1*5 = 25. The result is 90 +
    /// (long)(90 * 25 * 0.01) = 90 + 22, with the .5 dropped, giving 112.
    /// </summary>
    public long GetDataInt(DefineEnum.HeroStatType type, long Level = 0)
    {
        long value = 0;
        int Before = 0;
        float revision = 0.0f;
        // Att and Hp each use their own revision column; every other type gets the plain banded
        // sum with no revision.
        switch (type)
        {
            case DefineEnum.HeroStatType.Att:
                {
                    for (int i = 0; i < mData.size; ++i)
                    {
                        if (mData[i].nLevel <= Level)
                        {
                            value += (mData[i].nLevel - Before) * mData[i].vStatInt[type].Value;
                            revision += mData[i].AttRevision * (mData[i].nLevel - Before);
                            Before = mData[i].nLevel;
                        }
                        else if (mData[i].nLevel > Level)
                        {
                            value += (Level - Before) * mData[i].vStatInt[type].Value;
                            // When Level equals the previous bound, this band contributes no
                            // levels, so the revision add is skipped.
                            if (Level - Before != 0)
                            {
                                revision += mData[i].AttRevision * (Level - Before);
                            }
                            // This is a break, not a return, so the revision step after the loop
                            // still runs; levels past the last bound add nothing.
                            break;
                        }
                    }

                    return value = value + (long)(value * revision * 0.01f);
                }
            case DefineEnum.HeroStatType.Hp:
                {
                    for (int i = 0; i < mData.size; ++i)
                    {
                        if (mData[i].nLevel <= Level)
                        {
                            value += (mData[i].nLevel - Before) * mData[i].vStatInt[type].Value;
                            revision += mData[i].HpRevision * (mData[i].nLevel - Before);
                            Before = mData[i].nLevel;
                        }
                        else if (mData[i].nLevel > Level)
                        {
                            value += (Level - Before) * mData[i].vStatInt[type].Value;
                            if (Level - Before != 0)
                            {
                               
                                revision += mData[i].HpRevision * (Level - Before);
                            }
                            break;
                        }
                       
                    }

                    return value = value + (long)(value * revision * 0.01f);
                }
            // CriDmg exists only in vStatFloat, so asking for it here throws KeyNotFoundException
            // once a band is visited.
            default:
                {
                    for (int i = 0; i < mData.size; ++i)
                    {
                        if (mData[i].nLevel <= Level)
                        {
                            value += (mData[i].nLevel - Before) * mData[i].vStatInt[type].Value;
                            Before = mData[i].nLevel;
                        }
                        else if (mData[i].nLevel > Level)
                        {
                            value += (Level - Before) * mData[i].vStatInt[type].Value;
                            break;
                        }
                    }
                    return value;
                }
        }
    }

    /// <summary>
    /// Plain banded sum over vStatFloat, which holds only CriDmg; any other type throws
    /// KeyNotFoundException once a band is visited.
    /// </summary>
    public float GetDataFloat(DefineEnum.HeroStatType type, long Level = 0)
    {
        float value = 0.0f;
        int Before = 0;

        for (int i = 0; i < mData.size; ++i)
        {
            if (mData[i].nLevel <= Level)
            {
                value += (mData[i].nLevel - Before) * mData[i].vStatFloat[type].Value;
                Before = mData[i].nLevel;
            }
            else if (mData[i].nLevel > Level)
            {
                value += (Level - Before) * mData[i].vStatFloat[type].Value;
                return value;
            }

        }
        return value;
    }
    /// <summary>
    /// Sums each band's per-level minimum gold. Each band's product is truncated to long before it
    /// is added, so 10 levels at 1.25 add 12, not 12.5.
    /// </summary>
    public long GetGoldMin(long Level)
    {
        long value = 0;
        int Before = 0;

        for (int i = 0; i < mData.size; ++i)
        {
            if (mData[i].nLevel <= Level)
            {
                value += (long)((mData[i].nLevel - Before) * mData[i].sGold.Min.Value);
                Before = mData[i].nLevel;
            }
            else if (mData[i].nLevel > Level)
            {
                value += (long)((Level - Before) * mData[i].sGold.Min.Value);
                return value;
            }
        }
        return value;
    }
    /// <summary>
    /// Same banded sum as GetGoldMin but using the range's Max, with the same truncation per band.
    /// </summary>
    public long GetGoldMax(long Level)
    {
        long value = 0;
        int Before = 0;

        for (int i = 0; i < mData.size; ++i)
        {
            if (mData[i].nLevel <= Level)
            {
                value += (long)((mData[i].nLevel - Before) * mData[i].sGold.Max.Value);
                Before = mData[i].nLevel;
            }
            else if (mData[i].nLevel > Level)
            {
                value += (long)((Level - Before) * mData[i].sGold.Max.Value);
                return value;
            }
        }
        return value;
    }
    protected override void readRow()
    {
        // After the skipped index, columns run: nLevel, Att, Hp, Def, CriDmg (float), CriPer, Dex,
        // gold min, gold max, AttRevision, HpRevision. Every get consumes the next column.
        getInt();// index
        DefineStruct.MonUpgradeData data = new DefineStruct.MonUpgradeData();
        data.nLevel = getInt();
        data.vStatInt = new Dictionary<DefineEnum.HeroStatType, HDModel.SecValueInt64>();
        data.vStatFloat = new Dictionary<DefineEnum.HeroStatType, HDModel.SecValueFloat>();
        data.vStatInt[DefineEnum.HeroStatType.Att] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.Att].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.Hp] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.Hp].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.Def] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.Def].Value = getInt();


        // CriDmg is stored unscaled in vStatFloat, unlike HeroData, which multiplies by 0.01.
        data.vStatFloat[DefineEnum.HeroStatType.CriDmg] = new HDModel.SecValueFloat();
        data.vStatFloat[DefineEnum.HeroStatType.CriDmg].Value = getFloat();
        data.vStatInt[DefineEnum.HeroStatType.CriPer] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.CriPer].Value = getInt();
        data.vStatInt[DefineEnum.HeroStatType.Dex] = new HDModel.SecValueInt64(5f);
        data.vStatInt[DefineEnum.HeroStatType.Dex].Value = getInt();
        // The gold range takes two consecutive floats, Min first and then Max.
        data.sGold = new DefineStruct.fMiniMax();
        data.sGold.Min.Value = getFloat();
        data.sGold.Max.Value = getFloat();
        data.AttRevision = getFloat();
        data.HpRevision = getFloat();
        mData.Add(data);
    }
}
