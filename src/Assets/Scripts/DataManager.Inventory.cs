/*
 * Manages the hero's pet and equipment inventories on shared DataManager state. vPetStorage and
 * vEquipStorage hold the owned items per type, and vPetUseStorage and vEquipUseStorage hold the
 * one item installed in each slot, with UniqueIndex -1 marking an empty slot. New equipment is
 * rolled from mEquipData rows, using a grade taken from the wave number and a tier drawn by
 * GetTier, then takes its UniqueIndex from the mUniqueIndex counter and passes through
 * EquipStatRefresh. Installing swaps item data between a storage entry and its slot and reports
 * the stat change through GM.ShowDPSChange. Disassembling removes items from the list of the
 * currently viewed type (mNowViewPet or mNowViewEquipment) and returns the amount earned.
 */
using System;
using System.Collections.Generic;
using DefineEnum;
using HDModel;
using UnityEngine;
using UnityEngine.UI;
using DefineStruct;

public partial class DataManager : MonoBehaviour
{
	/// <summary>
	/// Installs a pet into its type's slot; when first is true the stat readings and the DPS popup
	/// are skipped. An empty slot (UniqueIndex -1) receives a copy of eInfo, and that pet then
	/// leaves vPetStorage. An occupied slot swaps contents with eInfo field by field, so the
	/// previously installed pet ends up in eInfo's storage entry and the list keeps its length.
	/// </summary>
	public void InstallPet(PetType eType, PetInfo eInfo, bool first = false)
	{
		// The stat category is an offset from PetWeaponL by the pet type's numeric value, so
		// PetType order must match the StatUpdateType entries that follow PetWeaponL.
		StatUpdateType eStat = StatUpdateType.PetWeaponL + (int)eType;
		long nBefore = 0;
		long nAfter = 0;
		// The stat is read before any slot data changes, sampling only the stat that matches the
		// incoming pet's ability type; an ability type outside the five cases leaves nBefore at 0.
		if (!first)
		{
			switch (eInfo.eAbilityType)
			{
				case PetAbilityType.Att:
					nBefore = GetStatLongValue(HeroStatType.Att);
					break;
				case PetAbilityType.Hp:
					nBefore = GetStatLongValue(HeroStatType.Hp);
					break;
				case PetAbilityType.Def:
					nBefore = GetStatLongValue(HeroStatType.Def);
					break;
				case PetAbilityType.KnifeAtt:
					nBefore = GetStatLongValue(HeroStatType.KnifeAtt);
					break;
				case PetAbilityType.BigKnifeAtt:
					nBefore = GetStatLongValue(HeroStatType.BigKnifeAtt);
					break;
			}
		}
		if (vPetUseStorage[eType].UniqueIndex == -1)
		{
			vPetUseStorage[eType].UniqueIndex = eInfo.UniqueIndex;
			vPetUseStorage[eType].nSpriteIndex = eInfo.nSpriteIndex;
			vPetUseStorage[eType].Grade = eInfo.Grade;
			vPetUseStorage[eType].sLevel.Value = eInfo.sLevel.Value;
			vPetUseStorage[eType].sSkillLevel.Value = eInfo.sSkillLevel.Value;
			vPetUseStorage[eType].SkillType = eInfo.SkillType;
			vPetUseStorage[eType].eAbilityType = eInfo.eAbilityType;
			vPetUseStorage[eType].sSpecialAbility.Value = eInfo.sSpecialAbility.Value;
			vPetUseStorage[eType].Lock = eInfo.Lock;
			PetStatRefresh(vPetUseStorage[eType]);
			DeletePet(eType, eInfo.UniqueIndex);
			PetChange(vPetUseStorage[eType].ePetType, vPetUseStorage[eType]);
		}
		else
		{
			// tInfo snapshots the incoming pet because eInfo is overwritten with the old slot
			// contents next; without the copy the slot would receive its own old values back.
			PetInfo tInfo = new PetInfo();
			tInfo.UniqueIndex = eInfo.UniqueIndex;
			tInfo.nSpriteIndex = eInfo.nSpriteIndex;
			tInfo.Grade = eInfo.Grade;
			tInfo.sLevel.Value = eInfo.sLevel.Value;
			tInfo.sSkillLevel.Value = eInfo.sSkillLevel.Value;
			tInfo.SkillType = eInfo.SkillType;
			tInfo.eAbilityType = eInfo.eAbilityType;
			tInfo.sSpecialAbility.Value = eInfo.sSpecialAbility.Value;
			tInfo.Lock = eInfo.Lock;
			eInfo.UniqueIndex = vPetUseStorage[eType].UniqueIndex;
			eInfo.nSpriteIndex = vPetUseStorage[eType].nSpriteIndex;
			eInfo.Grade = vPetUseStorage[eType].Grade;
			eInfo.sLevel.Value = vPetUseStorage[eType].sLevel.Value;
			eInfo.sSkillLevel.Value = vPetUseStorage[eType].sSkillLevel.Value;
			eInfo.SkillType = vPetUseStorage[eType].SkillType;
			eInfo.eAbilityType = vPetUseStorage[eType].eAbilityType;
			eInfo.sSpecialAbility.Value = vPetUseStorage[eType].sSpecialAbility.Value;
			eInfo.Lock = vPetUseStorage[eType].Lock;
			// Both sides are refreshed because each now holds a different pet's level, grade and
			// ability data.
			PetStatRefresh(eInfo);
			vPetUseStorage[eType].UniqueIndex = tInfo.UniqueIndex;
			vPetUseStorage[eType].nSpriteIndex = tInfo.nSpriteIndex;
			vPetUseStorage[eType].Grade = tInfo.Grade;
			vPetUseStorage[eType].sLevel.Value = tInfo.sLevel.Value;
			vPetUseStorage[eType].sSkillLevel.Value = tInfo.sSkillLevel.Value;
			vPetUseStorage[eType].SkillType = tInfo.SkillType;
			vPetUseStorage[eType].eAbilityType = tInfo.eAbilityType;
			vPetUseStorage[eType].sSpecialAbility.Value = tInfo.sSpecialAbility.Value;
			vPetUseStorage[eType].Lock = tInfo.Lock;
			PetStatRefresh(vPetUseStorage[eType]);
			GM.mPetTabObject.UsePetRefresh();
			PetChange(vPetUseStorage[eType].ePetType, vPetUseStorage[eType]);
		}
		if (!first)
		{
			// After the swap the slot holds the incoming pet, so its ability type selects the same
			// stat that was read into nBefore.
			switch (vPetUseStorage[eType].eAbilityType)
			{
				case PetAbilityType.Att:
					nAfter = GetStatLongValue(HeroStatType.Att);
					break;
				case PetAbilityType.Hp:
					nAfter = GetStatLongValue(HeroStatType.Hp);
					break;
				case PetAbilityType.Def:
					nAfter = GetStatLongValue(HeroStatType.Def);
					break;
				case PetAbilityType.KnifeAtt:
					nAfter = GetStatLongValue(HeroStatType.KnifeAtt);
					break;
				case PetAbilityType.BigKnifeAtt:
					nAfter = GetStatLongValue(HeroStatType.BigKnifeAtt);
					break;
			}
			GM.ShowDPSChange(nBefore, nAfter, eStat, vPetUseStorage[eType].eAbilityType);
		}
		PetNotiRefresh();
	}
	
