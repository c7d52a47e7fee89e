/*
 * Computes the hero's combat stats and attack damage for DataManager, works out which artifact
 * bonuses apply against a given monster, and sets up object pools and the currency and wave
 * labels. HeroStatRefresh writes level-table values into mHeroObject.Stat, and GetStatLongValue
 * later reads most of those stored values back as its base. So after a level change the refresh
 * has to run before stats are read. Most integer stats start from a base plus the flat ability of
 * one equipped item, then grow by a percentage summed from pets, conquerors, equipment, artifacts,
 * costumes and active skills. GetDamage combines attack with a critical roll, and the artifact
 * lookups are keyed on the monster's boss flag, its attribute and a map index taken from
 * m_nNowWave.
 */
using UnityEngine;
using HDBackendBase;
using HDModel;
using System.Numerics;
using MilaNia;

public partial class DataManager : MonoBehaviour
{
    /// <summary>
    /// Returns an integer stat. Att, Hp, Def, KnifeAtt and BigKnifeAtt add one equipped item's flat
    /// ability to a base, then raise that sum by fAbilityValue percent. Dex, Heal, CriPer,
    /// DoubleAtt, KnifeCriPer and BigKnifeCriPer return the stored stat as it is. Types with no
    /// case, such as the crit damage types read by GetStatFloatValue, return 0. monsterObject only
    /// affects the cases that call GetArtifactValue, and null adds no artifact bonus.
    /// </summary>
    public long GetStatLongValue(DefineEnum.HeroStatType statType, MonsterObject monsterObject = null)
    {
        // Holds the flat sum: the base value plus the equipment's fixed ability. The percentage is
        // applied to it only at the end of each case.
        long resultValue = 0;
        // Collects percentage points, not a multiplier. A total of 0 leaves resultValue unchanged,
        // 25 raises it by a quarter, and a negative total lowers it.
        float fAbilityValue = 0;

        switch (statType)
        {
            case DefineEnum.HeroStatType.Att:
                {
                    // The base is the level-table value that HeroStatRefresh stores in Stat.sAtt,
                    // which carries no bonuses. So every bonus below is applied fresh on each read
                    // and never compounds.
                    resultValue = mHeroObject.Stat.sAtt.Value;
                    resultValue += vEquipUseStorage[DefineEnum.EquipType.WeaponL].sFixedAbility.Value;
                    // Each of the two pet slots adds its special ability only when its ability
                    // type matches this stat. When both pets match, both values are added.
                    if (vPetUseStorage[DefineEnum.PetType.Grounder].eAbilityType == DefineEnum.PetAbilityType.Atk)
                    {
                        fAbilityValue += vPetUseStorage[DefineEnum.PetType.Grounder].sFixedSpecialAbility.Value;
                    }

                    if (vPetUseStorage[DefineEnum.PetType.Flyer].eAbilityType == DefineEnum.PetAbilityType.Atk)
                    {
                        fAbilityValue += vPetUseStorage[DefineEnum.PetType.Flyer].sFixedSpecialAbility.Value;
                    }

                    // Each boosted stat reads one conqueror entry: Att uses Magician, Hp uses
                    // Angel, Def uses Warrior, KnifeAtt uses Rogue and BigKnifeAtt uses Gunner.
                    fAbilityValue += m_vConquerorDataList[DefineEnum.ConquerorType.Magician].fConquerorAbility;
                    fAbilityValue += vEquipUseStorage[DefineEnum.EquipType.WeaponL].sFixedSpecialAbility.Value;

                    // Adds both the attribute artifact and the map artifact that match
                    // monsterObject. With no monster, this adds 0.
                    fAbilityValue += GetArtifactValue(monsterObject);	// 선택적용 아티펙트

                    fAbilityValue += GetCostumeStat(DefineEnum.CostumeStatType.Att);

                    // The AttackUp skill counts only while its state is Remaining. In any other
                    // state it contributes nothing.
                    if (vSkillInfo[DefineEnum.SkillType.AttackUp].eState == DefineEnum.SkillState.Remaining)
                    {
                        // The skill levels of pets whose skill type is AttackUp are added on top
                        // of the hero's own AttackUp level.
                        int nPet = 0;
                        if (vPetUseStorage[DefineEnum.PetType.Grounder].SkillType == DefineEnum.SkillType.AttackUp)
                        {
                            nPet += (int)vPetUseStorage[DefineEnum.PetType.Grounder].sFixedsSkillLevel.Value;
                        }
                        if (vPetUseStorage[DefineEnum.PetType.Flyer].SkillType == DefineEnum.SkillType.AttackUp)
                        {
                            nPet += (int)vPetUseStorage[DefineEnum.PetType.Flyer].sFixedsSkillLevel.Value;
                        }

                        // The table is indexed by a zero-based level, hence the minus 1. The
                        // result has 100 subtracted, so a table value of 100 adds nothing and 130
                        // adds 30 points. Example: sNowLevel 5 with one matching pet at skill
                        // level 2 reads index 5 - 1 + 2 = 6.
                        fAbilityValue += mSkillUpdateData.GetData(DefineEnum.SkillType.AttackUp, vSkillInfo[DefineEnum.SkillType.AttackUp].sNowLevel.Value - 1 + nPet).nSkillAbility - 100;
                    }

                    // Example: an sAtt of 1000 plus a weapon's 200 gives 1200. A bonus total of 25
                    // adds (long)(1200 * 25 * 0.01f) = 300, so 1500 is returned. The cast to long
                    // drops any fraction toward zero.
                    resultValue += (long)(resultValue * fAbilityValue * 0.01f);

                    return resultValue;
                }
            case DefineEnum.HeroStatType.Hp:
                {
                    // Hp takes its base straight from the level table instead of Stat.sHpMax.
                    // HeroStatRefresh stores this method's full Hp result in sHpMax, so reading
                    // that back would stack the bonuses again on every refresh.
                    resultValue = GetHeroStatToLevel(DefineEnum.HeroStatType.Hp);
                    // Hp draws its flat bonus from the Jacket slot, while Att uses WeaponL and Def
                    // uses Head.
                    resultValue += vEquipUseStorage[DefineEnum.EquipType.Jacket].sFixedAbility.Value;
                    if (vPetUseStorage[DefineEnum.PetType.Grounder].eAbilityType == DefineEnum.PetAbilityType.Hp)
                    {
                        fAbilityValue += vPetUseStorage[DefineEnum.PetType.Grounder].sFixedSpecialAbility.Value;
                    }
                    if (vPetUseStorage[DefineEnum.PetType.Flyer].eAbilityType == DefineEnum.PetAbilityType.Hp)
                    {
                        fAbilityValue += vPetUseStorage[DefineEnum.PetType.Flyer].sFixedSpecialAbility.Value;
                    }

                    // Hp's percentage comes only from pets, the Angel conqueror, the jacket and
                    // the costume. It has no artifact or skill term.
                    fAbilityValue += m_vConquerorDataList[DefineEnum.ConquerorType.Angel].fConquerorAbility;
                    fAbilityValue += vEquipUseStorage[DefineEnum.EquipType.Jacket].sFixedSpecialAbility.Value;

                    fAbilityValue += GetCostumeStat(DefineEnum.CostumeStatType.Hp);
                    resultValue += (long)(resultValue * fAbilityValue * 0.01f);

                    return resultValue;
                }
            case DefineEnum.HeroStatType.Def:
                {
                    // Def reads the unboosted level value that HeroStatRefresh stored in
                    // Stat.sDef, then adds the Head item's flat ability.
                    resultValue = mHeroObject.Stat.sDef.Value;
                    resultValue += vEquipUseStorage[DefineEnum.EquipType.Head].sFixedAbility.Value;
                    if (vPetUseStorage[DefineEnum.PetType.Grounder].eAbilityType == DefineEnum.PetAbilityType.Def)
                    {
                        fAbilityValue += vPetUseStorage[DefineEnum.PetType.Grounder].sFixedSpecialAbility.Value;
                    }
                    if (vPetUseStorage[DefineEnum.PetType.Flyer].eAbilityType == DefineEnum.PetAbilityType.Def)
                    {
                        fAbilityValue += vPetUseStorage[DefineEnum.PetType.Flyer].sFixedSpecialAbility.Value;
                    }

                    fAbilityValue += m_vConquerorDataList[DefineEnum.ConquerorType.Warrior].fConquerorAbility;
                    fAbilityValue += vEquipUseStorage[DefineEnum.EquipType.Head].sFixedSpecialAbility.Value;
                    // Def's percentage comes from pets, the Warrior conqueror, the head item and
                    // the costume, with no artifact or skill term.
                    fAbilityValue += GetCostumeStat(DefineEnum.CostumeStatType.Def);

                    resultValue += (long)(resultValue * fAbilityValue * 0.01f);

                    return resultValue;
                }
            case DefineEnum.HeroStatType.Dex:
                {
                    // Dex, Heal, CriPer and DoubleAtt return the stored level-table values with no
                    // equipment, pet or percentage bonus.
                    return mHeroObject.Stat.sDex.Value;
                }
            case DefineEnum.HeroStatType.Heal:
                {
                    return mHeroObject.Stat.sRecovery.Value;
                }
            case DefineEnum.HeroStatType.CriPer:
                {
                    return mHeroObject.Stat.sCriticalPercent.Value;
                }
            case DefineEnum.HeroStatType.DoubleAtt:
                {
                    return mHeroObject.Stat.sDoubleAttackPercent.Value;
                }
            case DefineEnum.HeroStatType.KnifeAtt:
                {
                    // KnifeAtt takes its flat bonus from the WeaponR slot. Its percentage has pet,
                    // Rogue conqueror, weapon, artifact and KnifeOfAnger skill terms, but no
                    // costume term.
                    resultValue = mHeroObject.Stat.sKnifeAttack.Value;
                    resultValue += vEquipUseStorage[DefineEnum.EquipType.WeaponR].sFixedAbility.Value;
                    if (vPetUseStorage[DefineEnum.PetType.Grounder].eAbilityType == DefineEnum.PetAbilityType.KnifeAtt)
                    {
                        fAbilityValue += vPetUseStorage[DefineEnum.PetType.Grounder].sFixedSpecialAbility.Value;
                    }
                    if (vPetUseStorage[DefineEnum.PetType.Flyer].eAbilityType == DefineEnum.PetAbilityType.KnifeAtt)
                    {
                        fAbilityValue += vPetUseStorage[DefineEnum.PetType.Flyer].sFixedSpecialAbility.Value;
                    }

                    fAbilityValue += m_vConquerorDataList[DefineEnum.ConquerorType.Rogue].fConquerorAbility;
                    fAbilityValue += vEquipUseStorage[DefineEnum.EquipType.WeaponR].sFixedSpecialAbility.Value;

                    fAbilityValue += GetArtifactValue(monsterObject);	// 선택적용 아티펙트

                    // This follows the same rule as AttackUp but is keyed on KnifeOfAnger: it
                    // counts only while Remaining, and matching pets add their skill levels.
                    if (vSkillInfo[DefineEnum.SkillType.KnifeOfAnger].eState == DefineEnum.SkillState.Remaining)
                    {
                        int nPetSkill = 0;
                        if (vPetUseStorage[DefineEnum.PetType.Grounder].SkillType == DefineEnum.SkillType.KnifeOfAnger)
                        {
                            nPetSkill += (int)vPetUseStorage[DefineEnum.PetType.Grounder].sFixedsSkillLevel.Value;
                        }
                        if (vPetUseStorage[DefineEnum.PetType.Flyer].SkillType == DefineEnum.SkillType.KnifeOfAnger)
                        {
                            nPetSkill += (int)vPetUseStorage[DefineEnum.PetType.Flyer].sFixedsSkillLevel.Value;
                        }

                        // The lookup uses a zero-based index and subtracts 100 from the result, as
                        // in the Att case. A table value below 100 therefore lowers the knife
                        // attack.
                        fAbilityValue += mSkillUpdateData.GetData(DefineEnum.SkillType.KnifeOfAnger, vSkillInfo[DefineEnum.SkillType.KnifeOfAnger].sNowLevel.Value - 1 + nPetSkill).nSkillAbility - 100;
                    }

                    resultValue += (long)(resultValue * fAbilityValue * 0.01f);

                    return resultValue;
                }
            case DefineEnum.HeroStatType.KnifeCriPer:
                {
                    return mHeroObject.Stat.sKnifeCriticalPercent.Value;
                }
            case DefineEnum.HeroStatType.BigKnifeAtt:
                {
                    // BigKnifeAtt takes its flat bonus from the Knife equipment slot. Its
                    // percentage has pet, Gunner conqueror, knife item and artifact terms, with no
                    // skill or costume term.
                    resultValue = mHeroObject.Stat.sBigKnifeAttack.Value;
                    resultValue += vEquipUseStorage[DefineEnum.EquipType.Knife].sFixedAbility.Value;
                    if (vPetUseStorage[DefineEnum.PetType.Grounder].eAbilityType == DefineEnum.PetAbilityType.BigKnifeAtt)
                    {
                        fAbilityValue += vPetUseStorage[DefineEnum.PetType.Grounder].sFixedSpecialAbility.Value;
                    }
                    if (vPetUseStorage[DefineEnum.PetType.Flyer].eAbilityType == DefineEnum.PetAbilityType.BigKnifeAtt)
                    {
                        fAbilityValue += vPetUseStorage[DefineEnum.PetType.Flyer].sFixedSpecialAbility.Value;
                    }

                    fAbilityValue += m_vConquerorDataList[DefineEnum.ConquerorType.Gunner].fConquerorAbility;
                    fAbilityValue += vEquipUseStorage[DefineEnum.EquipType.Knife].sFixedSpecialAbility.Value;

                    fAbilityValue += GetArtifactValue(monsterObject);	// 선택적용 아티펙트

                    resultValue += (long)(resultValue * fAbilityValue * 0.01f);

                    return resultValue;
                }
            case DefineEnum.HeroStatType.BigKnifeCriPer:
                {
                    return (long)mHeroObject.Stat.sBigKnifeCriticalPercent;
                }
        }

        // Reached for any stat type that has no case above.
        return 0;
    }
    /// <summary>
    /// Returns the crit damage stats as percentages. Only CriDmg gets extra bonuses; the knife
    /// variants return their stored level-table values.
    /// </summary>
    public float GetStatFloatValue(DefineEnum.HeroStatType statType, MonsterObject monsterObject = null)
    {
        switch (statType)
        {
            case DefineEnum.HeroStatType.CriDmg:
                {
                    // Starts from the stored level-table crit damage, then adds the costume Cri
                    // stat and, while CriticalUp is Remaining, the skill value.
                    float fResult = mHeroObject.Stat.sCriticalDamage.Value;
                    fResult += GetCostumeStat(DefineEnum.CostumeStatType.Cri);
                    if (vSkillInfo[DefineEnum.SkillType.CriticalUp].eState == DefineEnum.SkillState.Remaining)
                    {
                        // Unlike the attack skills, the table value is added whole, with no minus
                        // 100 and no pet skill levels. Example: a base of 150, a costume bonus of
                        // 10 and a table value of 20 give 180.
                        fResult += mSkillUpdateData.GetData(DefineEnum.SkillType.CriticalUp, vSkillInfo[DefineEnum.SkillType.CriticalUp].sNowLevel.Value - 1).nSkillAbility;
                    }

                    return fResult;
                }
            case DefineEnum.HeroStatType.KnifeCriDmg:
                {
                    return mHeroObject.Stat.sKnifeCriticalDamage.Value;
                }
            case DefineEnum.HeroStatType.BigKnifeCriDmg:
                {
                    return mHeroObject.Stat.sBigKnifeCriticalDamage.Value;
                }
        }

        // Any type without a float case, such as Att, returns 0.
        return 0;
    }
    /// <summary>
    /// Picks the single artifact that applies to a purpose and a monster. Attack purposes choose by
    /// map index and boss flag; other purposes choose by the monster's attribute and boss flag. An
    /// owned artifact (nLevel not 0) is returned as its type, and one at level 0 returns the value
    /// -1 cast to the enum. None is returned when no branch matches, including a non-Attack purpose
    /// with a null monster.
    /// </summary>
    public DefineEnum.ArtifactType GetUseArtifactType(MonsterObject monsterObject, DefineEnum.ArtifactPurposeType pType)
    {
        if (pType == DefineEnum.ArtifactPurposeType.Attack)
        {
            // With the Attack purpose, a null monster is handled as a normal, non-boss monster.
            if (monsterObject == null)
            {
                // Integer division groups waves into worlds of StagePerWorld waves each, and % 10
                // cycles through the ten map artifacts. If StagePerWorld were 10, waves 1 to 10
                // give 0 (Map1), wave 25 gives 24 / 10 = 2 (Map3), and wave 101 gives 100 / 10 %
                // 10 = 0 (Map1 again).
                switch ((m_nNowWave - 1) / CommonHeader.StagePerWorld % 10)
                {
                    case 0:
                        // Level 0 means the artifact is not held. That case returns -1, which
                        // callers can tell apart from the None returned when nothing matched.
                        return mArtifactDataList[DefineEnum.ArtifactType.Map1NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map1NormalMonAttack;
                    case 1:
                        return mArtifactDataList[DefineEnum.ArtifactType.Map2NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map2NormalMonAttack;
                    case 2:
                        return mArtifactDataList[DefineEnum.ArtifactType.Map3NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map3NormalMonAttack;
                    case 3:
                        return mArtifactDataList[DefineEnum.ArtifactType.Map4NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map4NormalMonAttack;
                    case 4:
                        return mArtifactDataList[DefineEnum.ArtifactType.Map5NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map5NormalMonAttack;
                    case 5:
                        return mArtifactDataList[DefineEnum.ArtifactType.Map6NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map6NormalMonAttack;
                    case 6:
                        return mArtifactDataList[DefineEnum.ArtifactType.Map7NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map7NormalMonAttack;
                    case 7:
                        return mArtifactDataList[DefineEnum.ArtifactType.Map8NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map8NormalMonAttack;
                    case 8:
                        return mArtifactDataList[DefineEnum.ArtifactType.Map9NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map9NormalMonAttack;
                    case 9:
                        return mArtifactDataList[DefineEnum.ArtifactType.Map10NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map10NormalMonAttack;
                }
            }
            else
            {
                // A boss monster selects from the boss map artifacts, using the same wave-based
                // index as the null-monster branch.
                if (monsterObject.bBossMonsterFlag)
                {
                    switch ((m_nNowWave - 1) / CommonHeader.StagePerWorld % 10)
                    {
                        case 0:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map1BossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map1BossMonAttack;
                        case 1:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map2BossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map2BossMonAttack;
                        case 2:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map3BossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map3BossMonAttack;
                        case 3:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map4BossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map4BossMonAttack;
                        case 4:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map5BossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map5BossMonAttack;
                        case 5:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map6BossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map6BossMonAttack;
                        case 6:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map7BossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map7BossMonAttack;
                        case 7:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map8BossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map8BossMonAttack;
                        case 8:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map9BossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map9BossMonAttack;
                        case 9:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map10BossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map10BossMonAttack;
                    }
                }
                else
                {
                    // A non-boss monster uses the same normal map artifacts as the null-monster
                    // branch above.
                    switch ((m_nNowWave - 1) / CommonHeader.StagePerWorld % 10)
                    {
                        case 0:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map1NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map1NormalMonAttack;
                        case 1:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map2NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map2NormalMonAttack;
                        case 2:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map3NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map3NormalMonAttack;
                        case 3:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map4NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map4NormalMonAttack;
                        case 4:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map5NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map5NormalMonAttack;
                        case 5:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map6NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map6NormalMonAttack;
                        case 6:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map7NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map7NormalMonAttack;
                        case 7:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map8NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map8NormalMonAttack;
                        case 8:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map9NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map9NormalMonAttack;
                        case 9:
                            return mArtifactDataList[DefineEnum.ArtifactType.Map10NormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.Map10NormalMonAttack;
                    }
                }
            }
        }
        else
        {
            // Non-Attack purposes need a monster, because the choice depends on its attribute. A
            // null monster falls through to None.
            if (monsterObject != null)
            {
                if (monsterObject.bBossMonsterFlag)
                {
                    // An attribute outside the seven listed falls out of the switch and returns
                    // None.
                    switch (monsterObject.mAttributeType)
                    {
                        case DefineEnum.AttributeType.Neutral:
                            return mArtifactDataList[DefineEnum.ArtifactType.NeutralBossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.NeutralBossMonAttack;
                        case DefineEnum.AttributeType.Fire:
                            return mArtifactDataList[DefineEnum.ArtifactType.FireBossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.FireBossMonAttack;
                        case DefineEnum.AttributeType.Water:
                            return mArtifactDataList[DefineEnum.ArtifactType.WaterBossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.WaterBossMonAttack;
                        case DefineEnum.AttributeType.Grass:
                            return mArtifactDataList[DefineEnum.ArtifactType.GrassBossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.GrassBossMonAttack;
                        case DefineEnum.AttributeType.Electric:
                            return mArtifactDataList[DefineEnum.ArtifactType.ElectricBossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.ElectricBossMonAttack;
                        case DefineEnum.AttributeType.Dark:
                            return mArtifactDataList[DefineEnum.ArtifactType.DarkBossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.DarkBossMonAttack;
                        case DefineEnum.AttributeType.Light:
                            return mArtifactDataList[DefineEnum.ArtifactType.LightBossMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.LightBossMonAttack;
                    }
                }
                else
                {
                    switch (monsterObject.mAttributeType)
                    {
                        case DefineEnum.AttributeType.Neutral:
                            return mArtifactDataList[DefineEnum.ArtifactType.NeutralNormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.NeutralNormalMonAttack;
                        case DefineEnum.AttributeType.Fire:
                            return mArtifactDataList[DefineEnum.ArtifactType.FireNormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.FireNormalMonAttack;
                        case DefineEnum.AttributeType.Water:
                            return mArtifactDataList[DefineEnum.ArtifactType.WaterNormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.WaterNormalMonAttack;
                        case DefineEnum.AttributeType.Grass:
                            return mArtifactDataList[DefineEnum.ArtifactType.GrassNormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.GrassNormalMonAttack;
                        case DefineEnum.AttributeType.Electric:
                            return mArtifactDataList[DefineEnum.ArtifactType.ElectricNormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.ElectricNormalMonAttack;
                        case DefineEnum.AttributeType.Dark:
                            return mArtifactDataList[DefineEnum.ArtifactType.DarkNormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.DarkNormalMonAttack;
                        case DefineEnum.AttributeType.Light:
                            return mArtifactDataList[DefineEnum.ArtifactType.LightNormalMonAttack].nLevel == 0 ? (DefineEnum.ArtifactType)(-1) : DefineEnum.ArtifactType.LightNormalMonAttack;
                    }
                }
            }
        }

        return DefineEnum.ArtifactType.None;
    }
    /// <summary>
    /// Returns the total artifact percentage against a monster. It adds the attribute artifact and
    /// the map artifact from either the boss or the normal family, reading fAbilityValue without
    /// checking nLevel. A null monster returns 0, which is why the stat methods can pass their
    /// optional monster straight through. Example: a boss with the Fire attribute, a
    /// FireBossMonAttack value of 5 and a Map3BossMonAttack value of 8 gives 13.
    /// </summary>
    public float GetArtifactValue(MonsterObject monsterObject)
    {
        float fResultValue = 0f;

        if (monsterObject == null)
        {
            return fResultValue;
        }

        // Boss monsters use only boss-family artifacts for both the attribute and the map term.
        // Normal monsters use only normal-family artifacts.
        if (monsterObject.bBossMonsterFlag == true)
        {
            // The attribute term comes first. An attribute with no case adds nothing here, but the
            // map term below still applies.
            switch (monsterObject.mAttributeType)
            {
                case DefineEnum.AttributeType.Neutral:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.NeutralBossMonAttack].fAbilityValue;
                        break;
                    }
                case DefineEnum.AttributeType.Fire:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.FireBossMonAttack].fAbilityValue;
                        break;
                    }
                case DefineEnum.AttributeType.Water:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.WaterBossMonAttack].fAbilityValue;
                        break;
                    }
                case DefineEnum.AttributeType.Grass:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.GrassBossMonAttack].fAbilityValue;
                        break;
                    }
                case DefineEnum.AttributeType.Electric:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.ElectricBossMonAttack].fAbilityValue;
                        break;
                    }
                case DefineEnum.AttributeType.Dark:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.DarkBossMonAttack].fAbilityValue;
                        break;
                    }
                case DefineEnum.AttributeType.Light:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.LightBossMonAttack].fAbilityValue;
                        break;
                    }
            }

            // Uses the same wave-to-map index as GetUseArtifactType, so both methods agree on
            // which map artifact belongs to the current wave.
            switch ((m_nNowWave - 1) / CommonHeader.StagePerWorld % 10)
            {
                case 0:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map1BossMonAttack].fAbilityValue;
                        break;
                    }
                case 1:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map2BossMonAttack].fAbilityValue;
                        break;
                    }
                case 2:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map3BossMonAttack].fAbilityValue;
                        break;
                    }
                case 3:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map4BossMonAttack].fAbilityValue;
                        break;
                    }
                case 4:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map5BossMonAttack].fAbilityValue;
                        break;
                    }
                case 5:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map6BossMonAttack].fAbilityValue;
                        break;
                    }
                case 6:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map7BossMonAttack].fAbilityValue;
                        break;
                    }
                case 7:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map8BossMonAttack].fAbilityValue;
                        break;
                    }
                case 8:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map9BossMonAttack].fAbilityValue;
                        break;
                    }
                case 9:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map10BossMonAttack].fAbilityValue;
                        break;
                    }
            }
        }
        else
        {
            // For normal monsters the attribute term is picked in the same way, from the
            // normal-family artifacts.
            switch (monsterObject.mAttributeType)
            {
                case DefineEnum.AttributeType.Neutral:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.NeutralNormalMonAttack].fAbilityValue;
                        break;
                    }
                case DefineEnum.AttributeType.Fire:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.FireNormalMonAttack].fAbilityValue;
                        break;
                    }
                case DefineEnum.AttributeType.Water:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.WaterNormalMonAttack].fAbilityValue;
                        break;
                    }
                case DefineEnum.AttributeType.Grass:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.GrassNormalMonAttack].fAbilityValue;
                        break;
                    }
                case DefineEnum.AttributeType.Electric:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.ElectricNormalMonAttack].fAbilityValue;
                        break;
                    }
                case DefineEnum.AttributeType.Dark:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.DarkNormalMonAttack].fAbilityValue;
                        break;
                    }
                case DefineEnum.AttributeType.Light:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.LightNormalMonAttack].fAbilityValue;
                        break;
                    }
            }

            // The map term for normal monsters uses the same wave index as the boss branch, from
            // the normal-family artifacts.
            switch ((m_nNowWave - 1) / CommonHeader.StagePerWorld % 10)
            {
                case 0:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map1NormalMonAttack].fAbilityValue;
                        break;
                    }
                case 1:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map2NormalMonAttack].fAbilityValue;
                        break;
                    }
                case 2:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map3NormalMonAttack].fAbilityValue;
                        break;
                    }
                case 3:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map4NormalMonAttack].fAbilityValue;
                        break;
                    }
                case 4:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map5NormalMonAttack].fAbilityValue;
                        break;
                    }
                case 5:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map6NormalMonAttack].fAbilityValue;
                        break;
                    }
                case 6:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map7NormalMonAttack].fAbilityValue;
                        break;
                    }
                case 7:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map8NormalMonAttack].fAbilityValue;
                        break;
                    }
                case 8:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map9NormalMonAttack].fAbilityValue;
                        break;
                    }
                case 9:
                    {
                        fResultValue += mArtifactDataList[DefineEnum.ArtifactType.Map10NormalMonAttack].fAbilityValue;
                        break;
                    }
            }
        }

        // This is a sum of percentage points. The callers add it into their fAbilityValue before
        // the single percentage step.
        return fResultValue;
    }
    /// <summary>
    /// Sets every hero stat level back to 1. Each index is cast to HeroStatType as the key, which
    /// relies on the keys running from 0 to Count - 1. mHeroObject.Stat only changes in
    /// HeroStatRefresh, so that must be called afterwards for the stats to reflect the reset.
    /// </summary>
    public void HeroStatReset()
    {
        for (int i = 0; i < vHeroLevel.Count; ++i)
        {
            // Writes through Value on the existing entry rather than replacing it.
            vHeroLevel[(DefineEnum.HeroStatType)i].Value = 1;
        }
    }
    /// <summary>
    /// Copies the level-table values into mHeroObject.Stat. sHpMax is the one stat stored with its
    /// bonuses already applied. When AllRefresh is true, current HP is refilled to the new max;
    /// when false, current HP is kept. For example, 300 HP stays 300 when the max rises from 1000
    /// to 1200.
    /// </summary>
    public void HeroStatRefresh(bool AllRefresh = true)
    {
        mHeroObject.Stat.sAtt.Value = GetHeroStatToLevel(DefineEnum.HeroStatType.Att);
        // sHpMax has to be set before the copy below, or current HP would be refilled to the old
        // maximum.
        mHeroObject.Stat.sHpMax.Value = GetStatLongValue(DefineEnum.HeroStatType.Hp);

        if (AllRefresh == true)
        {
            mHeroObject.Stat.sHp.Value = mHeroObject.Stat.sHpMax.Value;
        }

        mHeroObject.Stat.sDef.Value = GetHeroStatToLevel(DefineEnum.HeroStatType.Def);

        // The crit damage stats use the float level lookup, while the percent and attack stats use
        // the integer one.
        mHeroObject.Stat.sCriticalDamage.Value = GetHeroStatToLevelFloat(DefineEnum.HeroStatType.CriDmg);
        mHeroObject.Stat.sCriticalPercent.Value = GetHeroStatToLevel(DefineEnum.HeroStatType.CriPer);
        mHeroObject.Stat.sDoubleAttackPercent.Value = GetHeroStatToLevel(DefineEnum.HeroStatType.DoubleAtt);

        mHeroObject.Stat.sKnifeAttack.Value = GetHeroStatToLevel(DefineEnum.HeroStatType.KnifeAtt);
        mHeroObject.Stat.sKnifeCriticalDamage.Value = GetHeroStatToLevelFloat(DefineEnum.HeroStatType.KnifeCriDmg);
        mHeroObject.Stat.sKnifeCriticalPercent.Value = GetHeroStatToLevel(DefineEnum.HeroStatType.KnifeCriPer);

        mHeroObject.Stat.sBigKnifeAttack.Value = GetHeroStatToLevel(DefineEnum.HeroStatType.BigKnifeAtt);
        mHeroObject.Stat.sBigKnifeCriticalDamage.Value = GetHeroStatToLevelFloat(DefineEnum.HeroStatType.BigKnifeCriDmg);
        mHeroObject.Stat.sBigKnifeCriticalPercent.Value = GetHeroStatToLevel(DefineEnum.HeroStatType.BigKnifeCriPer);

        mHeroObject.Stat.sRecovery.Value = GetHeroStatToLevel(DefineEnum.HeroStatType.Heal);
        mHeroObject.Stat.sDex.Value = GetHeroStatToLevel(DefineEnum.HeroStatType.Dex);
        switch (eGameMode)
        {
            case DefineEnum.GameMode.Single:
                break;
            case DefineEnum.GameMode.Infinite:
                break;
            case DefineEnum.GameMode.Boss:
                break;
        }

        // Runs after both max and current HP are final, so it sees the refreshed values.
        mHeroObject.HpRefresh();
    }

    /// <summary>
    /// Rolls a critical hit and returns attack damage against monObject. As a side effect it stores
    /// the roll in mHeroIsCritical, so callers can read whether this hit was critical after the
    /// call.
    /// </summary>
    public long GetDamage(MonsterObject monObject)
    {
        // The int overload of Random.Range returns 0 to 99. With a CriPer of 30, 30 of the 100
        // outcomes are below it, giving a 30 percent chance. A CriPer of 100 or more always crits,
        // and 0 or less never does.
        mHeroIsCritical = Random.Range(0, 100) < GetStatLongValue(DefineEnum.HeroStatType.CriPer);
        float fcriticalDamage = GetStatFloatValue(DefineEnum.HeroStatType.CriDmg);

        // Passing the monster lets the artifact bonus that matches it count toward attack.
        long resultAttackValue = GetStatLongValue(DefineEnum.HeroStatType.Att, monObject);
        // A critical hit adds crit damage as a percentage of attack. Example: an attack of 1500
        // with a crit damage of 150 gives 1500 + 2250 = 3750, and a normal hit stays 1500.
        long result = (mHeroIsCritical) ? resultAttackValue + (long)(resultAttackValue * fcriticalDamage * 0.01f) : resultAttackValue;
        return result;
    }

    /// <summary>
    /// Writes gold, magic stone and wave counts into their labels. CountUILabel is indexed by the
    /// enum cast to int, so the array order must match GameCountUIType. Both currency labels use
    /// GoldFormat.
    /// </summary>
    public void GameUICountLabelInit()
    {
        CountUILabel[(int)DefineEnum.GameCountUIType.GOLD].text = string.Format(GoldFormat, sGold.Value);
        CountUILabel[(int)DefineEnum.GameCountUIType.MAGICSTONE].text = string.Format(GoldFormat, sMagicStone.Value);
        // The wave label shows the raw m_nNowWave, the same counter the artifact lookups use for
        // their map index.
        CountUILabel[(int)DefineEnum.GameCountUIType.WAVE].text = m_nNowWave.ToString();
    }

    /// <summary>
    /// Builds a new object pool for each missile, effect, coin and ticket type, giving each a
    /// prefab path, a parent transform and a count. GM.CharacterParent, GM.MissileParent and
    /// CoinParent must already exist, or these calls fail. Calling this again replaces the pool
    /// references held in these fields.
    /// </summary>
    public void StorageInitialize()
    {
        // The fireball and archer arrow pools hang under the character parent; the later missile
        // and effect pools use the missile parent.
        vFireBallMissileStorage = new HDStorageObject<FireBallMissile>();
        vFireBallMissileStorage.Initialize("Prefab/Object/FireBall", GM.CharacterParent.transform, 5);
        vArcherArrowStorage = new HDStorageObject<ArcherArrowMissile>();
        vArcherArrowStorage.Initialize("Prefab/Object/ArcherMissile", GM.CharacterParent.transform, 5);

        vSuperKnifeStorage = new HDStorageObject<SuperKnifeObject>();
        vSuperKnifeStorage.Initialize("Prefab/Object/SuperKnifeObject", GM.MissileParent.transform, 10);
        vFlyBloodStorage = new HDStorageObject<FlyBloodObject>();
        vFlyBloodStorage.Initialize("Prefab/Object/FlyBloodObject", GM.MissileParent.transform, 30);

        // The three coin pools each get a count of 100 under CoinParent, and the ticket pool gets
        // 3.
        vCoinStorage = new HDStorageObject<CoinObject>();
        vCoinStorage.Initialize("Prefab/Object/CoinObject", CoinParent, 100);
        vBlackGoldStorage = new HDStorageObject<BlackGoldObject>();
        vBlackGoldStorage.Initialize("Prefab/Object/BlackGoldObject", CoinParent, 100);
        vBonusCoinStorage = new HDStorageObject<CoinObject>();
        vBonusCoinStorage.Initialize("Prefab/Object/BonusCoinObject", CoinParent, 100);
        vTicketStorage = new HDStorageObject<TicketObject>();
        vTicketStorage.Initialize("Prefab/Object/TicketObject", CoinParent.transform, 3);

        vFireBombStorage = new HDStorageObject<FireBombObject>();
        vFireBombStorage.Initialize("Prefab/Object/FireBombObject", GM.MissileParent.transform, 5);
        vIceBombStorage = new HDStorageObject<IceBombObject>();
        vIceBombStorage.Initialize("Prefab/Object/IceBombObject", GM.MissileParent.transform, 5);
        vEquipFlyStorage = new HDStorageObject<EquipObject>();
        vEquipFlyStorage.Initialize("Prefab/Object/EquipObject", GM.MissileParent.transform, 5);

        // Knife objects and sub-hero missiles each get a count of 30 under the missile parent, the
        // same as the blood effects.
        vKnifeStorage = new HDStorageObject<KnifeObject>();
        vKnifeStorage.Initialize("Prefab/Object/KnifeObject", GM.MissileParent.transform, 30);

        vSubMissileStorage = new HDStorageObject<SubHeroMissileObject>();
        vSubMissileStorage.Initialize("Prefab/Missile/SubMissile", GM.MissileParent.transform, 30);
    }
}
