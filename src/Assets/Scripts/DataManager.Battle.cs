/*
 * Battle-side state for DataManager lives here. It turns owned fairies and their levels into
 * ability values, pauses and resumes the fight, and steps through the timed play-reward list. It
 * also runs a round-robin monster pool and a chain of rating popups, builds the ranking snapshot,
 * refreshes notification badges, launches pooled missiles, and drives dash and attack hits through
 * rectangle overlap tests. Fairy methods share vFairyLevelInfo (current levels) and
 * vFairyLevelData (per-level rows), and any change to ownership or level must be followed by
 * FairyAbilityInitialize. Combat methods share vMonsterColliderList, isDash, CommonSpeed and
 * MissileDirection, and MonsterPoolInitialize must run before GetMonsterObject.
 */
using System;
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using MT.UnityScript.Json;

using UnityEngine.Advertisements;
using Firebase.Invites;


public partial class DataManager : MonoBehaviour {

	/// <summary>
	/// Rebuilds fairy abilities from scratch. It first passes 0 for ability types 0 to 3 on both
	/// sides, then re-applies effects for each fairy that is no longer in the Purchase state. An
	/// AddHeal10Percent fairy adds its level ability, a Revival fairy sets 1, and other skill types
	/// set nothing here. A fairy in the Use state is also re-selected through FairyChange.
	/// </summary>
	public void FairyAbilityInitialize() {
		for(int l = 0; l < 4; l++) {
			this.FairyHealer((DefineEnum.FairyAbilityType)l, 0f);
			this.FairyAttacker((DefineEnum.FairyAbilityType)l, 0f);
		}
		for(int i = 0; i < this.vHealerFairyInfo.Count; i++) {
			if(this.vHealerFairyInfo[i].ePurchaseState != DefineEnum.FairyState.Purchase) {
				DefineEnum.FairyAbilityType ftype = (DefineEnum.FairyAbilityType)this.vHealerFairyInfo[i].nFairySkillType;
				float num;
				// Only two skill types take effect. The else branch handles AddHeal10Percent, and
				// the inner if handles Revival.
				if(ftype != DefineEnum.FairyAbilityType.AddHeal10Percent) {
					if(ftype == DefineEnum.FairyAbilityType.Revival) {
						this.FairyHealer(ftype, 1f);
					}
				}
				else {
					num = this.GetFairyLevelAbility(DefineEnum.FairyType.Healer, this.vHealerFairyInfo[i].nFairyIndex, 0);
					this.addFairyHealer(ftype, num);
				}
			}
			if(this.vHealerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Use) {
				this.FairyChange(DefineEnum.FairyType.Healer, i);
			}
		}
		// This mirrors the healer loop, using the attacker list and the Attaker fairy type.
		for(int j = 0; j < this.vAttackerFairyInfo.Count; j++) {
			if(this.vAttackerFairyInfo[j].ePurchaseState != DefineEnum.FairyState.Purchase) {
				DefineEnum.FairyAbilityType ftype2 = (DefineEnum.FairyAbilityType)this.vAttackerFairyInfo[j].nFairySkillType;
				float num;
				if(ftype2 != DefineEnum.FairyAbilityType.AddHeal10Percent) {
					if(ftype2 == DefineEnum.FairyAbilityType.Revival) {
						this.FairyAttacker(ftype2, 1f);
					}
				}
				else {
					num = this.GetFairyLevelAbility(DefineEnum.FairyType.Attaker, this.vAttackerFairyInfo[j].nFairyIndex, 0);
					this.addFairyAttacker(ftype2, num);
				}
			}
			if(this.vAttackerFairyInfo[j].ePurchaseState == DefineEnum.FairyState.Use) {
				this.FairyChange(DefineEnum.FairyType.Attaker, j);
			}
		}
	}

	/// <summary>
	/// Marks the fairy as owned (Open), selects it, recomputes every ability so the new fairy
	/// counts at once, and then saves. An index outside the chosen list throws before any state
	/// changes.
	/// </summary>
	public void FairyBuy(DefineEnum.FairyType eType, int FairyIndex) {
		DefineStruct.FairyInfo fairyInfo = null;
		switch(eType) {
		case DefineEnum.FairyType.Attaker:
			fairyInfo = this.vAttackerFairyInfo[FairyIndex];
			break;
		case DefineEnum.FairyType.Healer:
			fairyInfo = this.vHealerFairyInfo[FairyIndex];
			break;
		}
		fairyInfo.ePurchaseState = DefineEnum.FairyState.Open;
		this.FairyChange(eType, FairyIndex);
		this.FairyAbilityInitialize();
		this.SaveDataFile();
	}