	/// <summary>
	/// Rerolls a pet's random stats. The skill type is drawn from the first ten SkillType values,
	/// since Random.Range with int arguments excludes 10. The special ability falls between the
	/// table minimum and maximum, each raised by the accumulation value times Grade. The skill
	/// level is drawn from the table range. The row is looked up by pet type and nSpriteIndex - 1,
	/// so sprite indexes are 1-based.
	/// </summary>
	public void PetStatReset(PetInfo petInfo)
	{
		petInfo.SkillType = (SkillType)UnityEngine.Random.Range(0, 10);
		PetLocalData local = mPetData.GetData(petInfo.ePetType, petInfo.nSpriteIndex - 1);
		petInfo.sSpecialAbility.Value = UnityEngine.Random.Range(local.sAbilityValue.Min.Value + local.sAbilityAccValue.Min.Value * petInfo.Grade, local.sAbilityValue.Max.Value + local.sAbilityAccValue.Max.Value * petInfo.Grade + 1);
		petInfo.sSkillLevel.Value = UnityEngine.Random.Range(local.sSkillAbilityValue.Min.Value, local.sSkillAbilityValue.Max.Value + 1);
		// Any skill level roll below 1 is stored as 0, so negative table minimums never reach the
		// pet.
		if (petInfo.sSkillLevel.Value < 1)
		{
			petInfo.sSkillLevel.Value = 0L;
		}
		PetStatRefresh(petInfo);
	}
	
	/// <summary>
	/// Removes the first pet with the given UniqueIndex from that type's storage. The break ends
	/// the loop right after Remove, so the index shift never matters, and a missing index leaves
	/// the list unchanged.
	/// </summary>
	public void DeletePet(PetType eType, int UniqueIndex)
	{
		for (int i = 0; i < vPetStorage[eType].Count; i++)
		{
			if (vPetStorage[eType][i].UniqueIndex == UniqueIndex)
			{
				vPetStorage[eType].Remove(vPetStorage[eType][i]);
				break;
			}
		}
	}
	
