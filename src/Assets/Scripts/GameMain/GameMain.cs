/*
 * Places the hero group as conqueror heroes unlock, lays out the HUD for each game mode, counts
 * down bought buffs each frame, takes time spent away off tickets and explorations, and opens
 * popups for achievements, wave warps and ad-granted buffs. HeroPositionSetting either snaps the
 * group into place or starts MoveToPosition. Both paths end by activating the hero named by the
 * last entry of DM.vConquerorOrderList and rebuilding mDashRect and mAttackRect. BuffUpdate and
 * the two time-reward methods change buff, ticket and exploration state held on DM. The three buff
 * buttons set nowBuffAdsType, then AdsYes or AdsNo answers the shared SelectPopup.
 */
using System;
using System.Collections;
using DormeBex;
using UnityEngine;

public partial class GameMain : SceneBase
{
	/// <summary>
	/// Picks the group slot from how many conquerors are unlocked: 0 to 5 use slot 0, 6 to 8 use
	/// slot 1, and 9 or more use slot 2. index adds 0.005 per step to the walking speed, so index 3
	/// walks 0.015 faster than the common sub-character speed.
	/// </summary>
	public void HeroPositionSetting(int index)
	{
		// Looks up each key from 0 to Count-1, cast to ConquerorType, and counts those whose
		// unlock flag is set.
		int count = 0;
		for (int i = 0; i < this.DM.m_vConquerorDataList.Count; i++)
		{
			if (this.DM.m_vConquerorDataList[(DefineEnum.ConquerorType)i].bConquerorUnlockFlag)
			{
				count++;
			}
		}
		switch (count)
		{
		// With no conqueror unlocked, no hero is activated. The group is only placed at slot 0 and
		// the button bounds are rebuilt.
		case 0:
			this.CharacterParentPos.position = this.mHeroPositions[0].position;
			// Packs the left, bottom, right and top edges into a Vector4, taken from the widget's
			// current world position and half of mDashRealSize. It is rebuilt right after the
			// group is moved so the stored bounds match where the widgets are now.
			this.mDashRect = new Vector4(this.mDashWidget.transform.position.x - this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y - this.mDashRealSize.y * 0.5f, this.mDashWidget.transform.position.x + this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y + this.mDashRealSize.x * 0.5f);
			this.mAttackRect = new Vector4(this.mAttackWidget.transform.position.x - this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y - this.mAttackRealSize.y * 0.5f, this.mAttackWidget.transform.position.x + this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y + this.mAttackRealSize.x * 0.5f);
			this.backupSubHeroCount = 0;
			break;
		// Counts 1 to 5 stay in slot 0. Each of them activates the newest conqueror, meaning the
		// last entry in vConquerorOrderList, mapped through GetConquerorHeroOrder to its slot in
		// mConquerorHeros.
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
			// Setting, then SetActive, then ChangeSubSkin, then the looping "walking" animation.
			// The same order is repeated in every branch and at the end of MoveToPosition.
			this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].Setting((DefineEnum.ConquerorType)this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1]);
			this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].gameObject.SetActive(true);
			this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].ChangeSubSkin();
			Util.instance.PlaySpineAnimation(this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].SubCharAnimation, "walking", true, this.DM.CommonSubCharSpeed() + ((float)index * 0.005f));
			this.CharacterParentPos.position = this.mHeroPositions[0].position;
			this.mDashRect = new Vector4(this.mDashWidget.transform.position.x - this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y - this.mDashRealSize.y * 0.5f, this.mDashWidget.transform.position.x + this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y + this.mDashRealSize.x * 0.5f);
			this.mAttackRect = new Vector4(this.mAttackWidget.transform.position.x - this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y - this.mAttackRealSize.y * 0.5f, this.mAttackWidget.transform.position.x + this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y + this.mAttackRealSize.x * 0.5f);
			this.backupSubHeroCount = 0;
			break;
		// Count 6 is where the group first moves to slot 1. Any backupSubHeroCount other than -1
		// glides the group there over 0.5 seconds. A value of -1 snaps it there at once.
		case 6:
			if (this.backupSubHeroCount != -1)
			{
				// The coroutine itself activates the new hero once the glide ends, so this branch
				// does not activate it here.
				this.StartCoroutine(this.MoveToPosition(this.CharacterParentPos.gameObject, this.CharacterParentPos.transform.position, this.mHeroPositions[1].position, 0.5f, index));
			}
			else
			{
				this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].Setting((DefineEnum.ConquerorType)this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1]);
				this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].gameObject.SetActive(true);
				this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].ChangeSubSkin();
				Util.instance.PlaySpineAnimation(this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].SubCharAnimation, "walking", true, this.DM.CommonSubCharSpeed() + ((float)index * 0.005f));
				this.CharacterParentPos.position = this.mHeroPositions[1].position;
				this.mDashRect = new Vector4(this.mDashWidget.transform.position.x - this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y - this.mDashRealSize.y * 0.5f, this.mDashWidget.transform.position.x + this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y + this.mDashRealSize.x * 0.5f);
				this.mAttackRect = new Vector4(this.mAttackWidget.transform.position.x - this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y - this.mAttackRealSize.y * 0.5f, this.mAttackWidget.transform.position.x + this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y + this.mAttackRealSize.x * 0.5f);
			}
			// Reset on every path, so the -1 that selects an instant snap lasts for only one call.
			this.backupSubHeroCount = 0;
			break;
		// Counts 7 and 8 are already at slot 1, so the group is snapped there without a glide.
		case 7:
		case 8:
			this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].Setting((DefineEnum.ConquerorType)this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1]);
			this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].gameObject.SetActive(true);
			this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].ChangeSubSkin();
			Util.instance.PlaySpineAnimation(this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].SubCharAnimation, "walking", true, this.DM.CommonSubCharSpeed() + ((float)index * 0.005f));
			this.CharacterParentPos.position = this.mHeroPositions[1].position;
			this.mDashRect = new Vector4(this.mDashWidget.transform.position.x - this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y - this.mDashRealSize.y * 0.5f, this.mDashWidget.transform.position.x + this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y + this.mDashRealSize.x * 0.5f);
			this.mAttackRect = new Vector4(this.mAttackWidget.transform.position.x - this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y - this.mAttackRealSize.y * 0.5f, this.mAttackWidget.transform.position.x + this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y + this.mAttackRealSize.x * 0.5f);
			this.backupSubHeroCount = 0;
			break;
		// Count 9 is where the group first moves to slot 2. It uses the same glide-or-snap choice
		// on backupSubHeroCount as count 6.
		case 9:
			if (this.backupSubHeroCount != -1)
			{
				this.StartCoroutine(this.MoveToPosition(this.CharacterParentPos.gameObject, this.CharacterParentPos.transform.position, this.mHeroPositions[2].position, 0.5f, index));
			}
			else
			{
				this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].Setting((DefineEnum.ConquerorType)this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1]);
				this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].gameObject.SetActive(true);
				this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].ChangeSubSkin();
				Util.instance.PlaySpineAnimation(this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].SubCharAnimation, "walking", true, this.DM.CommonSubCharSpeed() + ((float)index * 0.005f));
				this.CharacterParentPos.position = this.mHeroPositions[2].position;
				this.mDashRect = new Vector4(this.mDashWidget.transform.position.x - this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y - this.mDashRealSize.y * 0.5f, this.mDashWidget.transform.position.x + this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y + this.mDashRealSize.x * 0.5f);
				this.mAttackRect = new Vector4(this.mAttackWidget.transform.position.x - this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y - this.mAttackRealSize.y * 0.5f, this.mAttackWidget.transform.position.x + this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y + this.mAttackRealSize.x * 0.5f);
			}
			this.backupSubHeroCount = 0;
			break;
		// Ten or more unlocked conquerors snap to slot 2, the last slot used.
		default:
			this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].Setting((DefineEnum.ConquerorType)this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1]);
			this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].gameObject.SetActive(true);
			this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].ChangeSubSkin();
			Util.instance.PlaySpineAnimation(this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].SubCharAnimation, "walking", true, this.DM.CommonSubCharSpeed() + ((float)index * 0.005f));
			this.CharacterParentPos.position = this.mHeroPositions[2].position;
			this.mDashRect = new Vector4(this.mDashWidget.transform.position.x - this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y - this.mDashRealSize.y * 0.5f, this.mDashWidget.transform.position.x + this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y + this.mDashRealSize.x * 0.5f);
			this.mAttackRect = new Vector4(this.mAttackWidget.transform.position.x - this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y - this.mAttackRealSize.y * 0.5f, this.mAttackWidget.transform.position.x + this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y + this.mAttackRealSize.x * 0.5f);
			this.backupSubHeroCount = 0;
			break;
		}
	}

	/// <summary>
	/// Glides MoveObject from startPosition to endPosition over mTime seconds of real time. It then
	/// activates the newest conqueror hero with a walking speed based on index.
	/// </summary>
	private IEnumerator MoveToPosition(GameObject MoveObject, Vector2 startPosition, Vector2 endPosition, float mTime, int index)
	{
		// Time.realtimeSinceStartup is not scaled by Time.timeScale, so the glide still advances
		// while game time is slowed or paused.
		float StartTime = Time.realtimeSinceStartup;
		float percent = (float)Util.instance.GetTimePercent(StartTime, (double)mTime);
		// CulValue is start minus end. Subtracting CulValue times percent moves from start toward
		// end. For example, start (0,0), end (2,0) and percent 0.25 give x = 0 - (-2 × 0.25) =
		// 0.5.
		Vector2 CulValue = new Vector2(startPosition.x - endPosition.x, startPosition.y - endPosition.y);
		// The loop stops after the first frame whose percent reaches 1. That frame may have placed
		// the object slightly past the end.
		while ((double)percent < 1.0)
		{
			percent = (float)Util.instance.GetTimePercent(StartTime, (double)mTime);
			if (MoveObject != null)
			{
				// Assigning a Vector2 to transform.position sets z to 0 through Unity's implicit
				// conversion.
				MoveObject.transform.position = new Vector2(startPosition.x - CulValue.x * percent, startPosition.y - CulValue.y * percent);
			}
			// Both button rectangles are rebuilt every frame of the glide, so they track the
			// widgets while the group moves.
			this.mDashRect = new Vector4(this.mDashWidget.transform.position.x - this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y - this.mDashRealSize.y * 0.5f, this.mDashWidget.transform.position.x + this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y + this.mDashRealSize.x * 0.5f);
			this.mAttackRect = new Vector4(this.mAttackWidget.transform.position.x - this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y - this.mAttackRealSize.y * 0.5f, this.mAttackWidget.transform.position.x + this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y + this.mAttackRealSize.x * 0.5f);
			yield return null;
		}
		if (MoveObject != null)
		{
			// Snaps exactly to the end so any overshoot from the last in-loop frame is removed.
			MoveObject.transform.position = endPosition;
		}
		this.mDashRect = new Vector4(this.mDashWidget.transform.position.x - this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y - this.mDashRealSize.y * 0.5f, this.mDashWidget.transform.position.x + this.mDashRealSize.x * 0.5f, this.mDashWidget.transform.position.y + this.mDashRealSize.x * 0.5f);
		this.mAttackRect = new Vector4(this.mAttackWidget.transform.position.x - this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y - this.mAttackRealSize.y * 0.5f, this.mAttackWidget.transform.position.x + this.mAttackRealSize.x * 0.5f, this.mAttackWidget.transform.position.y + this.mAttackRealSize.x * 0.5f);
		// Hero activation runs even if MoveObject was destroyed during the glide, because only the
		// position writes check for null.
		this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].Setting((DefineEnum.ConquerorType)this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1]);
		this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].gameObject.SetActive(true);
		this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].ChangeSubSkin();
		Util.instance.PlaySpineAnimation(this.mConquerorHeros[this.DM.GetConquerorHeroOrder(this.DM.vConquerorOrderList[this.DM.vConquerorOrderList.Count - 1])].SubCharAnimation, "walking", true, this.DM.CommonSubCharSpeed() + ((float)index * 0.005f));
		yield break;
	}

	/// <summary>
	/// Opens the wave move popup and lets its Setting call fill it in.
	/// </summary>
	public void ClickWarp()
	{
		WaveMovePopup waveMovePopup = DormeBex.PopupManager.instance.CreatePopup<WaveMovePopup>(DefineEnum.PopupType.WaveMovePopup);
		waveMovePopup.Setting();
	}

	/// <summary>
	/// Hides or shows HUD objects for DM.eGameMode. The ad button is hidden first, and only Single
	/// mode can turn it back on.
	/// </summary>
	public void UIButtonSettingForGameMode()
	{
		this.AdButton.SetActive(false);
		// A mode with no case keeps the current layout, apart from the ad button already being
		// hidden.
		switch (this.DM.eGameMode)
		{
		// Single mode shows the full main HUD, with the normal bottom tabs and skills. The
		// special-dungeon bottom bar and the pause button are hidden.
		case DefineEnum.GameMode.Single:
			this.mGoldObject.SetActive(true);
			this.mGoldStageGoldObject.SetActive(false);
			this.mBlackGoldObject.SetActive(false);
			this.MailBoxObject.SetActive(true);
			this.DailyRewardButton.SetActive(true);
			this.mMagicStoneObject.SetActive(true);
			this.WaveObject.SetActive(true);
			this.FlowObject.SetActive(true);
			this.MissionButtonObject.SetActive(true);
			this.PreferencesObject.SetActive(true);
			this.StartButtonObject.SetActive(true);
			this.PauseButtonObject.SetActive(false);
			this.RankingUIParent.SetActive(true);
			this.ArtifactButtonObject.SetActive(true);
			this.SpeicalDungeonButtonObject.SetActive(true);
			this.PlayRewardButtonObject.SetActive(true);
			this.NormalBottomTabObject.SetActive(true);
			this.NormalBottomSkillObject.SetActive(true);
			this.SpecialDungeonBottomObject.SetActive(false);
			this.ArtifactUIParent.SetActive(false);
			this.AfterSpeedObject.SetActive(false);
			// The ad button reappears only after more than CommonHeader.TreasureWaitTime seconds
			// have passed since DM.mLastTreasureTime by HDTime.Time.
			if ((HDTime.Time - DM.mLastTreasureTime).TotalSeconds > (double)CommonHeader.TreasureWaitTime)
			{
				this.AdButton.SetActive(true);
			}
			break;
		// Boss, Infinite and Gold hide the main HUD and show the special-dungeon bottom bar.
		// PauseButtonObject is left as it was in these modes.
		case DefineEnum.GameMode.Boss:
			this.mGoldObject.SetActive(false);
			this.mGoldStageGoldObject.SetActive(false);
			this.mBlackGoldObject.SetActive(false);
			this.mMagicStoneObject.SetActive(false);
			this.PreferencesObject.SetActive(false);
			this.MailBoxObject.SetActive(false);
			this.DailyRewardButton.SetActive(false);
			this.WaveObject.SetActive(false);
			this.FlowObject.SetActive(false);
			this.MissionButtonObject.SetActive(false);
			this.StartButtonObject.SetActive(false);
			this.RankingUIParent.SetActive(false);
			this.ArtifactButtonObject.SetActive(false);
			this.SpeicalDungeonButtonObject.SetActive(false);
			this.PlayRewardButtonObject.SetActive(false);
			this.NormalBottomTabObject.SetActive(false);
			this.NormalBottomSkillObject.SetActive(false);
			this.SpecialDungeonBottomObject.SetActive(true);
			this.ArtifactUIParent.SetActive(false);
			this.AfterSpeedObject.SetActive(false);
			break;
		case DefineEnum.GameMode.Infinite:
			this.mGoldObject.SetActive(false);
			this.mGoldStageGoldObject.SetActive(false);
			this.mBlackGoldObject.SetActive(false);
			this.mMagicStoneObject.SetActive(false);
			this.PreferencesObject.SetActive(false);
			this.MailBoxObject.SetActive(false);
			this.DailyRewardButton.SetActive(false);
			this.WaveObject.SetActive(false);
			this.FlowObject.SetActive(false);
			this.MissionButtonObject.SetActive(false);
			this.StartButtonObject.SetActive(false);
			this.RankingUIParent.SetActive(false);
			this.ArtifactButtonObject.SetActive(false);
			this.SpeicalDungeonButtonObject.SetActive(false);
			this.PlayRewardButtonObject.SetActive(false);
			this.NormalBottomTabObject.SetActive(false);
			this.NormalBottomSkillObject.SetActive(false);
			this.SpecialDungeonBottomObject.SetActive(true);
			this.ArtifactUIParent.SetActive(false);
			this.AfterSpeedObject.SetActive(false);
			break;
		// Gold is the only special mode that shows the gold-stage currency object.
		case DefineEnum.GameMode.Gold:
			this.mGoldObject.SetActive(false);
			this.mGoldStageGoldObject.SetActive(true);
			this.mBlackGoldObject.SetActive(false);
			this.mMagicStoneObject.SetActive(false);
			this.PreferencesObject.SetActive(false);
			this.MailBoxObject.SetActive(false);
			this.DailyRewardButton.SetActive(false);
			this.WaveObject.SetActive(false);
			this.FlowObject.SetActive(false);
			this.MissionButtonObject.SetActive(false);
			this.StartButtonObject.SetActive(false);
			this.RankingUIParent.SetActive(false);
			this.ArtifactButtonObject.SetActive(false);
			this.SpeicalDungeonButtonObject.SetActive(false);
			this.PlayRewardButtonObject.SetActive(false);
			this.NormalBottomTabObject.SetActive(false);
			this.NormalBottomSkillObject.SetActive(false);
			this.SpecialDungeonBottomObject.SetActive(true);
			this.ArtifactUIParent.SetActive(false);
			this.AfterSpeedObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Runs per frame and counts down every active store buff. Whole elapsed seconds move from the
	/// fractional accumulator fTime into longTime, the remaining seconds.
	/// </summary>
	private void BuffUpdate()
	{
		for (int i = 0; i < (int)DefineEnum.StoreBuffType.Count; i++)
		{
			if (this.DM.vBuffData[(DefineEnum.StoreBuffType)i].bUseFlag)
			{
				// Adds this frame's delta. For example, 0.98 plus 0.05 gives fTime 1.03, which
				// takes 1 second off longTime and leaves 0.03.
				this.DM.vBuffData[(DefineEnum.StoreBuffType)i].fTime += Time.deltaTime;
				if (this.DM.vBuffData[(DefineEnum.StoreBuffType)i].fTime >= 1f)
				{
					this.DM.vBuffData[(DefineEnum.StoreBuffType)i].longTime -= (long)this.DM.vBuffData[(DefineEnum.StoreBuffType)i].fTime;
					// Keeps only the fraction, so time below one second carries into the next
					// frame instead of being lost.
					this.DM.vBuffData[(DefineEnum.StoreBuffType)i].fTime -= (int)this.DM.vBuffData[(DefineEnum.StoreBuffType)i].fTime;
				}
				TimeSpan ts = TimeSpan.FromSeconds((double)this.DM.vBuffData[(DefineEnum.StoreBuffType)i].longTime);
				// The label is rewritten only when the seconds component changes from the last
				// value stored for this buff in backupSeconds. That means roughly once a second
				// rather than every frame.
				if (ts.Seconds != this.backupSeconds[i])
				{
					switch (this.DM.eGameMode)
					{
					case DefineEnum.GameMode.Single:
						// Hours != 0 picks the hour format, which is given TotalHours. For
						// example, 90000 seconds has Hours 1 but shows 25 hours, because whole
						// days are folded into the hour count.
						if (ts.Hours != 0)
						{
							this.SingleBuffTimeLabel[i].ForceText(string.Format(CommonHeader.HourTimeFormat, (int)ts.TotalHours, ts.Minutes, ts.Seconds));
						}
						else
						{
							this.SingleBuffTimeLabel[i].ForceText(string.Format(CommonHeader.TimeFormat, ts.Minutes, ts.Seconds));
						}
						break;
					// Every mode other than Single writes to the special-mode buff labels in
					// SPBuffTimeLabel.
					default:
						if (ts.Hours != 0)
						{
							this.SPBuffTimeLabel[i].ForceText(string.Format(CommonHeader.HourTimeFormat, (int)ts.TotalHours, ts.Minutes, ts.Seconds));
						}
						else
						{
							this.SPBuffTimeLabel[i].ForceText(string.Format(CommonHeader.TimeFormat, ts.Minutes, ts.Seconds));
						}
						break;
					}
					this.backupSeconds[i] = ts.Seconds;
				}
				// When the time runs out, the buff's flag is cleared, the buff sprites are
				// refreshed through BuffSpriteCheck, and the label shows "OFF". The cleared flag
				// keeps later frames from counting it further.
				if (this.DM.vBuffData[(DefineEnum.StoreBuffType)i].longTime <= 0L)
				{
					this.DM.vBuffData[(DefineEnum.StoreBuffType)i].bUseFlag = false;
					this.BuffSpriteCheck();
					switch (this.DM.eGameMode)
					{
					case DefineEnum.GameMode.Single:
						this.SingleBuffTimeLabel[i].ForceText("OFF");
						// continue only moves on to the next buff, since nothing follows inside
						// the loop.
						continue;
					default:
						this.SPBuffTimeLabel[i].ForceText("OFF");
						continue;
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the time since DM.mLastSaveDateTime to ticket time and to running explorations. It
	/// does nothing when the saved time is not earlier than HDTime.Time.
	/// </summary>
	private void ComebackRewardProcess()
	{
		TimeSpan _lastTick = new TimeSpan(this.DM.mLastSaveDateTime.Ticks);
		TimeSpan _presentTick = new TimeSpan(HDTime.Time.Ticks);
		// Comparing tick values keeps a clock that went backward from producing a negative elapsed
		// time.
		if (_lastTick.TotalSeconds < _presentTick.TotalSeconds)
		{
			TimeSpan PassTime = new TimeSpan(HDTime.Time.Ticks - this.DM.mLastSaveDateTime.Ticks);
			if (PassTime.TotalSeconds > 0.0)
			{
				// The ticket time is lowered by the full elapsed seconds, converted to float.
				this.DM.MinusTicketTime((float)PassTime.TotalSeconds);
				for (int j = 0; j < this.DM.vExploreInfo.Count; j++)
				{
					// Only explorations that are running and still have time left are reduced.
					if (this.DM.vExploreInfo[j].bIsExplore && this.DM.vExploreInfo[j].nRemainTime > 0f)
					{
						this.DM.vExploreInfo[j].nRemainTime -= (float)PassTime.TotalSeconds;
						// The remaining time is clamped at 0. For example, 30 seconds left and 100
						// seconds away gives 0, not -70.
						if (this.DM.vExploreInfo[j].nRemainTime <= 0f)
						{
							this.DM.vExploreInfo[j].nRemainTime = 0f;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the time since DM.mBackgroundModeTime to tickets and explorations. It uses the same
	/// steps and clamping as ComebackRewardProcess, but measures from a different timestamp and
	/// also logs the elapsed seconds.
	/// </summary>
	private void CommonTimeReward()
	{
		TimeSpan _lastTick = new TimeSpan(this.DM.mBackgroundModeTime.Ticks);
		TimeSpan _presentTick = new TimeSpan(HDTime.Time.Ticks);
		// Skipped when the background timestamp is not earlier than HDTime.Time, so no negative
		// time is applied.
		if (_lastTick.TotalSeconds < _presentTick.TotalSeconds)
		{
			TimeSpan PassTime = new TimeSpan(HDTime.Time.Ticks - this.DM.mBackgroundModeTime.Ticks);
			Debug.Log("TelviNo Back Time : " + PassTime.TotalSeconds);
			if (PassTime.TotalSeconds > 0.0)
			{
				this.DM.MinusTicketTime((float)PassTime.TotalSeconds);
				// Running explorations with time left lose the elapsed seconds, clamped at 0.
				for (int j = 0; j < this.DM.vExploreInfo.Count; j++)
				{
					if (this.DM.vExploreInfo[j].bIsExplore && this.DM.vExploreInfo[j].nRemainTime > 0f)
					{
						this.DM.vExploreInfo[j].nRemainTime -= (float)PassTime.TotalSeconds;
						if (this.DM.vExploreInfo[j].nRemainTime <= 0f)
						{
							this.DM.vExploreInfo[j].nRemainTime = 0f;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Turns auto play off before the achievement popup opens.
	/// </summary>
	public void ClickAchievement()
	{
		this.AutoPlayOnOff(false);
		AchievementPopup achievementPopup = DormeBex.PopupManager.instance.CreatePopup<AchievementPopup>(DefineEnum.PopupType.AchievementPopup);
		achievementPopup.Setting();
	}

	/// <summary>
	/// All three buff buttons open the same ad offer popup, wired to AdsYes and AdsNo. They differ
	/// only in the buff stored in nowBuffAdsType.
	/// </summary>
	public void ClickBuffAutoSkill()
	{
		SelectPopup selectPopup = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
		selectPopup.Setting(HDTextLanguage.TextManager.instance.GetText("NextButton_RightNowRevivalText2"), HDTextLanguage.TextManager.instance.GetText("AdsBuffCommentText"), false, new SelectPopup.ButtonDelegate(this.AdsYes), new SelectPopup.ButtonDelegate(this.AdsNo), true);
		selectPopup.OkayMultiLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
		selectPopup.NoButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Close"));
		// Set after the popup is built. AdsYes does not read it itself; it stays in the field for
		// later use.
		this.nowBuffAdsType = DefineEnum.StoreBuffType.AutoSkill;
	}

	public void ClickBuffGold2X()
	{
		SelectPopup selectPopup = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
		selectPopup.Setting(HDTextLanguage.TextManager.instance.GetText("NextButton_RightNowRevivalText2"), HDTextLanguage.TextManager.instance.GetText("AdsBuffCommentText"), false, new SelectPopup.ButtonDelegate(this.AdsYes), new SelectPopup.ButtonDelegate(this.AdsNo), true);
		selectPopup.OkayMultiLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
		selectPopup.NoButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Close"));
		this.nowBuffAdsType = DefineEnum.StoreBuffType.Gold;
	}

	public void ClickBuffEquipment()
	{
		SelectPopup selectPopup = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
		selectPopup.Setting(HDTextLanguage.TextManager.instance.GetText("NextButton_RightNowRevivalText2"), HDTextLanguage.TextManager.instance.GetText("AdsBuffCommentText"), false, new SelectPopup.ButtonDelegate(this.AdsYes), new SelectPopup.ButtonDelegate(this.AdsNo), true);
		selectPopup.OkayMultiLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
		selectPopup.NoButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Close"));
		this.nowBuffAdsType = DefineEnum.StoreBuffType.Equipment;
	}

	/// <summary>
	/// Starts the ad with OnBuffAdsShowResultCallBack as its result handler and stamps
	/// DataManager.instance.mAdPlayTime with unscaled real time. It then closes the select popup.
	/// </summary>
	private void AdsYes()
	{
		AdsManager.Instance.ShowAd(new AdsManager.AdsResultCallback(this.OnBuffAdsShowResultCallBack));
		DataManager.instance.mAdPlayTime = Time.realtimeSinceStartup;
		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
	}

	/// <summary>
	/// Declining only closes the popup, and nowBuffAdsType keeps its last value.
	/// </summary>
	private void AdsNo()
	{
		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
	}
}
