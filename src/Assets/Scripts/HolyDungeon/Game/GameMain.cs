/*
 * Drives several effects in the game scene: ranking pop-ups after ranking callbacks, a floating
 * stat-change banner, content-lock and buff icons, sub-hero slots and a battery-saving clock.
 * Ranking results are read from DM.mMyRankingInfo. Coroutines show them by sliding a navigator in,
 * flipping its label to reveal a better rank when there is one, then sliding it back out.
 * ShowDPSChange, or its delayed form ShowDPSCo, loads the previous and new values, builds a format
 * string in dpsSB and sets mDPSAniType to Ready; DPSProcess then advances that state machine by
 * Time.deltaTime on each call. BSMProcess steps battery-save timing the same way, and most shared
 * state lives in DM and the fields of this class.
 */
using UnityEngine;
using System.Collections;
using DormeBex;
using HDTextLanguage;

// Manage game scene
public partial class GameMain : SceneBase 
{
	// Normal Ranking Refresh Coroutine Function
	private IEnumerator NormalRankingRefreshCo(DefineEnum.GameMode eMode)
	{
		// Only the Single mode fills best, now and score; for any other mode they stay 0, so the
		// navigator takes the best == 0 branch and shows rank 0, and the title and sprites keep
		// whatever state they had.
		float WaitTime = 0;
		float percent = 0;
		
		int best = 0;
		int now = 0;
		long score = 0;
		
		if (eMode == DefineEnum.GameMode.Single)
		{
			// best is the previous ranking and now the current one, both looked up by RankingType;
			// when best is greater than now, the arrows below treat it as a rise.
			best = DM.mMyRankingInfo.vPrevRankingList[DefineEnum.RankingType.Single];
			now = DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Single];
			score = DM.mMyRankingInfo.vScoreList[DefineEnum.RankingType.Single];
			
			StageRankingTitleLabel.text = TextManager.instance.GetText("NormalRankingTitleText");
			InfiniteRankingSprite.SetActive(false);
			NormalRankingSprite.SetActive(true);
		}
		