	/// <summary>
	/// Disassembles pets of the viewed type and returns the amount earned. With isAll every
	/// unlocked pet goes; otherwise only the UniqueIndex match goes, ignoring Lock. Each pet yields
	/// its table base, that base times fValue, nDisassambleAccValue per grade above 1, and
	/// GetUsedPetStone times CommonHeader.PetPayback. Example: base 500, fValue 0.2, acc 50, grade
	/// 4 gives 500 + 100 + 150 = 750 before the stone refund.
	/// </summary>
	public long DisassamblePet(bool isAll, int UniqueIndex = -1)
	{
		long get = 0L;
		// fValue turns the percentage bonuses from a costume stat and the Summoner conqueror entry
		// into a fraction, so a combined 20 becomes 0.2.
		float fValue = (GetCostumeStat(CostumeStatType.SpecialPetPoint) + m_vConquerorDataList[ConquerorType.Summoner].fConquerorAbility) * 0.01f;
		if (isAll)
		{
			// Walks backward so that a removal at i does not shift the entries still to be
			// visited; GetUsedPetStone(i) runs before the removal because it reads the same list
			// by index.
			for (int i = vPetStorage[mNowViewPet].Count - 1; i >= 0; i--)
			{
				if (!vPetStorage[mNowViewPet][i].Lock)
				{
					PetLocalData local = mPetData.GetData(vPetStorage[mNowViewPet][i].ePetType, vPetStorage[mNowViewPet][i].nSpriteIndex - 1);
					if (vPetStorage[mNowViewPet][i].Grade < 10)
					{
						get = get + local.nDisassambleValue;
						get = get + (long)((float)local.nDisassambleValue * fValue);
						get = get + local.nDisassambleAccValue * (long)(vPetStorage[mNowViewPet][i].Grade - 1);
					}
					else
					{
						get = get + local.nDisassambleValue;
						get = get + (long)((float)local.nDisassambleValue * fValue);
						get = get + local.nDisassambleAccValue * (long)(vPetStorage[mNowViewPet][i].Grade - 1);
					}
					// The float product is truncated toward zero by the cast to long, so
					// fractional refunds are dropped.
					get = get + (long)((float)GetUsedPetStone(i) * CommonHeader.PetPayback);
					DeletePet(vPetStorage[mNowViewPet][i].ePetType, vPetStorage[mNowViewPet][i].UniqueIndex);
				}
			}
		}
		else
		{
			for (int j = 0; j < vPetStorage[mNowViewPet].Count; j++)
			{
				if (vPetStorage[mNowViewPet][j].UniqueIndex == UniqueIndex)
				{
					PetLocalData local2 = mPetData.GetData(vPetStorage[mNowViewPet][j].ePetType, vPetStorage[mNowViewPet][j].nSpriteIndex - 1);
					if (vPetStorage[mNowViewPet][j].Grade < 10)
					{
						get = get + local2.nDisassambleValue;
						get = get + (long)((float)local2.nDisassambleValue * fValue);
						get = get + local2.nDisassambleAccValue * (long)(vPetStorage[mNowViewPet][j].Grade - 1);
					}
					else
					{
						get = get + local2.nDisassambleValue;
						get = get + (long)((float)local2.nDisassambleValue * fValue);
						get = get + local2.nDisassambleAccValue * (long)(vPetStorage[mNowViewPet][j].Grade - 1);
					}
					get = get + (long)((float)GetUsedPetStone(j) * CommonHeader.PetPayback);
					vPetStorage[mNowViewPet].Remove(vPetStorage[mNowViewPet][j]);
					break;
				}
			}
		}
		PetNotiRefresh();
		return get;
	}
	
	/// <summary>
	/// Previews disassembly rewards for the viewed pet type without removing anything. It uses the
	/// same selection rules as DisassamblePet: all unlocked pets, or the single UniqueIndex match.
	/// </summary>
	public long GetDisassamblePetValue(bool isAll, int UniqueIndex = -1)
	{
		long get = 0L;
		float fValue = (GetCostumeStat(CostumeStatType.SpecialPetPoint) + m_vConquerorDataList[ConquerorType.Summoner].fConquerorAbility) * 0.01f;
		if (isAll)
		{
			for (int i = vPetStorage[mNowViewPet].Count - 1; i >= 0; i--)
			{
				if (!vPetStorage[mNowViewPet][i].Lock)
				{
					// For pets below grade 10 the estimate adds nine nDisassambleAccValue steps
					// whatever the grade. From grade 10 up it adds Grade - 1 steps, so grade 12
					// adds 11.
					if (vPetStorage[mNowViewPet][i].Grade < 10)
					{
						PetLocalData local = mPetData.GetData(vPetStorage[mNowViewPet][i].ePetType, vPetStorage[mNowViewPet][i].nSpriteIndex - 1);
						get = get + local.nDisassambleValue;
						get = get + (long)((float)local.nDisassambleValue * fValue);
						get = get + local.nDisassambleAccValue * 9L;
					}
					else
					{
						PetLocalData local2 = mPetData.GetData(vPetStorage[mNowViewPet][i].ePetType, vPetStorage[mNowViewPet][i].nSpriteIndex - 1);
						get = get + local2.nDisassambleValue;
						get = get + (long)((float)local2.nDisassambleValue * fValue);
						get = get + local2.nDisassambleAccValue * (long)(vPetStorage[mNowViewPet][i].Grade - 1);
					}
					get = get + (long)((float)GetUsedPetStone(i) * CommonHeader.PetPayback);
				}
			}
		}
		else
		{
			for (int j = 0; j < vPetStorage[mNowViewPet].Count; j++)
			{
				if (vPetStorage[mNowViewPet][j].UniqueIndex == UniqueIndex)
				{
					if (vPetStorage[mNowViewPet][j].Grade < 10)
					{
						PetLocalData local3 = mPetData.GetData(vPetStorage[mNowViewPet][j].ePetType, vPetStorage[mNowViewPet][j].nSpriteIndex - 1);
						get = get + local3.nDisassambleValue;
						get = get + (long)((float)local3.nDisassambleValue * fValue);
						get = get + local3.nDisassambleAccValue * 9L;
					}
					else
					{
						PetLocalData local4 = mPetData.GetData(vPetStorage[mNowViewPet][j].ePetType, vPetStorage[mNowViewPet][j].nSpriteIndex - 1);
						get = get + local4.nDisassambleValue;
						get = get + (long)((float)local4.nDisassambleValue * fValue);
						get = get + local4.nDisassambleAccValue * (long)(vPetStorage[mNowViewPet][j].Grade - 1);
					}
					get = get + (long)((float)GetUsedPetStone(j) * CommonHeader.PetPayback);
					break;
				}
			}
		}
		return get;
	}
	