	/// <summary>
	/// Returns true while the fairy's current level is below the highest level that vFairyLevelData
	/// lists for this type and skill index. For example, with data rows for levels 1 to 10, a
	/// current level of 7 gives true and 10 gives false. With no data rows the maximum stays 0, so
	/// the result is false unless a current level is negative.
	/// </summary>
	public bool GetFairyPossibleUpgrade(DefineEnum.FairyType eType, int index) {
		int num = 0;
		for(int i = 0; i < this.vFairyLevelData.Count; i++) {
			if(this.vFairyLevelData[i].nFairyType == eType) {
				if(this.vFairyLevelData[i].nFairySkillType == index) {
					if(this.vFairyLevelData[i].nFairyLevel >= num) {
						num = this.vFairyLevelData[i].nFairyLevel;
					}
				}
			}
		}
		for(int j = 0; j < this.vFairyLevelInfo.Count; j++) {
			if(this.vFairyLevelInfo[j].nFiaryType == eType && this.vFairyLevelInfo[j].nFiarySkillType == index) {
				if(this.vFairyLevelInfo[j].nFairyNowLevel < num) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Looks up the current level plus addlevel, so addlevel 1 previews the next level. It then
	/// returns that level row's nFairyAbility scaled by 0.01; for example, a stored 150 yields 1.5.
	/// If several info entries match, the last one wins. When no data row has the resulting level,
	/// the result is 0.
	/// </summary>
	public float GetFairyLevelAbility(DefineEnum.FairyType eType, int index, int addlevel = 0) {
		int num = 0;
		for(int i = 0; i < this.vFairyLevelInfo.Count; i++) {
			if(this.vFairyLevelInfo[i].nFiaryType == eType && this.vFairyLevelInfo[i].nFiarySkillType == index) {
				num = this.vFairyLevelInfo[i].nFairyNowLevel;
				num += addlevel;
			}
		}
		for(int j = 0; j < this.vFairyLevelData.Count; j++) {
			if(this.vFairyLevelData[j].nFairyType == eType) {
				if(this.vFairyLevelData[j].nFairySkillType == index) {
					if(this.vFairyLevelData[j].nFairyLevel == num) {
						return (float)this.vFairyLevelData[j].nFairyAbility * 0.01f;
					}
				}
			}
		}
		return 0f;
	}

	/// <summary>
	/// Returns the price stored on the row for the level after the current one. For example,
	/// current level 3 reads the level-4 row. At the top level no such row exists, so the result is
	/// 0.
	/// </summary>
	public int GetFairyUpgradePrice(DefineEnum.FairyType eType, int index) {
		int num = 0;
		for(int i = 0; i < this.vFairyLevelInfo.Count; i++) {
			if(this.vFairyLevelInfo[i].nFiaryType == eType && this.vFairyLevelInfo[i].nFiarySkillType == index) {
				num = this.vFairyLevelInfo[i].nFairyNowLevel;
			}
		}
		num++;
		for(int j = 0; j < this.vFairyLevelData.Count; j++) {
			if(this.vFairyLevelData[j].nFairyType == eType) {
				if(this.vFairyLevelData[j].nFairySkillType == index) {
					if(this.vFairyLevelData[j].nFairyLevel == num) {
						return this.vFairyLevelData[j].nFairyPrice;
					}
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Raises every matching entry's level by one and recomputes abilities after each raise. It
	/// neither charges a price nor saves; those are left to whatever calls it.
	/// </summary>
	public void LevelupFairy(DefineEnum.FairyType eType, int index) {
		for(int i = 0; i < this.vFairyLevelInfo.Count; i++) {
			if(this.vFairyLevelInfo[i].nFiaryType == eType && this.vFairyLevelInfo[i].nFiarySkillType == index) {
				this.vFairyLevelInfo[i].nFairyNowLevel++;
				this.FairyAbilityInitialize();
			}
		}
	}

	/// <summary>
	/// The first match wins, and an unknown fairy reads as level 0.
	/// </summary>
	public int GetFairyNowLevel(DefineEnum.FairyType eType, int index) {
		for(int i = 0; i < this.vFairyLevelInfo.Count; i++) {
			if(this.vFairyLevelInfo[i].nFiaryType == eType && this.vFairyLevelInfo[i].nFiarySkillType == index) {
				return this.vFairyLevelInfo[i].nFairyNowLevel;
			}
		}
		return 0;
	}




	/// <summary>
	/// Ignores calls that would not change the state, and calls made before loading completes.
	/// Pausing stops monsters and the hero, then zeroes both GameSpeed and Time.timeScale. Resuming
	/// restores Time.timeScale first and then restores the saved speed.
	/// </summary>
	public void GamePause(bool flag) {
		if(this.m_bGamePause == flag || !GM.LoadingCompleteFlag) {
			return;
		}
		this.m_bGamePause = flag;
		if(flag) {
			for(int i = 0; i < this.vMonsterColliderList.size; i++) {
				this.vMonsterColliderList[i].Pause(true);
			}
			mHeroObject.Pause(true);
			// The backup is kept only when the speed is non-zero. This stops a speed of 0 from
			// overwriting the value that resume restores.
			if(this.GameSpeed != 0f) {
				this.GameSpeedBackup = this.GameSpeed;
			}
			this.GameSpeed = 0f;
			Time.timeScale = 0f;
		}
		else {
			Time.timeScale = 1f;
			this.GameSpeed = this.GameSpeedBackup;
			for(int j = 0; j < this.vMonsterColliderList.size; j++) {
				this.vMonsterColliderList[j].Pause(false);
			}
			mHeroObject.Pause(false);
		}
	}

	/// <summary>
	/// Points NowPlayRewardIndex at the first reward not yet completed. When every reward is
	/// complete, or the list is empty, the flag stays true and the index is left unchanged.
	/// </summary>
	public void PlayRewardInitialize() {
		this.PlayRewardAllCompleteFlag = true;
		for(int i = 0; i < this.mPlayRewardData.Count; i++) {
			if(!this.mPlayRewardData.GetData(i).bRewardCompleteFlag) {
				this.PlayRewardAllCompleteFlag = false;
				this.NowPlayRewardIndex = i;
				break;
			}
		}
	}

	/// <summary>
	/// Reads the reward that sits index steps after the current one. Callers must check
	/// NextPlayRewardBeFlag first for any offset other than 0.
	/// </summary>
	public DefineStruct.PlayRewardData NowPlayRewardData(int index = 0) {
		return this.mPlayRewardData.GetData(this.NowPlayRewardIndex + index);
	}

	/// <summary>
	/// Tells whether a reward exists index steps ahead. For example, with Count 5 and the current
	/// index 3, offset 1 checks 5 &gt; 4 and gives true, while offset 2 checks 5 &gt; 5 and gives
	/// false.
	/// </summary>
	public bool NextPlayRewardBeFlag(int index = 1) {
		return this.mPlayRewardData.Count > this.NowPlayRewardIndex + index;
	}

	/// <summary>
	/// Grants the current reward according to its type, using nRewardCount as the amount. A type
	/// with no case grants nothing but is still marked complete below.
	/// </summary>
	public void GetPlayReward() {
		switch(this.mPlayRewardData.GetData(this.NowPlayRewardIndex).eRewardType) {
		case DefineEnum.PlayRewardType.Gold:
			this.StoreAndAchievAddGold(this.mPlayRewardData.GetData(this.NowPlayRewardIndex).nRewardCount);
			break;
		case DefineEnum.PlayRewardType.MagicStone:
			this.AddMagicStone(this.mPlayRewardData.GetData(this.NowPlayRewardIndex).nRewardCount, false);
			break;
		case DefineEnum.PlayRewardType.BlackGold:
			this.AddBlackGold(this.mPlayRewardData.GetData(this.NowPlayRewardIndex).nRewardCount);
			break;
		case DefineEnum.PlayRewardType.BuffAutoSkill:
			this.BuyBuff(DefineEnum.StoreBuffType.AutoSkill, this.mPlayRewardData.GetData(this.NowPlayRewardIndex).nRewardCount);
			break;
		case DefineEnum.PlayRewardType.BuffGold2X:
			this.BuyBuff(DefineEnum.StoreBuffType.Gold, this.mPlayRewardData.GetData(this.NowPlayRewardIndex).nRewardCount);
			break;
		case DefineEnum.PlayRewardType.RebirthPoint:
			this.addRebirthPoint(this.mPlayRewardData.GetData(this.NowPlayRewardIndex).nRewardCount);
			break;
		case DefineEnum.PlayRewardType.BossTicket:
			this.BuyTicket(this.mPlayRewardData.GetData(this.NowPlayRewardIndex).nRewardCount, DefineEnum.GameMode.Boss);
			break;
		case DefineEnum.PlayRewardType.InfiniteTicket:
			this.BuyTicket(this.mPlayRewardData.GetData(this.NowPlayRewardIndex).nRewardCount, DefineEnum.GameMode.Infinite);
			break;
		case DefineEnum.PlayRewardType.GoldTicket:
			this.BuyTicket(this.mPlayRewardData.GetData(this.NowPlayRewardIndex).nRewardCount, DefineEnum.GameMode.Gold);
			break;
		}
		// Completion is recorded and the timer reset before the save, so a reward taken once is
		// persisted as taken. PlayRewardInitialize then moves the index to the first reward still
		// open.
		this.mPlayRewardData.GetData(this.NowPlayRewardIndex).bRewardCompleteFlag = true;
		this.NowPlayRewardIndex++;
		this.PlayRewardTime = 0f;
		this.SaveDataFile();
		this.PlayRewardInitialize();
		this.GM.PlayRewardNextProcess();
	}

	/// <summary>
	/// Does the same completion bookkeeping as GetPlayReward but grants nothing itself.
	/// </summary>
	public void GetPlayRewardGold() {
		this.mPlayRewardData.GetData(this.NowPlayRewardIndex).bRewardCompleteFlag = true;
		this.NowPlayRewardIndex++;
		this.PlayRewardTime = 0f;
		this.SaveDataFile();
		this.PlayRewardInitialize();
		this.GM.PlayRewardNextProcess();
	}



	/// <summary>
	/// Calls GetSkeletonData on every monster prefab's skeleton asset. This builds the skeleton
	/// data now instead of when a monster first spawns.
	/// </summary>
	public void UseMonsterSkeletonDataLoad() {
		for(int i = 0; i < ResourceManager.GetInstance().MonsterObjectList.Count; i++) {
			GameObject gameObject = ResourceManager.GetInstance().MonsterObjectList[i].MonsterObject as GameObject;
			gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(false);
		}
	}

	/// <summary>
	/// Hands out pool slots in round-robin order and wraps to 0 at MonsterPoolMaxCount. With a pool
	/// size of N, call N+1 returns the first object again. bUseFlag is not consulted.
	/// </summary>
	public MonsterObject GetMonsterObject() {
		MonsterObject result = null;
		if(this.MonsterPoolIndex >= CommonHeader.MonsterPoolMaxCount) {
			this.MonsterPoolIndex = 0;
		}
		result = this.MonsterPoolArray[this.MonsterPoolIndex].mObject;
		this.MonsterPoolIndex++;
		return result;
	}

	/// <summary>
	/// Instantiates one monster prefab per pool slot under GM.MonsterPoolParent and restarts the
	/// round-robin at slot 0.
	/// </summary>
	public void MonsterPoolInitialize() {
		this.MonsterPoolArray = new DefineStruct.MonsterPoolObject[CommonHeader.MonsterPoolMaxCount];
		for(int i = 0; i < CommonHeader.MonsterPoolMaxCount; i++) {
			this.MonsterPoolArray[i] = new DefineStruct.MonsterPoolObject();
			this.MonsterPoolArray[i].bUseFlag = false;
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Object/Monster/monster")) as GameObject;
			this.MonsterPoolArray[i].mObject = gameObject.GetComponent<MonsterObject>();
			this.MonsterPoolArray[i].mObject.transform.parent = this.GM.MonsterPoolParent.transform;
		}
		this.MonsterPoolIndex = 0;
	}

	/// <summary>
	/// Only hides the pooled objects. The array and MonsterPoolIndex stay as they are, so later
	/// GetMonsterObject calls continue the rotation.
	/// </summary>
	public void MonsterPoolClear() {
		for(int i = 0; i < CommonHeader.MonsterPoolMaxCount; i++) {
			this.MonsterPoolArray[i].mObject.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the first popup of the rating chain. Its yes button leads to FirstReviewYes and its no
	/// button leads to FirstReviewNo.
	/// </summary>
	public void startReview() {
		ReviewPopup popup = DormeBex.PopupManager.instance.CreatePopup<ReviewPopup>(DefineEnum.PopupType.ReviewPopup);
		popup.Setting(string.Empty, HDTextLanguage.TextManager.instance.GetText("FirstReviewCommonText"), false, new ReviewPopup.ButtonDelegate(this.FirstReviewYes), new ReviewPopup.ButtonDelegate(this.FirstReviewNo));
		popup.ButtonTextSetting("FirstReviewYesButtonText", "FirstReviewNoButtonText");
	}

	/// <summary>
	/// Reuses the popup that is already open, swapping in the second question and its two buttons.
	/// </summary>
	private void FirstReviewYes() {
		ReviewPopup popup = DormeBex.PopupManager.instance.GetPopup<ReviewPopup>(DefineEnum.PopupType.ReviewPopup);
		popup.Setting(string.Empty, string.Format(HDTextLanguage.TextManager.instance.GetText("SecondReviewCommonText"), new object[0]), false, new ReviewPopup.ButtonDelegate(this.SecondReviewYes), new ReviewPopup.ButtonDelegate(this.SecondReviewNo));
		popup.ButtonTextSetting("SecondReviewYesButtonText", "SecondReviewNoButtonText");
	}

	/// <summary>
	/// Ends the chain with a single-button notice whose button leads to EndRewviewOkay.
	/// </summary>
	private void FirstReviewNo() {
		ReviewPopup popup = DormeBex.PopupManager.instance.GetPopup<ReviewPopup>(DefineEnum.PopupType.ReviewPopup);
		popup.Setting(string.Empty, string.Format(HDTextLanguage.TextManager.instance.GetText("ThirdReviewTitleText"), new object[0]), true, new ReviewPopup.ButtonDelegate(this.EndRewviewOkay), null);
		popup.ButtonTextSetting("Common_Okay", "Common_Okay");
	}

	/// <summary>
	/// Closes the popup and opens the store page, then sets both flags to true.
	/// </summary>
	private void SecondReviewYes() {
		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.ReviewPopup);
		Application.OpenURL("market://details?id=com.example.heroassassin2");
		this.mReviewGoFlag = true;
		this.mReviewFlag = true;
	}

	/// <summary>
	/// This is the only ending of the chain that leaves mReviewFlag false.
	/// </summary>
	private void SecondReviewNo() {
		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.ReviewPopup);
		this.mReviewFlag = false;
	}

	private void EndRewviewOkay() {
		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.ReviewPopup);
		this.mReviewFlag = true;
	}



	/// <summary>
	/// Rebuilds the ranking snapshot. It takes the first costume marked in use (keeping the old
	/// number if none is) and copies the equipped item and pet for each type. It then adds the top
	/// 8 artifacts and the top 3 unlocked conquerors.
	/// </summary>
	public void SendRankinDataSetting() {
		this.mMyRankingInfo.vArtifactList.Clear();
		this.mMyRankingInfo.vConquerorList.Clear();
		for(int i = 0; i < this.vCostumeInfo.Count; i++) {
			if(this.vCostumeInfo[i].bUseFlag) {
				this.mMyRankingInfo.nCostumeNumber = i;
				break;
			}
		}
		for(int j = 0; j < this.vEquipUseStorage.Count; j++) {
			this.mMyRankingInfo.vEquipList[(DefineEnum.EquipType)j] = this.vEquipUseStorage[(DefineEnum.EquipType)j];
		}
		for(int k = 0; k < this.vPetUseStorage.Count; k++) {
			this.mMyRankingInfo.vPetList[(DefineEnum.PetType)k] = this.vPetUseStorage[(DefineEnum.PetType)k];
		}
		List<Vector2> list = new List<Vector2>();
		for(int l = 0; l < (int)DefineEnum.ArtifactType.MAX; l++) {
			if(this.mArtifactDataList[(DefineEnum.ArtifactType)l].nLevel > 0) {
				// Each artifact is packed as a Vector2, with the type index in x and the level in
				// y.
				list.Add(new Vector2((float)l, (float)this.mArtifactDataList[(DefineEnum.ArtifactType)l].nLevel));
			}
		}
		if(list.Count > 1) {
			// Sorts by level, highest first. List.Sort is not stable, so the order among artifacts
			// with the same level is unspecified.
			list.Sort(delegate(Vector2 u1, Vector2 u2) {
				if(u1.y > u2.y)
					return -1;
				if(u1.y < u2.y)
					return 1;
				return 0;
			}
			);
		}
		for(int i = 0; i < 8; i++) {
			if(list.Count > i) {
				this.mMyRankingInfo.vArtifactList.Add(list[i]);
			}
		}
		List<DefineStruct.ConquerorData> list2 = new List<DefineStruct.ConquerorData>();
		for(int l = 0; l < (int)DefineEnum.ConquerorType.MAX; l++) {
			if(this.m_vConquerorDataList[(DefineEnum.ConquerorType)l].bConquerorUnlockFlag) {
				list2.Add(this.m_vConquerorDataList[(DefineEnum.ConquerorType)l]);
			}
		}
		if(list2.Count > 1) {
			// Ranks conquerors by evolution level and then by current level, both descending. For
			// example, evolution 2 at level 5 comes before evolution 1 at level 30.
			list2.Sort(delegate(DefineStruct.ConquerorData u1, DefineStruct.ConquerorData u2) {
				if(u1.nConquerorEvolutionLevel > u2.nConquerorEvolutionLevel)
					return -1;
				if(u1.nConquerorEvolutionLevel < u2.nConquerorEvolutionLevel)
					return 1;
				if(u1.nConquerorNowLevel > u2.nConquerorNowLevel)
					return -1;
				if(u1.nConquerorNowLevel < u2.nConquerorNowLevel)
					return 1;
				return 0;
			}
			);
		}
		for(int i = 0; i < 3; i++) {
			if(list2.Count > i) {
				this.mMyRankingInfo.vConquerorList.Add(list2[i]);
			}
		}
	}





	/// <summary>
	/// For each of the 5 equip types, lights the tab badge when any stored item's grade exceeds the
	/// equipped item's grade. The overall badge lights if any tab does.
	/// </summary>
	public void EquipNotiRefresh() {
		bool flag = false;
		for(int i = 0; i < 5; i++) {
			for(int j = 0; j < this.vEquipStorage[(DefineEnum.EquipType)i].Count; j++) {
				if(this.vEquipStorage[(DefineEnum.EquipType)i][j].Grade > this.vEquipUseStorage[(DefineEnum.EquipType)i].Grade) {
					flag = true;
					this.GM.mEquipTabObject.NotiSprites[i].SetActive(true);
					break;
				}
				// This runs for every item that is not better. The break above stops the loop on
				// the first better item, so the badge's final state is true exactly when one
				// exists.
				this.GM.mEquipTabObject.NotiSprites[i].SetActive(false);
			}
			// An empty storage never enters the inner loop, so its badge is cleared here.
			if(this.vEquipStorage[(DefineEnum.EquipType)i].Count == 0) {
				this.GM.mEquipTabObject.NotiSprites[i].SetActive(false);
			}
		}
		this.GM.EquipNotiSprite.SetActive(flag);
	}

	/// <summary>
	/// Applies the same badge rule to the 2 pet types.
	/// </summary>
	public void PetNotiRefresh() {
		bool flag = false;
		for(int i = 0; i < 2; i++) {
			for(int j = 0; j < this.vPetStorage[(DefineEnum.PetType)i].Count; j++) {
				if(this.vPetStorage[(DefineEnum.PetType)i][j].Grade > this.vPetUseStorage[(DefineEnum.PetType)i].Grade) {
					flag = true;
					this.GM.mPetTabObject.PetNotiSprites[i].SetActive(true);
					break;
				}
				this.GM.mPetTabObject.PetNotiSprites[i].SetActive(false);
			}
			if(this.vPetStorage[(DefineEnum.PetType)i].Count == 0) {
				this.GM.mPetTabObject.PetNotiSprites[i].SetActive(false);
			}
		}
		this.GM.PetNotiSprite.SetActive(flag);
	}

	public void AchievementNotiRefresh() {
		bool possibleAchievReward = this.GetPossibleAchievReward();
		this.GM.AchievementNotiSprite.SetActive(possibleAchievReward);
	}

	public void ArtifactNotiRefresh() {
		this.GM.ArtifactNotiSprite.SetActive(this.isPossibleBuyArtifact());
	}

	/// <summary>
	/// The coroutine runs on GM and starts only while AchievementPopFlag is false.
	/// </summary>
	public void StartAchievementPop(string comment) {
		if(!this.AchievementPopFlag) {
			this.GM.StartCoroutine(this.GM.StartAchievementPop(comment));
			return;
		}
	}

	/// <summary>
	/// Triggers FireAttack on each monster that is alive, in the MOVE state, and left of half the
	/// screen width in local x. For example, a ScreenSize.x of 1280 sets the cutoff at 640.
	/// </summary>
	public void FireBomb() {
		float num = this.ScreenSize.x * 0.5f;
		for(int i = 0; i < this.vMonsterColliderList.size; i++) {
			if((float)this.vMonsterColliderList[i].Monstertransform.localPosition.x < num) {
				if(this.vMonsterColliderList[i].Stat.sHp.Value > 0L) {
					if(this.vMonsterColliderList[i].Stat.CharacterState == DefineEnum.CharacterState.MOVE) {
						this.vMonsterColliderList[i].FireAttack();
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses the same filter as FireBomb but calls IceAttack.
	/// </summary>
	public void IceBomb() {
		float num = this.ScreenSize.x * 0.5f;
		for(int i = 0; i < this.vMonsterColliderList.size; i++) {
			if((float)this.vMonsterColliderList[i].Monstertransform.localPosition.x < num) {
				if(this.vMonsterColliderList[i].Stat.sHp.Value > 0L) {
					if(this.vMonsterColliderList[i].Stat.CharacterState == DefineEnum.CharacterState.MOVE) {
						this.vMonsterColliderList[i].IceAttack();
					}
				}
			}
		}
	}

	/// <summary>
	/// An attack plays once, on the attacker animation for FairyType 0 and on the healer animation
	/// for any other value. The other states loop on both fairies.
	/// </summary>
	public void PetAnimation(int FairyType, DefineEnum.FairyAnimationType eType) {
		switch(eType) {
		case DefineEnum.FairyAnimationType.Attack:
			if(FairyType == 0) {
				Util.instance.PlaySpineAnimation(this.GM.AttackerFairyAnimation, "attack", false, 1f);
			}
			else {
				Util.instance.PlaySpineAnimation(this.GM.HealerFairyAnimation, "attack", false, 1f);
			}
			break;
		case DefineEnum.FairyAnimationType.Wait:
			Util.instance.PlaySpineAnimation(this.GM.AttackerFairyAnimation, "waiting", true, 1f);
			Util.instance.PlaySpineAnimation(this.GM.HealerFairyAnimation, "waiting", true, 1f);
			break;
		case DefineEnum.FairyAnimationType.Running:
			Util.instance.PlaySpineAnimation(this.GM.AttackerFairyAnimation, "running", true, 1f);
			Util.instance.PlaySpineAnimation(this.GM.HealerFairyAnimation, "running", true, 1f);
			break;
		case DefineEnum.FairyAnimationType.Dead:
			Util.instance.PlaySpineAnimation(this.GM.AttackerFairyAnimation, "dead", true, 1f);
			Util.instance.PlaySpineAnimation(this.GM.HealerFairyAnimation, "dead", true, 1f);
			break;
		}
	}

	/// <summary>
	/// True only while both fairies at index 1 are still in the Purchase state, meaning neither has
	/// been bought.
	/// </summary>
	public bool GetFairyPackageBuyPossible() {
		if(this.vAttackerFairyInfo[1].ePurchaseState != DefineEnum.FairyState.Purchase || this.vHealerFairyInfo[1].ePurchaseState != DefineEnum.FairyState.Purchase) {
			return false;
		}
		return true;
	}



	/// <summary>
	/// Applies the same test to the fairies at index 5.
	/// </summary>
	public bool GetFairyPackage2BuyPossible() {
		if(this.vAttackerFairyInfo[5].ePurchaseState != DefineEnum.FairyState.Purchase || this.vHealerFairyInfo[5].ePurchaseState != DefineEnum.FairyState.Purchase) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// True when the stored time is 0 or when at least 3600 units of LocalTime have passed since
	/// it.
	/// </summary>
	public bool GetPackagePopupActivePossible() {
		if(this.PackagePopupActiveTimeCycle == 0f) {
			return true;
		}
		if(this.LocalTime - this.PackagePopupActiveTimeCycle >= 3600f) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Moves a stored ad time up to now only when it lies in the past. A future time is kept, and
	/// an index outside the array is ignored.
	/// </summary>
	public void setAdLimitTime(int index) {
		if(this.AdLimitTimeDate.Length > index) {
			if(this.AdLimitTimeDate[index] < DateTime.Now) {
				this.AdLimitTimeDate[index] = DateTime.Now;
			}
		}
	}

	/// <summary>
	/// An index outside the array reads as the current time.
	/// </summary>
	public DateTime getAdLimitTime(int index) {
		if(this.AdLimitTimeDate.Length > index) {
			return this.AdLimitTimeDate[index];
		}
		return DateTime.Now;
	}

	public bool getAdViewPossibleFlag() {
		return true;
	}

	public double getAdWaitMinTime() {
		// Gives 300 seconds minus the time elapsed since the stored ad time for the slot
		// m_eNowBuffType. For example, a time set 120 seconds ago leaves 180, and the result turns
		// negative after 300 seconds.
		return 300.0 - (DateTime.Now - this.AdLimitTimeDate[(int)this.m_eNowBuffType]).TotalSeconds;
	}

	public bool getAdViewPossibleFlag(int index) {
		return true;
	}

	public double getAdWaitMinTime(int index) {
		return 300.0 - (DateTime.Now - this.AdLimitTimeDate[index]).TotalSeconds;
	}

	/// <summary>
	/// Every missile launch flips MissileDirection, so successive shots alternate direction. The
	/// target is a random on-screen monster, which is null when none are present.
	/// </summary>
	public void CreateFireBall(Vector3 StartPosition, DefineEnum.ConquerorType eType) {
		FireBallMissile fireBallMissile = null;
		fireBallMissile = this.vFireBallMissileStorage.GetStorageObject();
		fireBallMissile.transform.parent = this.GM.CharacterParent.transform;
		fireBallMissile.transform.localScale = new Vector3(1f, 1f);
		fireBallMissile.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0f);
		this.MissileDirection = !this.MissileDirection;
		fireBallMissile.ShootMissile(this.GetRandomScreenInMonsterObject(), this.MissileDirection, eType);
	}

	public void CreateArcherArrow(Vector3 StartPosition, DefineEnum.ConquerorType eType) {
		ArcherArrowMissile archerArrowMissile = null;
		archerArrowMissile = this.vArcherArrowStorage.GetStorageObject();
		archerArrowMissile.transform.parent = this.GM.CharacterParent.transform;
		archerArrowMissile.transform.localScale = new Vector3(1f, 1f);
		archerArrowMissile.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0f);
		this.MissileDirection = !this.MissileDirection;
		archerArrowMissile.ShootMissile(this.GetRandomScreenInMonsterObject(), this.MissileDirection, eType);
	}

	/// <summary>
	/// Unlike the fire ball and arrow, knives and blood are placed by world position and sized by
	/// ThrowingKnifeSize.
	/// </summary>
	public void CreateBonusMissile(Vector3 StartPosition) {
		KnifeObject knifeObject = this.vKnifeStorage.GetStorageObject();
		knifeObject.transform.parent = this.GM.MissileParent.transform;
		knifeObject.transform.localScale = new Vector3(this.ThrowingKnifeSize, this.ThrowingKnifeSize);
		knifeObject.transform.position = new Vector3(StartPosition.x, StartPosition.y, 0f);
		this.MissileDirection = !this.MissileDirection;
		knifeObject.ShootMissile(this.GetRandomScreenInMonsterObject(), this.MissileDirection);
	}

	public void CreateBloodMissile(Vector3 StartPosition) {
		FlyBloodObject flyBloodObject = this.vFlyBloodStorage.GetStorageObject();
		flyBloodObject.transform.parent = this.GM.MissileParent.transform;
		flyBloodObject.transform.localScale = new Vector3(this.ThrowingKnifeSize, this.ThrowingKnifeSize);
		flyBloodObject.transform.position = new Vector3(StartPosition.x, StartPosition.y, 0f);
		this.MissileDirection = !this.MissileDirection;
		// Blood flies toward the hero rather than toward a monster.
		flyBloodObject.ShootMissile(this.mHeroObject, this.MissileDirection);
	}

	/// <summary>
	/// Fires min(nAttCount, monsters present) missiles. For example, nAttCount 5 with 3 monsters
	/// fires 3, and no monsters fires none. Each missile picks its own random target, so the same
	/// monster can be hit more than once.
	/// </summary>
	public void CreateSubHeroMissile(Vector3 StartPosition, DefineEnum.ConquerorType type) {
		int i;
		if(this.mConquerorData.GetData((int)type).nAttCount > this.vMonsterColliderList.size) {
			i = this.vMonsterColliderList.size;
		}
		else {
			i = this.mConquerorData.GetData((int)type).nAttCount;
		}
		for(int j = 0; j < i; j++) {
			SubHeroMissileObject subHeroMissileObject = this.vSubMissileStorage.GetStorageObject();
			subHeroMissileObject.transform.parent = this.GM.MissileParent.transform;
			subHeroMissileObject.transform.localScale = new Vector3(70f, 70f);
			subHeroMissileObject.transform.position = new Vector3(StartPosition.x, StartPosition.y, -19f);
			this.MissileDirection = !this.MissileDirection;
			subHeroMissileObject.ShootMissile(this.GetRandomScreenInMonsterObject(), this.MissileDirection, type);
		}
	}

	public MonsterObject GetRandomScreenInMonsterObject() {
		if(this.vMonsterColliderList.size > 0) {
			// Random.Range with int bounds excludes the upper bound, so the index stays within the
			// list.
			int index = UnityEngine.Random.Range(0, this.vMonsterColliderList.size);
			return this.vMonsterColliderList[index];
		}
		return null;
	}




	/// <summary>
	/// Starts a dash when the nearest monster enters the dash rectangle, no dash is active, and
	/// that monster has not already triggered one. A hit happens only while the monster is inside
	/// the attack rectangle, alive, and in the MOVE state.
	/// </summary>
	public void DashCheck() {
		MonsterObject nearMonster = this.GetNearMonster();
		if(nearMonster != null) {
			if(!this.isDash && this.CollisionCheck(this.GM.mDashRect, nearMonster.MonsterRect) && !nearMonster.isDashed) {
				this.CommonSpeed = 2.5f;
				nearMonster.isDashed = true;
				this.isDash = true;
			}
			if(this.CollisionCheck(this.GM.mAttackRect, nearMonster.MonsterRect) && nearMonster.Stat.CharacterState == DefineEnum.CharacterState.MOVE && nearMonster.Stat.sHp.Value > 0L) {
				this.AttackCheck(nearMonster);
				this.ArtifactCheck(nearMonster);
			}
		}
	}

	/// <summary>
	/// A dash hit applies DashAttack to the target and to every monster inside the dash rectangle,
	/// then ends the dash. A normal hit applies the hero's NormalAttack value to every monster
	/// inside the attack rectangle. Monsters inside the dash rectangle are also marked as dashed,
	/// so they cannot start a new dash.
	/// </summary>
	private void AttackCheck(MonsterObject monsterObject) {
		if(this.isDash) {
			this.mHeroObject.DashAttack();
			this.CommonSpeedSetting();
			monsterObject.DashAttack();
			for(int i = 0; i < this.vMonsterColliderList.size; i++) {
				if(this.CollisionCheck(this.GM.mDashRect, this.vMonsterColliderList[i].MonsterRect)) {
					this.vMonsterColliderList[i].isDashed = true;
					this.vMonsterColliderList[i].DashAttack();
				}
			}
			this.isDash = false;
		}
		else {
			this.CommonSpeedSetting();
			int num = this.mHeroObject.NormalAttack();
			for(int j = 0; j < this.vMonsterColliderList.size; j++) {
				if(this.CollisionCheck(this.GM.mAttackRect, this.vMonsterColliderList[j].MonsterRect)) {
					this.vMonsterColliderList[j].Attack(num);
				}
				if(this.CollisionCheck(this.GM.mDashRect, this.vMonsterColliderList[j].MonsterRect)) {
					this.vMonsterColliderList[j].isDashed = true;
				}
			}
		}
	}

	/// <summary>
	/// Slot 1 shows the Map-purpose artifact and slot 2 shows the Attribute artifact. When there is
	/// no Map artifact, the Attribute artifact moves to slot 1 and slot 2 is hidden. A level label
	/// is rewritten only when its slot's artifact type changes.
	/// </summary>
	private void ArtifactCheck(MonsterObject monsterObject) {
		DefineEnum.ArtifactType useArtifactType = this.GetUseArtifactType(monsterObject, DefineEnum.ArtifactPurposeType.Map);
		if(useArtifactType != DefineEnum.ArtifactType.None) {
			this.GM.ArtifactUseLabelObject.SetActive(true);
			this.GM.ArtifactUISprite1.gameObject.SetActive(true);
			DefineStruct.ArtifactData data = this.mArtifactData.GetData(useArtifactType);
			this.GM.ArtifactUISprite1.spriteName = data.SpriteName;
			if(this.GM.ArtifactUseType1 != useArtifactType) {
				this.GM.ArtifactUILevelLabel1.ForceText(string.Format("Lv.{0}", this.mArtifactDataList[useArtifactType].nLevel));
			}
			this.GM.ArtifactUseType1 = useArtifactType;
			useArtifactType = this.GetUseArtifactType(monsterObject, DefineEnum.ArtifactPurposeType.Attribute);
			if(useArtifactType != DefineEnum.ArtifactType.None) {
				this.GM.ArtifactUISprite2.gameObject.SetActive(true);
				data = this.mArtifactData.GetData(useArtifactType);
				this.GM.ArtifactUISprite2.spriteName = data.SpriteName;
				if(this.GM.ArtifactUseType2 != useArtifactType) {
					this.GM.ArtifactUILevelLabel2.ForceText(string.Format("Lv.{0}", this.mArtifactDataList[useArtifactType].nLevel));
				}
				this.GM.ArtifactUseType2 = useArtifactType;
			}
			else {
				this.GM.ArtifactUISprite2.gameObject.SetActive(false);
			}
		}
		else {
			this.GM.ArtifactUISprite1.gameObject.SetActive(false);
			this.GM.ArtifactUISprite2.gameObject.SetActive(false);
			useArtifactType = this.GetUseArtifactType(monsterObject, DefineEnum.ArtifactPurposeType.Attribute);
			if(useArtifactType != DefineEnum.ArtifactType.None) {
				this.GM.ArtifactUISprite1.gameObject.SetActive(true);
				DefineStruct.ArtifactData data2 = this.mArtifactData.GetData(useArtifactType);
				this.GM.ArtifactUISprite1.spriteName = data2.SpriteName;
				if(this.GM.ArtifactUseType1 != useArtifactType) {
					this.GM.ArtifactUILevelLabel1.ForceText(string.Format("Lv.{0}", this.mArtifactDataList[useArtifactType].nLevel));
				}
				this.GM.ArtifactUseType1 = useArtifactType;
				this.GM.ArtifactUseLabelObject.SetActive(true);
			}
			else {
				this.GM.ArtifactUISprite1.gameObject.SetActive(false);
				this.GM.ArtifactUseLabelObject.SetActive(false);
			}
		}
	}

	public void KnifeDieDashOff() {
		this.isDash = false;
		this.CommonSpeedSetting();
	}

	/// <summary>
	/// In Normal mode, replaying a wave below the best wave runs at ClearAfterSpeed. Every other
	/// case runs at 1.
	/// </summary>
	public void CommonSpeedSetting() {
		if(this.eGameMode == DefineEnum.GameMode.Normal) {
			if(this.sBestWave.Value > this.nNowWave.Value) {
				this.CommonSpeed = CommonHeader.ClearAfterSpeed;
			}
			else {
				this.CommonSpeed = 1f;
			}
		}
		else {
			this.CommonSpeed = 1f;
		}
	}

	/// <summary>
	/// Unlike CommonSpeedSetting, this ignores the game mode and returns 0.8 of ClearAfterSpeed for
	/// replayed waves. For example, a ClearAfterSpeed of 2 would give 1.6.
	/// </summary>
	public float CommonSubCharSpeed() {
		if(this.sBestWave.Value > this.nNowWave.Value) {
			return CommonHeader.ClearAfterSpeed * 0.8f;
		}
		return 1f;
	}

	/// <summary>
	/// Picks the monster with the smallest local x below 200 whose world x lies right of the hero.
	/// If none qualifies, the index stays 0 and the first listed monster is returned. An empty list
	/// returns null.
	/// </summary>
	private MonsterObject GetNearMonster() {
		float num = 200f;
		int index = 0;
		for(int i = 0; i < this.vMonsterColliderList.size; i++) {
			if(num > vMonsterColliderList[i].Monstertransform.localPosition.x) {
				if(this.mHeroObject.transform.position.x < (float)this.vMonsterColliderList[i].Monstertransform.position.x) {
					index = i;
					num = this.vMonsterColliderList[i].Monstertransform.localPosition.x;
				}
			}
		}

		return this.vMonsterColliderList.size != 0 ? this.vMonsterColliderList[index] : null;
	}

	/// <summary>
	/// Tests whether two rectangles overlap, where x and y are the minimum edges and z and w the
	/// maximum edges. Touching edges count as overlap: (0,0,10,10) against (10,5,20,15) returns
	/// true.
	/// </summary>
	private bool CollisionCheck(Vector4 rect1, Vector4 rect2) {
		if(rect1.w < rect2.y) {
			return false;
		}
		if(rect1.y > rect2.w) {
			return false;
		}
		if(rect1.z < rect2.x) {
			return false;
		}
		if(rect1.x > rect2.z) {
			return false;
		}
		return true;
	}
}
