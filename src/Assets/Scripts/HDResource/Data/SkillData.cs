/*
 * Loads the "Skill_Des" table into a list of HeroSkillInfo in row order. For each row it also
 * appends a HeroSkillData carrying the same skill index to DataManager's m_vHeroSkillData, so that
 * list gains one entry per row in the same order.
 */
using System.Collections.Generic;

public class SkillData : HDDataFile
{
    List<DefineStruct.HeroSkillInfo> mData;


    //배열 index 번호로 접근한다.
    public SkillData()
        : base("Skill_Des")
    {
        mData = new List<DefineStruct.HeroSkillInfo>();

        LoadAll();
    }

    #region 겟 데이터

    public DefineStruct.HeroSkillInfo GetData(int Index)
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
        DefineStruct.HeroSkillInfo heroSkillInfo = new DefineStruct.HeroSkillInfo();
        // Ints and strings are read in the table's column order, so this sequence must match the
        // table layout.
        heroSkillInfo.nSkillIndex = getInt();
        heroSkillInfo.strSkillName = getString();
        heroSkillInfo.strSkillText = getString();
        heroSkillInfo.strSkillNextText = getString();
        heroSkillInfo.nSkillType = getInt();
        heroSkillInfo.strSkillUnlockText = getString();
        heroSkillInfo.nSkillUnlockType = getInt();
        heroSkillInfo.nSkillUnlockCondition = getInt();

        mData.Add(heroSkillInfo);

        // Only the index is set here, and the other HeroSkillData fields keep their default
        // values.
        DefineStruct.HeroSkillData heroSkillData = new DefineStruct.HeroSkillData();
        heroSkillData.nIndex = heroSkillInfo.nSkillIndex;
        DataManager.instance.m_vHeroSkillData.Add(heroSkillData);
    }
    #endregion


}