	/// <summary>
	/// Value is the spendable balance, and Get and Used are running totals. Each call here or in
	/// usePetStone moves Value and one total by the same amount, so these two methods keep Value -
	/// Get + Used unchanged.
	/// </summary>
	public void addPetStone(PetType eType, long value)
	{
		sPetStone[eType].Value += value;
		sPetStone[eType].Get += value;
	}
	
	public void usePetStone(PetType eType, long value)
	{
		sPetStone[eType].Value -= value;
		sPetStone[eType].Used += value;
	}
	
	/// <summary>
	/// Sums the stones spent to raise the pet at index in the viewed list from level 0 to its
	/// current sLevel. Each step i costs nBasicGradeUpPoint + (Grade - 1) * nAccGradeUpPoint,
	/// raised by the ceiling of i * nAccLevelUpPoint percent. Example: base 100, acc 10 and grade 3
	/// give 120; with nAccLevelUpPoint 5 and level 2 the steps cost 120 and 126, for a total of
	/// 246. Level 0 returns 0.
	/// </summary>
	public long GetUsedPetStone(int index)
	{
		long get = 0L;
		PetLocalData local = mPetData.GetData(vPetStorage[mNowViewPet][index].ePetType, vPetStorage[mNowViewPet][index].nSpriteIndex - 1);
		for (int i = 0; i < vPetStorage[mNowViewPet][index].sLevel.Value; i++)
		{
			long need = 0L;
			need = local.nBasicGradeUpPoint + (long)(vPetStorage[mNowViewPet][index].Grade - 1) * local.nAccGradeUpPoint;
			need += (long)Mathf.CeilToInt((float)need * 0.01f * (float)(i * local.nAccLevelUpPoint));
			get += need;
		}
		return get;
	}
	
	public float GetEquipAbility(int index)
	{
		return 0f;
	}
	
	/// <summary>
	/// Stores a dropped item in its type's storage and refreshes the equipment tab only while that
	/// tab is active, showing the currently viewed type.
	/// </summary>
	public void GetEquipment(EquipmentInfo item)
	{
		vEquipStorage[item.Type].Add(item);
		EquipNotiRefresh();
		if (m_eActiveTabType == ActiveTabType.Equipment)
		{
			GM.mEquipTabObject.Refresh(mNowViewEquipment);
		}
	}
	
	/// <summary>
	/// Rolls a regular monster drop and returns it without storing it. The type is one of the first
	/// five EquipType values, and the grade is the wave divided by 10 with a floor of 1, so wave 37
	/// gives 3 and wave 5 gives 1. The tier comes from GetTier over NormalMonEquipDropTierPer, and
	/// the stats are random within table ranges raised for each grade above 1. mUniqueIndex
	/// advances on every call, whether or not the caller stores the item.
	/// </summary>
	public EquipmentInfo NormalGetEquipment()
	{
		EquipmentInfo info = new EquipmentInfo();
		info.Type = (EquipType)UnityEngine.Random.Range(0, 5);
		info.UniqueIndex = mUniqueIndex;
		mUniqueIndex++;
		info.Grade = nNowWave.Value / 10;
		if (info.Grade == 0)
		{
			info.Grade = 1;
		}
		EquipmentData data = mEquipData.GetData(info.Type, GetTier(CommonHeader.NormalMonEquipDropTierPer));
		info.Tier = data.nTier;
		info.sLevel.Value = 0;
		info.sAbility.Value = (int)UnityEngine.Random.Range(data.sBasicAbility.Min.Value + (long)(info.Grade - 1) * data.sAccAbility.Min.Value, data.sBasicAbility.Max.Value + (long)(info.Grade - 1) * data.sAccAbility.Max.Value);
		info.sSpecialAbility.Value = UnityEngine.Random.Range(data.sBasicSpecialAbility.Min.Value + (long)(info.Grade - 1) * data.sAccSpecialAbility.Min.Value, data.sBasicSpecialAbility.Max.Value + (long)(info.Grade - 1) * data.sAccSpecialAbility.Min.Value);
		EquipStatRefresh(info);
		EquipNotiRefresh();
		return info;
	}
	