		// The tween starts left of the loading sprite by the navigator's own width (x = -(loading
		// width + navigator width)) and ends one navigator width right of the current position,
		// keeping the current y; Play(true) runs it forward.
		StageRankingNavigatorTP.from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width - StageRankingNavigatorTP.gameObject.GetComponent<UISprite>().width, StageRankingNavigatorTP.gameObject.transform.localPosition.y, 0);
		StageRankingNavigatorTP.to = new Vector3(StageRankingNavigatorTP.gameObject.transform.localPosition.x + StageRankingNavigatorTP.gameObject.GetComponent<UISprite>().width , StageRankingNavigatorTP.gameObject.transform.localPosition.y, 0);
		StageRankingNavigatorTP.Play(true);
		
		StageRankingScoreLabel.text = string.Format(CommonHeader.GoldFormat, score);
		
		// Branch examples: best 120, now 100 gives difference 20 > 0, so the label first shows 120
		// with a red up arrow and 20. Best 100, now 120 shows 120 with a blue down arrow and 20.
		// Best 0 means no earlier rank, and equal ranks show (-).
		if (best == 0)
		{
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}(-)", TextManager.instance.GetText("Common_Ranking"), now);
		}
		else if (best - now > 0)
		{
			// The ternary always yields best here because best == 0 was handled above, so the old
			// rank shows until the flip swaps in the new one.
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}[FF0000](▲{2:#,##0})[-]", TextManager.instance.GetText("Common_Ranking"), (best == 0) ? now : best, best - now);
		}
		else if (best - now < 0)
		{
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}[0000FF](▼{2:#,##0})[-]", TextManager.instance.GetText("Common_Ranking"), now, now - best);
		}
		else
		{
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}(-)", TextManager.instance.GetText("Common_Ranking"), now);
		}
		
		// Holds the label for one second of frame time before any flip.
		WaitTime = 0;
		while(true)
		{
			WaitTime += Time.deltaTime;
			
			if (WaitTime >= 1)	break;
			
			yield return null;
		}
		
		// Only a rise gets the flip: the label rotates about X toward 90 degrees, its text is
		// swapped while edge-on, then it rotates back.
		if (best - now > 0)
		{
			WaitTime = 0;
			while(true)
			{
				WaitTime += Time.deltaTime;
				
				// percent = elapsed / 0.7, and the loop ends when percent reaches 0.7, after about
				// 0.49 s; the angle is then about 63 degrees, and the next step snaps it to 90.
				percent = WaitTime / 0.7f;
				
				if (percent >= 0.7f)	break;
				
				StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler(90 * percent, 0, 0);
				
				yield return null;
			}
			
			StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler(90, 0, 0);
			// While the label is edge-on, its number changes from best to now and the same
			// up-arrow difference is kept.
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}[FF0000](▲{2:#,##0})[-]", TextManager.instance.GetText("Common_Ranking"), now, best - now);
			
			WaitTime = 0;
			while(true)
			{
				WaitTime += Time.deltaTime;
				
				percent = WaitTime / 0.7f;
				
				if (percent >= 0.7f)	break;
				
				// Turns back from 90 with the same timing, ending near 27 degrees before the reset
				// below sets it to 0.
				StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler(90 - (90 * percent), 0, 0);
				
				yield return null;
			}
		}
		
		// Resets the rotation on every branch, including ranks that did not rise.
		StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler(0, 0, 0);
		
		// Keeps the result visible for 1.5 s, then reverses the slide and rewinds the tween so the
		// next call starts from its from position.
		WaitTime = 0;
		while(true)
		{
			WaitTime += Time.deltaTime;
			
			if (WaitTime >= 1.5f)	break;
			
			yield return null;
		}
		
		StageRankingNavigatorTP.Play(false);
		StageRankingNavigatorTP.ResetToBeginning();
	}
	
	/// <summary>
	/// Starts the cumulative ranking display; the coroutine is started whatever bResult is.
	/// </summary>
	public void AccRankingCallback(bool bResult)
	{
		StartCoroutine(NormalAccRankingRefreshCo());
	}
	
	/// <summary>
	/// Follows the same sequence as NormalRankingRefreshCo but is fixed to RankingType.SingleAcc.
	/// The score label comes from DM.sAccWave instead of the ranking score list, and the title and
	/// sprites are always set.
	/// </summary>
	private IEnumerator NormalAccRankingRefreshCo()
	{
		float WaitTime = 0;
		float percent = 0;
		
		int best = 0;
		int now = 0;
		long score = 0;
		
		best = DM.mMyRankingInfo.vPrevRankingList[DefineEnum.RankingType.SingleAcc];
		now = DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.SingleAcc];
		score = DM.sAccWave.Value;
		
		StageRankingTitleLabel.text = TextManager.instance.GetText("NormalAccRankingTitleText");
		InfiniteRankingSprite.SetActive(false);
		NormalRankingSprite.SetActive(true);
		
		StageRankingNavigatorTP.from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width - StageRankingNavigatorTP.gameObject.GetComponent<UISprite>().width, StageRankingNavigatorTP.gameObject.transform.localPosition.y, 0);
		StageRankingNavigatorTP.to = new Vector3(StageRankingNavigatorTP.gameObject.transform.localPosition.x + StageRankingNavigatorTP.gameObject.GetComponent<UISprite>().width , StageRankingNavigatorTP.gameObject.transform.localPosition.y, 0);
		StageRankingNavigatorTP.Play(true);
		
		StageRankingScoreLabel.text = string.Format(CommonHeader.GoldFormat, score);
		
		if (best == 0)
		{
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}(-)", TextManager.instance.GetText("Common_Ranking"), now);
		}
		else if (best - now > 0)
		{
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}[FF0000](▲{2:#,##0})[-]", TextManager.instance.GetText("Common_Ranking"), (best == 0) ? now : best, best - now);
		}
		else if (best - now < 0)
		{
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}[0000FF](▼{2:#,##0})[-]", TextManager.instance.GetText("Common_Ranking"), now, now - best);
		}
		else
		{
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}(-)", TextManager.instance.GetText("Common_Ranking"), now);
		}
		
		WaitTime = 0;
		while(true)
		{
			WaitTime += Time.deltaTime;
			
			if (WaitTime >= 1)	break;
			
			yield return null;
		}
		
		// Same flip as in the mode-based coroutine, and it runs only when the cumulative rank
		// rose.
		if (best - now > 0)
		{
			WaitTime = 0;
			while(true)
			{
				WaitTime += Time.deltaTime;
				
				percent = WaitTime / 0.7f;
				
				if (percent >= 0.7f)	break;
				
				StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler(90 * percent, 0, 0);
				
				yield return null;
			}
			
			StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler(90, 0, 0);
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}[FF0000](▲{2:#,##0})[-]", TextManager.instance.GetText("Common_Ranking"), now, best - now);
			
			WaitTime = 0;
			while(true)
			{
				WaitTime += Time.deltaTime;
				
				percent = WaitTime / 0.7f;
				
				if (percent >= 0.7f)	break;
				
				StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler(90 - (90 * percent), 0, 0);
				
				yield return null;
			}
		}
		
		StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler(0, 0, 0);
		
		WaitTime = 0;
		while(true)
		{
			WaitTime += Time.deltaTime;
			
			if (WaitTime >= 1.5f)	break;
			
			yield return null;
		}
		
		StageRankingNavigatorTP.Play(false);
		StageRankingNavigatorTP.ResetToBeginning();
	}
	
	/// <summary>
	/// On a successful ranking result, refreshes the Single ranking display and labels. When the
	/// current wave is a multiple of 50 (50, 100, and also 0), it also sends the user info to the
	/// server; a false result does nothing.
	/// </summary>
	public void RankingCallback(bool bResult)
	{
		if (bResult)
		{
			StageRankingRefresh(DefineEnum.GameMode.Single);
			RankingLabelRefresh();
			
			if (DM.m_nNowWave % 50 == 0)
			{
				Web_RegistUserInfo B_RegistUserInfo = new Web_RegistUserInfo(null);
				LanviRex.NetworkManager.instance.Web_Request(B_RegistUserInfo, false);
			}
		}
	}
	
	// 환생 랭킹 등록 후 내 랭킹 표시와 서버의 유저 정보를 갱신
	public void UserInfoRefresh(bool bResult)
	{
		// A failed registration leaves both the labels and the server request untouched.
		if (bResult)
		{
			RankingLabelRefresh();
			Web_RegistUserInfo B_RegistUserInfo = new Web_RegistUserInfo(null);
			LanviRex.NetworkManager.instance.Web_Request(B_RegistUserInfo, false);
		}
	}
	
	/// <summary>
	/// Fills sub-hero slot i with the conqueror type at position i of DM.vConquerorOrderList and
	/// hides slots beyond that list. mConquerorHeros needs at least as many entries as
	/// DM.m_vConquerorDataList.
	/// </summary>
	public void SubHeroRefresh()
	{
		for(int i = 0; i < DM.m_vConquerorDataList.Count; i++)
		{
			if(DM.vConquerorOrderList.Count > i)
			{
				mConquerorHeros[i].Setting((DefineEnum.ConquerorType)DM.vConquerorOrderList[i]);
				
				// Only unlocked types are activated and set walking; locked ones are set up, but
				// their active state is left as it was.
				if (DM.m_vConquerorDataList[(DefineEnum.ConquerorType)DM.vConquerorOrderList[i]].bConquerorUnlockFlag)
				{
					mConquerorHeros[i].gameObject.SetActive(true);
					// Each slot adds 0.005 per index to the common speed, e.g. slot 2 walks at
					// common speed + 0.01, so the slots do not animate in step.
					Util.instance.PlaySpineAnimation(mConquerorHeros[i].SubCharAnimation, "walking", true, DM.CommonSubCharSpeed() + i*0.005f);
					mConquerorHeros[i].ChangeSubSkin();
				}
			}
			else
			{
				mConquerorHeros[i].gameObject.SetActive(false);
			}
		}
	}
	
	// Main DPS Value Update Function
	private void DPSProcess()
	{
		// Ready moves to Active for a gain (1.1 s wait) or ActiveDown for a loss. ActiveDown,
		// after 0.7 s, fades the back sprite out and moves to Active with a 0.5 s wait. Active
		// waits ActiveWaitTime, Numbering counts the value, and DeActive fades out and ends in
		// None; None does nothing.
		switch(mDPSAniType)
		{
		case DefineEnum.DPSAnimationType.Ready:
			mDPSChangeParentObject.SetActive(true);
			mDPSChangeParentWidget.color = new Color(1f, 1f, 1f, 1f);
			
			DPSAniTime = 0f;
			
			// A zero change counts as a gain. A gain fades the back sprite in after 1.1 s; a loss
			// fades it in after 0.3 s over 0.2 s, so ActiveDown can fade it out again.
			if (mNowDPSScore - mPrevDPSScore >= 0)
			{
				mDPSChangeWSpriteBackTC.from = new Color(1f, 1f, 1f, 0f);
				mDPSChangeWSpriteBackTC.to = new Color(1f, 1f, 1f, 1f);
				mDPSChangeWSpriteBackTC.delay = 1.1f;
				mDPSAniType = DefineEnum.DPSAnimationType.Active;
				ActiveWaitTime = 1.1f;
			}
			else
			{
				mDPSChangeWSpriteBackTC.from = new Color(1f, 1f, 1f, 0f);
				mDPSChangeWSpriteBackTC.to = new Color(1f, 1f, 1f, 1f);
				mDPSChangeWSpriteBackTC.delay = 0.3f;
				mDPSChangeWSpriteBackTC.duration = 0.2f;
				mDPSAniType = DefineEnum.DPSAnimationType.ActiveDown;
			}
			
			// Each tween is played forward and rewound, so a new stat change restarts the banner
			// animations from their beginning.
			mDPSChangeBackTS.Play(true);
			mDPSChangeBackTS.ResetToBeginning();
			mDPSChangeLabelTC.Play(true);
			mDPSChangeLabelTC.ResetToBeginning();
			mDPSChangeWSpriteFrontTC.Play(true);
			mDPSChangeWSpriteFrontTC.ResetToBeginning();
			mDPSChangeWSpriteBackTC.Play(true);
			mDPSChangeWSpriteBackTC.ResetToBeginning();
			
			// The dungeon label is put back at the local origin before its position tween replays.
			mDPSChangeDungeonLabelTP.gameObject.transform.localPosition = Vector3.zero;
			mDPSChangeDungeonLabelTP.Play(true);
			mDPSChangeDungeonLabelTP.ResetToBeginning();
			mDPSChangeDungeonLabelTA.Play(true);
			mDPSChangeDungeonLabelTA.ResetToBeginning();
			break;
			
		case DefineEnum.DPSAnimationType.ActiveDown:
			DPSAniTime += Time.deltaTime;
			
			if (DPSAniTime >= 0.7f)
			{
				mDPSAniType = DefineEnum.DPSAnimationType.Active;
				DPSAniTime = 0f;
				
				mDPSChangeWSpriteBackTC.from = new Color(1f, 1f, 1f, 1f);
				mDPSChangeWSpriteBackTC.to = new Color(1f, 1f, 1f, 0f);
				mDPSChangeWSpriteBackTC.delay = 0.4f;
				mDPSChangeWSpriteBackTC.duration = 0.5f;
				mDPSChangeWSpriteBackTC.Play(true);
				mDPSChangeWSpriteBackTC.ResetToBeginning();
				
				mDPSAniType = DefineEnum.DPSAnimationType.Active;
				ActiveWaitTime = 0.5f;
			}
			break;
			
		case DefineEnum.DPSAnimationType.Active:
			DPSAniTime += Time.deltaTime;
			
			if (DPSAniTime >= ActiveWaitTime)
			{
				mDPSAniType = DefineEnum.DPSAnimationType.Numbering;
				DPSAniTime = 0f;
			}
			break;
			
		case DefineEnum.DPSAnimationType.Numbering:
			DPSAniTime += Time.deltaTime;
			
			// percent = elapsed / 0.7, and counting runs while percent <= 0.7, the first 0.49 s.
			// Example: prev 1000, now 2000, distance 1000; at 0.35 s percent is 0.5 and the label
			// shows 1500, at 0.49 s about 1700, and after that it jumps to 2000.
			float percent = DPSAniTime / 0.7f;
			
			if (percent <= 0.7f)
			{
				if (mNowDPSScore - mPrevDPSScore >= 0)
				{
					long upScore = mPrevDPSScore + Mathf.FloorToInt(mDistance * percent);
					
					// The label is reformatted only when the shown value changes, so strings are
					// built only on frames where the number moves.
					if (mNowScreenScore != upScore)
					{
						mNowScreenScore = upScore;
						mDPSChangeLabel.text = string.Format(dpsSB.ToString(), mNowScreenScore, mDistance);
					}
				}
				else
				{
					// For a loss the value counts down from prev by the same fraction of the
					// distance.
					long downScore = mPrevDPSScore - Mathf.FloorToInt(mDistance * percent);
					
					if (mNowScreenScore != downScore)
					{
						mNowScreenScore = downScore;
						mDPSChangeLabel.text = string.Format(dpsSB.ToString(), mNowScreenScore, mDistance);
					}
				}
			}
			else if (mNowDPSScore - mPrevDPSScore >= 0)
			{
				if (mNowScreenScore != mNowDPSScore)
				{
					mNowScreenScore = mNowDPSScore;
					mDPSChangeLabel.text = string.Format(dpsSB.ToString(), mNowScreenScore, mDistance);
				}
			}
			else if (mNowScreenScore != mNowDPSScore)
			{
				mNowScreenScore = mNowDPSScore;
				mDPSChangeLabel.text = string.Format(dpsSB.ToString(), mNowScreenScore, mDistance);
			}
			
			// Numbering lasts 1.5 s in total, and the final value stays on screen from about 0.49
			// s until then.
			if (DPSAniTime >= 1.5f)
			{
				mDPSAniType = DefineEnum.DPSAnimationType.DeActive;
				DPSAniTime = 0f;
			}
			break;
			
		case DefineEnum.DPSAnimationType.DeActive:
			DPSAniTime += Time.deltaTime;
			
			// Alpha falls linearly from 1 to 0 over 0.2 s, e.g. 0.5 at 0.1 s; then the banner is
			// forced fully transparent, deactivated, and the state returns to None.
			float alpha = 1f - DPSAniTime / 0.2f;
			mDPSChangeParentWidget.color = new Color(1f, 1f, 1f, alpha);
			
			if (DPSAniTime >= 0.2f)
			{
				mDPSChangeParentWidget.color = new Color(1f, 1f, 1f, 0f);
				mDPSChangeParentObject.SetActive(false);
				mDPSAniType = DefineEnum.DPSAnimationType.None;
				DPSAniTime = 0f;
			}
			break;
		}
	}
	
	/// <summary>
	/// Waits WaitTime seconds of frame time, then does the same setup as the immediate path of
	/// ShowDPSChange.
	/// </summary>
	private IEnumerator ShowDPSCo(long prev, long now, DefineEnum.StatUpdateType eType, DefineEnum.PetAbilityType ePetAbilityType = DefineEnum.PetAbilityType.Att, float WaitTime = 0f)
	{
		float wTime = 0f;
		while(true)
		{
			wTime += Time.deltaTime;
			
			if (wTime >= WaitTime)	break;
			
			yield return null;
		}
		
		// dpsSB is cleared here as well because it is shared with ShowDPSChange, which may run
		// again during the wait.
		dpsSB.Remove(0, dpsSB.Length);
		
		// Hiding the banner and setting Ready lets the next DPSProcess call restart every tween.
		// mNowScreenScore is zeroed, so Numbering redraws as soon as a counted value differs from
		// 0.
		mDPSChangeParentObject.SetActive(false);
		mPrevDPSScore = prev;
		mNowDPSScore = now;
		mDistance = (long)Mathf.Abs(mPrevDPSScore - mNowDPSScore);
		mNowScreenScore = 0;
		mDPSAniType = DefineEnum.DPSAnimationType.Ready;
		DPSAniTime = 0f;
		
		// The prefix is the localized stat name: left weapon gives Att, jacket Hp, right weapon
		// KnifeAtt, head Def, knife BigKnifeAtt, and pets use their ability type. Equipment sets
		// the equip comment and pets the pet comment; other update types add no name and leave the
		// dungeon label unchanged.
		switch(eType)
		{
		case DefineEnum.StatUpdateType.WeaponL:
			dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Att"));
			mDungeonLabel.ForceText(TextManager.instance.GetText("EquipInstallCommentText"));
			break;
		case DefineEnum.StatUpdateType.Jacket:
			dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Hp"));
			mDungeonLabel.ForceText(TextManager.instance.GetText("EquipInstallCommentText"));
			break;
		case DefineEnum.StatUpdateType.WeaponR:
			dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_KnifeAtt"));
			mDungeonLabel.ForceText(TextManager.instance.GetText("EquipInstallCommentText"));
			break;
		case DefineEnum.StatUpdateType.Head:
			dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Def"));
			mDungeonLabel.ForceText(TextManager.instance.GetText("EquipInstallCommentText"));
			break;
		case DefineEnum.StatUpdateType.Knife:
			dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_BigKnifeAtt"));
			mDungeonLabel.ForceText(TextManager.instance.GetText("EquipInstallCommentText"));
			break;
		case DefineEnum.StatUpdateType.GroundPet:
			switch(ePetAbilityType)
			{
			case DefineEnum.PetAbilityType.Att:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Att"));
				break;
			case DefineEnum.PetAbilityType.Hp:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Hp"));
				break;
			case DefineEnum.PetAbilityType.Def:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Def"));
				break;
			case DefineEnum.PetAbilityType.KnifeAtt:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_KnifeAtt"));
				break;
			case DefineEnum.PetAbilityType.BigKnifeAtt:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_BigKnifeAtt"));
				break;
			}
			mDungeonLabel.ForceText(TextManager.instance.GetText("PetInstallCommentText"));
			break;
		case DefineEnum.StatUpdateType.FlyPet:
			switch(ePetAbilityType)
			{
			case DefineEnum.PetAbilityType.Att:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Att"));
				break;
			case DefineEnum.PetAbilityType.Hp:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Hp"));
				break;
			case DefineEnum.PetAbilityType.Def:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Def"));
				break;
			case DefineEnum.PetAbilityType.KnifeAtt:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_KnifeAtt"));
				break;
			case DefineEnum.PetAbilityType.BigKnifeAtt:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_BigKnifeAtt"));
				break;
			}
			mDungeonLabel.ForceText(TextManager.instance.GetText("PetInstallCommentText"));
			break;
		}
		
		// A space separates the name from the up or down format, which is filled with prev as {0}
		// and the distance as {1}; DPSProcess reuses the same string while counting.
		dpsSB.Append(" ");
		
		if (mNowDPSScore - mPrevDPSScore >= 0)
		{
			dpsSB.Append(CommonHeader.DPSUpFormat);
			mDPSChangeLabel.text = string.Format(dpsSB.ToString(), mPrevDPSScore, mDistance);
		}
		else
		{
			dpsSB.Append(CommonHeader.DPSDownFormat);
			mDPSChangeLabel.text = string.Format(dpsSB.ToString(), mPrevDPSScore, mDistance);
		}
	}
	
	/// <summary>
	/// Shows a stat-change banner from prev to now. With waitTime 0 it sets up at once; any other
	/// value passes the same arguments to ShowDPSCo, which waits first. Either way, the animation
	/// itself runs through DPSProcess.
	/// </summary>
	public void ShowDPSChange(long prev, long now, DefineEnum.StatUpdateType eType, DefineEnum.PetAbilityType ePetAbilityType = DefineEnum.PetAbilityType.Att, float waitTime = 0f)
	{
		dpsSB.Remove(0, dpsSB.Length);
		
		if (waitTime == 0f)
		{
			mDPSChangeParentObject.SetActive(false);
			mPrevDPSScore = prev;
			mNowDPSScore = now;
			mDistance = (long)Mathf.Abs(mPrevDPSScore - mNowDPSScore);
			mNowScreenScore = 0;
			mDPSAniType = DefineEnum.DPSAnimationType.Ready;
			DPSAniTime = 0f;
			
			// Chooses the stat name and comment the same way as ShowDPSCo.
			switch(eType)
			{
			case DefineEnum.StatUpdateType.WeaponL:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Att"));
				mDungeonLabel.ForceText(TextManager.instance.GetText("EquipInstallCommentText"));
				break;
			case DefineEnum.StatUpdateType.Jacket:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Hp"));
				mDungeonLabel.ForceText(TextManager.instance.GetText("EquipInstallCommentText"));
				break;
			case DefineEnum.StatUpdateType.WeaponR:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_KnifeAtt"));
				mDungeonLabel.ForceText(TextManager.instance.GetText("EquipInstallCommentText"));
				break;
			case DefineEnum.StatUpdateType.Head:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Def"));
				mDungeonLabel.ForceText(TextManager.instance.GetText("EquipInstallCommentText"));
				break;
			case DefineEnum.StatUpdateType.Knife:
				dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_BigKnifeAtt"));
				mDungeonLabel.ForceText(TextManager.instance.GetText("EquipInstallCommentText"));
				break;
			case DefineEnum.StatUpdateType.GroundPet:
				switch(ePetAbilityType)
				{
				case DefineEnum.PetAbilityType.Att:
					dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Att"));
					break;
				case DefineEnum.PetAbilityType.Hp:
					dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Hp"));
					break;
				case DefineEnum.PetAbilityType.Def:
					dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Def"));
					break;
				case DefineEnum.PetAbilityType.KnifeAtt:
					dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_KnifeAtt"));
					break;
				case DefineEnum.PetAbilityType.BigKnifeAtt:
					dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_BigKnifeAtt"));
					break;
				}
				mDungeonLabel.ForceText(TextManager.instance.GetText("PetInstallCommentText"));
				break;
			case DefineEnum.StatUpdateType.FlyPet:
				switch(ePetAbilityType)
				{
				case DefineEnum.PetAbilityType.Att:
					dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Att"));
					break;
				case DefineEnum.PetAbilityType.Hp:
					dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Hp"));
					break;
				case DefineEnum.PetAbilityType.Def:
					dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_Def"));
					break;
				case DefineEnum.PetAbilityType.KnifeAtt:
					dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_KnifeAtt"));
					break;
				case DefineEnum.PetAbilityType.BigKnifeAtt:
					dpsSB.Append(TextManager.instance.GetText("CharacterTabAbility_BigKnifeAtt"));
					break;
				}
				mDungeonLabel.ForceText(TextManager.instance.GetText("PetInstallCommentText"));
				break;
			}
			
			dpsSB.Append(" ");
			
			if (mNowDPSScore - mPrevDPSScore >= 0)
			{
				dpsSB.Append(CommonHeader.DPSUpFormat);
				mDPSChangeLabel.text = string.Format(dpsSB.ToString(), mPrevDPSScore, mDistance);
			}
			else
			{
				dpsSB.Append(CommonHeader.DPSDownFormat);
				mDPSChangeLabel.text = string.Format(dpsSB.ToString(), mPrevDPSScore, mDistance);
			}
		}
		else
		{
			StartCoroutine(ShowDPSCo(prev, now, eType, ePetAbilityType, waitTime));
		}
	}
	
	/// <summary>
	/// Unlocks each content whose opening stage is at most the best wave minus one, or that was
	/// bought in the store; e.g. opening stage 10 unlocks once the best wave is 11.
	/// LockOpenStageFlag makes the effect play only the first time. LockObjects and both flag
	/// arrays must be as long as CommonHeader.LockOpenStage.
	/// </summary>
	public void ContentsLockCheck()
	{
		for(int i = 0; i < CommonHeader.LockOpenStage.Length; i++)
		{
			if (CommonHeader.LockOpenStage[i] <= DM.sBestWave.Value - 1 || DM.LockContentsBuyStoreFlag[i])
			{
				LockObjects[i].SetActive(false);
				
				if (!DM.LockOpenStageFlag[i])
				{
					EffectManager.instance.Play(DefineEnum.EffectType.StatUpEffect, LockObjects[i].transform.position, new Vector3(50f, 50f, 50f), 1f);
					DM.LockOpenStageFlag[i] = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Maps the clicked lock object's name to a content title and its opening stage, then shows a
	/// toast. Names must match the scene objects exactly; any other name does nothing.
	/// </summary>
	public void ClickLockButton(GameObject objects)
	{
		if (objects.name.Equals("ArtifactLock"))
		{
			PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ContentsLockCommentText"), TextManager.instance.GetText("Common_Artifact"), CommonHeader.LockOpenStage[(int)DefineEnum.LockOpenType.Artifact]), false);
		}
		else if (objects.name.Equals("SpecialDungeonLock"))
		{
			PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ContentsLockCommentText"), TextManager.instance.GetText("AdventureText"), CommonHeader.LockOpenStage[(int)DefineEnum.LockOpenType.SpecialDungeon]), false);
		}
		else if (objects.name.Equals("EquipLock"))
		{
			PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ContentsLockCommentText"), TextManager.instance.GetText("TabText_Equipment"), CommonHeader.LockOpenStage[(int)DefineEnum.LockOpenType.Equipment]), false);
		}
		else if (objects.name.Equals("SkillLock"))
		{
			PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ContentsLockCommentText"), TextManager.instance.GetText("TabText_Skill"), CommonHeader.LockOpenStage[(int)DefineEnum.LockOpenType.Skill]), false);
		}
		else if (objects.name.Equals("PetLock"))
		{
			PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ContentsLockCommentText"), TextManager.instance.GetText("TabText_Pet"), CommonHeader.LockOpenStage[(int)DefineEnum.LockOpenType.Pet]), false);
		}
		else if (objects.name.Equals("RevivalLock"))
		{
			PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ContentsLockCommentText"), TextManager.instance.GetText("TabButtonRebornText"), CommonHeader.LockOpenStage[(int)DefineEnum.LockOpenType.Rebirth]), false);
		}
	}
	
	/// <summary>
	/// While the special dungeon button shows, every buff icon is hidden; otherwise icon i follows
	/// the use flag of buff type i. BuffUseSprites needs at least DM.vBuffData.Count entries, and
	/// buff types must be numbered from 0.
	/// </summary>
	public void BuffSpriteCheck()
	{
		if (mSpecialDungeonButton.activeSelf)
		{
			for(int i = 0; i < BuffUseSprites.Length; i++)
			{
				BuffUseSprites[i].SetActive(false);
			}
		}
		else
		{
			for(int i = 0; i < DM.vBuffData.Count; i++)
			{
				BuffUseSprites[i].SetActive(DM.vBuffData[(DefineEnum.StoreBuffType)i].bUseFlag);
			}
		}
	}
	
	/// <summary>
	/// Pauses the game before opening the pause popup.
	/// </summary>
	public void ClickPauseButton()
	{
		DataManager.instance.GamePause(true);
		PopupManager.instance.CreatePopup<PausePopup>(DefineEnum.PopupType.PausePopup);
	}
	
	public void ClickExitPowerSavingMode()
	{
		DM.SetBatterySaveMode(false);
	}
	
	/// <summary>
	/// While battery saving is enabled but not yet on, idle time accumulates, and save mode turns
	/// on after 60, 120, 180 or 300 s depending on the chosen time type; any other type never
	/// triggers it.
	/// </summary>
	private void BSMProcess()
	{
		if (DM.BatterySaveModeActiveFlag && !DM.mBatterySaveModeFlag)
		{
			DM.BatterySaveModeStartWaitTime += Time.deltaTime;
			
			switch(DM.BatterySaveModeTimeType)
			{
			case DefineEnum.BSMTimeType.BSM_1Time:
				if (DM.BatterySaveModeStartWaitTime >= 60f)	DM.SetBatterySaveMode(true);
				break;
			case DefineEnum.BSMTimeType.BSM_2Time:
				if (DM.BatterySaveModeStartWaitTime >= 120f)	DM.SetBatterySaveMode(true);
				break;
			case DefineEnum.BSMTimeType.BSM_3Time:
				if (DM.BatterySaveModeStartWaitTime >= 180f)	DM.SetBatterySaveMode(true);
				break;
			case DefineEnum.BSMTimeType.BSM_5Time:
				if (DM.BatterySaveModeStartWaitTime >= 300f)	DM.SetBatterySaveMode(true);
				break;
			}
		}
		
		if (DM.mBatterySaveModeFlag)
		{
			// In save mode a clock is drawn, and the colon toggles whenever the second changes, so
			// it blinks once per second.
			if (BSMSecTime != HDTime.Time.Second)
			{
				BSMColonFlag = !BSMColonFlag;
				BSMColonLabel.SetActive(BSMColonFlag);
				BSMSecTime = HDTime.Time.Second;
			}
			
			if (BSMMinTime != HDTime.Time.Minute)
			{
				// Minutes and hours are redrawn only when they change, padded to two digits, e.g.
				// 7 becomes 07.
				BSMMinLabel.text = string.Format("{0:d2}", HDTime.Time.Minute);
				BSMMinTime = HDTime.Time.Minute;
			}
			
			if (BSMHourTime != HDTime.Time.Hour)
			{
				BSMHourLabel.text = string.Format("{0:d2}", HDTime.Time.Hour);
				BSMHourTime = HDTime.Time.Hour;
			}
		}
	}
}