	/// <summary>
	/// Performs the same roll as NormalGetEquipment, but draws tiers from BossMonEquipDropTierPer.
	/// </summary>
	public EquipmentInfo BossGetEquipment()
	{
		EquipmentInfo info = new EquipmentInfo();
		info.Type = (EquipType)UnityEngine.Random.Range(0, 5);
		info.UniqueIndex = mUniqueIndex;
		mUniqueIndex++;
		info.Grade = nNowWave.Value / 10;
		if (info.Grade == 0)
		{
			info.Grade = 1;
		}
		EquipmentData data = mEquipData.GetData(info.Type, GetTier(CommonHeader.BossMonEquipDropTierPer));
		info.Tier = data.nTier;
		info.sLevel.Value = 0;
		info.sAbility.Value = (int)UnityEngine.Random.Range(data.sBasicAbility.Min.Value + (long)(info.Grade - 1) * data.sAccAbility.Min.Value, data.sBasicAbility.Max.Value + (long)(info.Grade - 1) * data.sAccAbility.Max.Value);
		info.sSpecialAbility.Value = UnityEngine.Random.Range(data.sBasicSpecialAbility.Min.Value + (long)(info.Grade - 1) * data.sAccSpecialAbility.Min.Value, data.sBasicSpecialAbility.Max.Value + (long)(info.Grade - 1) * data.sAccSpecialAbility.Min.Value);
		EquipStatRefresh(info);
		EquipNotiRefresh();
		return info;
	}
	
	/// <summary>
	/// Makes a weighted random pick, returning the first index whose running weight total exceeds a
	/// roll in [0, total). Example: weights {70, 25, 5} give a total of 100, and a roll of 80
	/// passes 70 and stops at 95, returning 1. An empty or all-zero array returns 0.
	/// </summary>
	public int GetTier(int[] per)
	{
		int max = 0;
		for (int i = 0; i < per.Length; i++)
		{
			max += per[i];
		}
		int rndTier = UnityEngine.Random.Range(0, max);
		int amount = 0;
		for (int j = 0; j < per.Length; j++)
		{
			amount += per[j];
			if (rndTier < amount)
			{
				return j;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Buys a black-market offer: index 0 selects BlackMarketNormalEquip and any other value
	/// selects BlackMarketBestEquip. The offer's already rolled stats are copied, not rerolled,
	/// into a new level 0 item with a fresh UniqueIndex. The item is stored and counts toward the
	/// GetItem achievement.
	/// </summary>
	public void AddBlackMarketEquip(int index)
	{
		EquipmentInfo item = new EquipmentInfo();
		EquipmentInfo eInfo = (index == 0) ? BlackMarketNormalEquip : BlackMarketBestEquip;
		item.Type = eInfo.Type;
		item.UniqueIndex = mUniqueIndex;
		item.Grade = eInfo.Grade;
		EquipmentData local = mEquipData.GetData(eInfo.Type, eInfo.Tier);
		item.Tier = eInfo.Tier;
		item.sLevel.Value = 0;
		item.sAbility.Value = eInfo.sAbility.Value;
		item.sSpecialAbility.Value = eInfo.sSpecialAbility.Value;
		EquipStatRefresh(item);
		vEquipStorage[eInfo.Type].Add(item);
		mUniqueIndex++;
		EquipNotiRefresh();
		AddAchievementCount(AchievementType.GetItem, 1);
	}
	
	/// <summary>
	/// Orders a type's storage by descending Grade, then Tier, then sFixedAbility, so sFixedAbility
	/// must be current from EquipStatRefresh for the last key to mean anything. Fully equal items
	/// compare as 0, and List.Sort gives them no guaranteed order.
	/// </summary>
	public void EquipmentStorageSort(EquipType eType)
	{
		vEquipStorage[eType].Sort(delegate(EquipmentInfo u1, EquipmentInfo u2)
		{
			if (u1.Grade > u2.Grade)
			{
				return -1;
			}
			if (u1.Grade < u2.Grade)
			{
				return 1;
			}
			if (u1.Tier > u2.Tier)
			{
				return -1;
			}
			if (u1.Tier < u2.Tier)
			{
				return 1;
			}
			if (u1.sFixedAbility.Value > u2.sFixedAbility.Value)
			{
				return -1;
			}
			if (u1.sFixedAbility.Value < u2.sFixedAbility.Value)
			{
				return 1;
			}
			return 0;
		});
	}
	
	/// <summary>
	/// Creates an item of the given type and grade with freshly rolled stats, stores it, counts the
	/// achievement and returns it. The tier is taken from the table row's nTier rather than from
	/// the argument.
	/// </summary>
	public EquipmentInfo AddEquipment(EquipType eType, int grade, int Tier)
	{
		EquipmentInfo item = new EquipmentInfo();
		item.Type = eType;
		item.UniqueIndex = mUniqueIndex;
		item.Grade = grade;
		EquipmentData local = mEquipData.GetData(eType, Tier);
		item.Tier = local.nTier;
		item.sLevel.Value = 0;
		item.sAbility.Value = (int)UnityEngine.Random.Range(local.sBasicAbility.Min.Value + (long)(item.Grade - 1) * local.sAccAbility.Min.Value, local.sBasicAbility.Max.Value + (long)(item.Grade - 1) * local.sAccAbility.Max.Value);
		item.sSpecialAbility.Value = UnityEngine.Random.Range(local.sBasicSpecialAbility.Min.Value + (long)(item.Grade - 1) * local.sAccSpecialAbility.Min.Value, local.sBasicSpecialAbility.Max.Value + (long)(item.Grade - 1) * local.sAccSpecialAbility.Min.Value);
		EquipStatRefresh(item);
		vEquipStorage[eType].Add(item);
		mUniqueIndex++;
		AddAchievementCount(AchievementType.GetItem, 1);
		EquipNotiRefresh();
		return item;
	}
	
	/// <summary>
	/// Builds a grade 1 starting item at table tier 0 with the minimum basic stats, since grade 1
	/// zeroes the accumulation terms. It is stored but triggers neither EquipNotiRefresh nor the
	/// achievement.
	/// </summary>
	public EquipmentInfo StartEquipment(EquipType eType)
	{
		EquipmentInfo item = new EquipmentInfo();
		item.Type = eType;
		item.UniqueIndex = mUniqueIndex;
		item.Grade = 1;
		EquipmentData local = mEquipData.GetData(eType, 0);
		item.Tier = local.nTier;
		item.sLevel.Value = 0;
		item.sAbility.Value = (int)(local.sBasicAbility.Min.Value + (long)(item.Grade - 1) * local.sAccAbility.Min.Value);
		item.sSpecialAbility.Value = local.sBasicSpecialAbility.Min.Value + (long)(item.Grade - 1) * local.sAccSpecialAbility.Min.Value;
		EquipStatRefresh(item);
		vEquipStorage[eType].Add(item);
		mUniqueIndex++;
		return item;
	}
	
	/// <summary>
	/// Recomputes derived stats. sFixedAbility is the base ability raised by lv * nLevelAccAbility
	/// percent, with the level capped at CommonHeader.EquipLimitLv and the result truncated.
	/// Example: ability 200, level 5 and nLevelAccAbility 10 give 200 + 100 = 300.
	/// sFixedSpecialAbility is the special ability rounded to two decimals.
	/// </summary>
	public void EquipStatRefresh(EquipmentInfo info)
	{
		EquipmentData data = mEquipData.GetData(info.Type, info.Tier);
		int lv = (info.sLevel.Value <= CommonHeader.EquipLimitLv) ? info.sLevel.Value : CommonHeader.EquipLimitLv;
		info.sFixedAbility.Value = info.sAbility.Value;
		info.sFixedAbility.Value += (long)((float)info.sFixedAbility.Value * ((float)lv * (float)data.nLevelAccAbility * 0.01f));
		info.sFixedSpecialAbility.Value = (float)Math.Round((double)info.sSpecialAbility.Value, 2);
	}
	
	/// <summary>
	/// Returns the fixed ability the item would have at level lv, using the EquipStatRefresh
	/// formula without the level cap and without changing info.
	/// </summary>
	public long GetEquipAbilityFromLv(EquipmentInfo info, int lv)
	{
		EquipmentData data = mEquipData.GetData(info.Type, info.Tier);
		long fixedAbility = info.sAbility.Value;
		fixedAbility += (long)((float)fixedAbility * ((float)lv * (float)data.nLevelAccAbility * 0.01f));
		return fixedAbility;
	}
	
	/// <summary>
	/// Rerolls the ability and special ability for the item's current type, tier and grade, keeps
	/// its level, and then refreshes the derived stats.
	/// </summary>
	public void EquipStatReset(EquipmentInfo equipInfo)
	{
		EquipmentData data = mEquipData.GetData(equipInfo.Type, equipInfo.Tier);
		equipInfo.sAbility.Value = (int)UnityEngine.Random.Range(data.sBasicAbility.Min.Value + (long)(equipInfo.Grade - 1) * data.sAccAbility.Min.Value, data.sBasicAbility.Max.Value + (long)(equipInfo.Grade - 1) * data.sAccAbility.Max.Value);
		equipInfo.sSpecialAbility.Value = UnityEngine.Random.Range(data.sBasicSpecialAbility.Min.Value + (long)(equipInfo.Grade - 1) * data.sAccSpecialAbility.Min.Value, data.sBasicSpecialAbility.Max.Value + (long)(equipInfo.Grade - 1) * data.sAccSpecialAbility.Min.Value);
		EquipStatRefresh(equipInfo);
	}
	
	/// <summary>
	/// Searches one type's storage linearly by UniqueIndex and returns null when no item matches.
	/// </summary>
	public EquipmentInfo GetEquipmentInfo(EquipType eType, int nUniqueIndex)
	{
		for (int i = 0; i < vEquipStorage[eType].Count; i++)
		{
			if (vEquipStorage[eType][i].UniqueIndex == nUniqueIndex)
			{
				return vEquipStorage[eType][i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the list position of the matching item, or 0 when none matches, which is the same
	/// value as a match in the first slot.
	/// </summary>
	public int GetEquipmentStorageIndex(EquipType eType, int nUniqueIndex)
	{
		for (int i = 0; i < vEquipStorage[eType].Count; i++)
		{
			if (vEquipStorage[eType][i].UniqueIndex == nUniqueIndex)
			{
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// The rolled item is added to storage by AddEquipment and is also kept in mGambleEquipInfo.
	/// </summary>
	public void EquipmentGamble(EquipType eType, int grade)
	{
		mGambleEquipInfo = AddEquipment(eType, grade, GetTier(CommonHeader.GambleEquipTierPer));
	}
	
	/// <summary>
	/// Rolls once for each of the first five EquipType values, each with its own tier draw, and
	/// stores the results per type in vGambleAllEquipInfo.
	/// </summary>
	public void EquipmentAllGamble(int grade)
	{
		for (int i = 0; i < 5; i++)
		{
			vGambleAllEquipInfo[(EquipType)i] = AddEquipment((EquipType)i, grade, GetTier(CommonHeader.GambleEquipTierPer));
		}
	}
	
	/// <summary>
	/// The grade is the best wave divided by 10 with no floor. One pet is rolled through AddPet for
	/// each of the first two PetType values.
	/// </summary>
	public void PetAllGambel()
	{
		int grade = sBestWave.Value / 10;
		for (int i = 0; i < 2; i++)
		{
			vGambleAllPetInfo[(PetType)i] = AddPet((PetType)i, grade);
		}
	}
	
	/// <summary>
	/// Installs equipment the same way InstallPet installs pets: an empty slot takes a copy of
	/// eInfo, which then leaves storage, and an occupied slot swaps contents with eInfo. Visuals
	/// are updated through EquipmentManager, and HeroStatRefresh runs before the stat is read
	/// again. The save file is written at the end, including on a first install.
	/// </summary>
	public void InstallEquip(EquipType eType, EquipmentInfo eInfo, bool first = false)
	{
		StatUpdateType eStat = StatUpdateType.WeaponL;
		long nBefore = 0L;
		long nAfter = 0L;
		if (!first)
		{
			// Each slot maps to one hero stat: WeaponL to Att, Jacket to Hp, WeaponR to KnifeAtt,
			// Head to Def and Knife to BigKnifeAtt. Any other type leaves the readings at 0.
			switch (eType)
			{
				case EquipType.WeaponL:
					nBefore = GetStatLongValue(HeroStatType.Att);
					break;
				case EquipType.Jacket:
					nBefore = GetStatLongValue(HeroStatType.Hp);
					break;
				case EquipType.WeaponR:
					nBefore = GetStatLongValue(HeroStatType.KnifeAtt);
					break;
				case EquipType.Head:
					nBefore = GetStatLongValue(HeroStatType.Def);
					break;
				case EquipType.Knife:
					nBefore = GetStatLongValue(HeroStatType.BigKnifeAtt);
					break;
			}
		}
		if (vEquipUseStorage[eType].UniqueIndex == -1)
		{
			vEquipUseStorage[eType].UniqueIndex = eInfo.UniqueIndex;
			vEquipUseStorage[eType].Tier = eInfo.Tier;
			vEquipUseStorage[eType].Grade = eInfo.Grade;
			vEquipUseStorage[eType].sLevel.Value = eInfo.sLevel.Value;
			vEquipUseStorage[eType].sAbility.Value = eInfo.sAbility.Value;
			vEquipUseStorage[eType].sSpecialAbility.Value = eInfo.sSpecialAbility.Value;
			vEquipUseStorage[eType].Lock = eInfo.Lock;
			EquipStatRefresh(vEquipUseStorage[eType]);
			DeleteEquip(eType, eInfo.UniqueIndex);
			EquipmentManager.GetInstance().EquipmentChangeEx(eType, vEquipUseStorage[eType].Grade, 0, 1f, default(Color));
		}
		else
		{
			// tInfo snapshots the incoming item before eInfo is overwritten with the old slot
			// contents.
			EquipmentInfo tInfo = new EquipmentInfo();
			tInfo.UniqueIndex = eInfo.UniqueIndex;
			tInfo.Tier = eInfo.Tier;
			tInfo.Grade = eInfo.Grade;
			tInfo.sLevel.Value = eInfo.sLevel.Value;
			tInfo.sAbility.Value = eInfo.sAbility.Value;
			tInfo.sSpecialAbility.Value = eInfo.sSpecialAbility.Value;
			tInfo.Lock = eInfo.Lock;
			eInfo.UniqueIndex = vEquipUseStorage[eType].UniqueIndex;
			eInfo.Tier = vEquipUseStorage[eType].Tier;
			eInfo.Grade = vEquipUseStorage[eType].Grade;
			eInfo.sLevel.Value = vEquipUseStorage[eType].sLevel.Value;
			eInfo.sAbility.Value = vEquipUseStorage[eType].sAbility.Value;
			eInfo.sSpecialAbility.Value = vEquipUseStorage[eType].sSpecialAbility.Value;
			eInfo.Lock = vEquipUseStorage[eType].Lock;
			EquipStatRefresh(eInfo);
			vEquipUseStorage[eType].UniqueIndex = tInfo.UniqueIndex;
			vEquipUseStorage[eType].Tier = tInfo.Tier;
			vEquipUseStorage[eType].Grade = tInfo.Grade;
			vEquipUseStorage[eType].sLevel.Value = tInfo.sLevel.Value;
			vEquipUseStorage[eType].sAbility.Value = tInfo.sAbility.Value;
			vEquipUseStorage[eType].sSpecialAbility.Value = tInfo.sSpecialAbility.Value;
			vEquipUseStorage[eType].Lock = tInfo.Lock;
			EquipStatRefresh(vEquipUseStorage[eType]);
			GM.mEquipTabObject.UseEquipRefresh();
			EquipmentManager.GetInstance().EquipmentChangeEx(eType, vEquipUseStorage[eType].Grade, 0, 1f, default(Color));
		}
		// The stat category is the equip type's numeric value, so EquipType and StatUpdateType
		// must line up.
		eStat = (StatUpdateType)eType;
		HeroStatRefresh(false);
		if (!first)
		{
			switch (eType)
			{
				case EquipType.WeaponL:
					nAfter = GetStatLongValue(HeroStatType.Att);
					break;
				case EquipType.Jacket:
					nAfter = GetStatLongValue(HeroStatType.Hp);
					break;
				case EquipType.WeaponR:
					nAfter = GetStatLongValue(HeroStatType.KnifeAtt);
					break;
				case EquipType.Head:
					nAfter = GetStatLongValue(HeroStatType.Def);
					break;
				case EquipType.Knife:
					nAfter = GetStatLongValue(HeroStatType.BigKnifeAtt);
					break;
			}
			GM.ShowDPSChange(nBefore, nAfter, eStat, PetAbilityType.Att);
		}
		EquipNotiRefresh();
		SaveDataFile();
	}
	
	public void DeleteEquip(EquipType eType, int UniqueIndex)
	{
		for (int i = 0; i < vEquipStorage[eType].Count; i++)
		{
			if (vEquipStorage[eType][i].UniqueIndex == UniqueIndex)
			{
				vEquipStorage[eType].Remove(vEquipStorage[eType][i]);
				break;
			}
		}
	}
	
	/// <summary>
	/// Disassembles equipment of the viewed type and returns the amount earned. With isAll it
	/// removes only unlocked items whose Tier equals the argument; otherwise it removes the
	/// UniqueIndex match regardless of Tier and Lock. Each item yields nBasicDissValue, that base
	/// times fValue (the costume and VoodooPriests bonus as a fraction), nAccDissValue per grade
	/// above 1, and levelling stones at EquipmentPayback. The list is re-sorted afterwards.
	/// </summary>
	public long DisassambleEquip(int Tier, bool isAll, int UniqueIndex = -1)
	{
		long get = 0L;
		float fValue = (GetCostumeStat(CostumeStatType.SpecialEquipPowder) + m_vConquerorDataList[ConquerorType.VoodooPriests].fConquerorAbility) * 0.01f;
		if (isAll)
		{
			// Walks backward so that a removal at i does not shift the entries still to be
			// visited; GetUsedEquipStone(i) runs before the removal because it takes the list
			// index.
			for (int i = vEquipStorage[mNowViewEquipment].Count - 1; i >= 0; i--)
			{
				EquipmentData local = mEquipData.GetData(vEquipStorage[mNowViewEquipment][i].Type, vEquipStorage[mNowViewEquipment][i].Tier);
				if (!vEquipStorage[mNowViewEquipment][i].Lock && vEquipStorage[mNowViewEquipment][i].Tier == Tier)
				{
					get = get + local.nBasicDissValue;
					get = get + (long)((float)local.nBasicDissValue * fValue);
					get = get + local.nAccDissValue * (long)(vEquipStorage[mNowViewEquipment][i].Grade - 1);
					get = get + (long)((float)GetUsedEquipStone(i) * CommonHeader.EquipmentPayback);
					DeleteEquip(vEquipStorage[mNowViewEquipment][i].Type, vEquipStorage[mNowViewEquipment][i].UniqueIndex);
				}
			}
			EquipmentStorageSort(mNowViewEquipment);
		}
		else
		{
			for (int j = 0; j < vEquipStorage[mNowViewEquipment].Count; j++)
			{
				if (vEquipStorage[mNowViewEquipment][j].UniqueIndex == UniqueIndex)
				{
					EquipmentData local2 = mEquipData.GetData(vEquipStorage[mNowViewEquipment][j].Type, vEquipStorage[mNowViewEquipment][j].Tier);
					get = get + local2.nBasicDissValue;
					get = get + (long)((float)local2.nBasicDissValue * fValue);
					get = get + local2.nAccDissValue * (long)(vEquipStorage[mNowViewEquipment][j].Grade - 1);
					get = get + (long)((float)GetUsedEquipStone(j) * CommonHeader.EquipmentPayback);
					vEquipStorage[mNowViewEquipment].Remove(vEquipStorage[mNowViewEquipment][j]);
					EquipmentStorageSort(mNowViewEquipment);
					break;
				}
			}
		}
		EquipNotiRefresh();
		return get;
	}
	
	/// <summary>
	/// Counts the unlocked items of the viewed type whose Tier matches, which is the same set that
	/// DisassambleEquip removes with isAll.
	/// </summary>
	public int GetEquipCountFromGrade(int Tier)
	{
		int result = 0;
		for (int i = vEquipStorage[mNowViewEquipment].Count - 1; i >= 0; i--)
		{
			if (!vEquipStorage[mNowViewEquipment][i].Lock && vEquipStorage[mNowViewEquipment][i].Tier == Tier)
			{
				result++;
			}
		}
		return result;
	}
}
