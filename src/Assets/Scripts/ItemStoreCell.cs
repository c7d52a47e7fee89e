/*
 * Shows one row of the in-game item store and carries out its purchase, reading the row's data
 * from DataManager.mStoreItemData by mCellIndex. Init, Next and Prev set the index and redraw.
 * ClickBuy spends magic stones at once for buffs and tickets. Equipment and pet gambles go through
 * a server check instead: GambleCallback handles the reply and calls GiveItem only on success, and
 * stones are spent there. ClickAd and OnAdsShowResultCallBack grant buffs for a watched ad, and a
 * playback shorter than five seconds counts as failed.
 */
using UnityEngine;
using DormeBex;
using Model;
using DefineEnum;
using LanviRex;
using HDTextLanguage;
using LitJson;
using HDCoroutine;

public class ItemStoreCell : MonoBehaviour
{
    public UIWidget BackgroundWidget;
    public UISprite ProductSprite;
	public HDLabel ProductTitleLabel;
	public HDLabel ProductCommentLabel;
	public HDLabel MagicCostLabel;
	public GameObject MagicStoneButton;
	public GameObject AdButton;

    public Transform CellTrans;
    /// <summary>
    /// Row of DataManager.mStoreItemData shown by this cell. Every handler reads it again when it
    /// runs, so a recycled cell always acts on its current row.
    /// </summary>
    public int mCellIndex;

	private DataManager DM;
	/// <summary>
	/// Counts how often BlockYes has opened the VocPopup, so the popup opens at most once per cell
	/// instance.
	/// </summary>
	private int vocCount;

	void Awake()
	{
		// Cached in Awake so Init and the click handlers can use DM without looking up the
		// singleton each time.
		DM = DataManager.instance;
	}

	public void Init(int CellIndex)
	{
        mCellIndex = CellIndex;
        Refresh();
	}

    /// <summary>
    /// Next and Prev do the same thing as Init. They exist so a scrolling list can hand a recycled
    /// cell a new row index and have it redrawn.
    /// </summary>
    public void Next(int cellIndex)
	{       
		mCellIndex = cellIndex;
        Refresh();
	}

    public void Prev(int cellIndex)
	{
		mCellIndex = cellIndex;
        Refresh();
    }

	/// <summary>
	/// Redraws title, comment, cost, payment button and icon from the current row. Payment types
	/// other than 0 and 1 leave both buttons as they were, and product types not in the icon switch
	/// keep the sprite from the row shown before.
	/// </summary>
	void Refresh()
	{
		ProductTitleLabel.ForceText(TextManager.instance.GetText(DM.mStoreItemData.GetData (mCellIndex).strTitle));
		ProductCommentLabel.ForceText(TextManager.instance.GetText(DM.mStoreItemData.GetData (mCellIndex).strComment));

		switch(DM.mStoreItemData.GetData (mCellIndex).nPaymentType)
		{
			// Payment type 0 is paid by watching an ad, so only the ad button is visible. Type 1
			// is paid in magic stones.
			case 0:
				MagicStoneButton.SetActive(false);
				AdButton.SetActive(true);
				break;
			case 1:
				MagicStoneButton.SetActive(true);
				AdButton.SetActive(false);
                break;
		}
        
		// The cost is always written to the label, even when the ad button is the one showing.
		MagicCostLabel.ForceText(string.Format(CommonHeader.numberFormat, DM.mStoreItemData.GetData (mCellIndex).nCost));

		switch(DM.mStoreItemData.GetData (mCellIndex).eProductType)
		{
			case ItemStoreProductType.AutoSkillBuff:
				ProductSprite.spriteName = "ui_storeitem_11";
                break;
            case ItemStoreProductType.Gold2XBuff:
				ProductSprite.spriteName = "ui_storeitem_12";
                break;
            case ItemStoreProductType.BossTicket:
				ProductSprite.spriteName = "ui_storeitem_13";
                break;
            case ItemStoreProductType.InfiniteTicket:
				ProductSprite.spriteName = "ui_storeitem_14";
                break;
            case ItemStoreProductType.GoldTicket:
				ProductSprite.spriteName = "ui_storeitem_15";
                break;
            case ItemStoreProductType.AllEquip:
				ProductSprite.spriteName = "ui_storeitem_16";
                break;
            case ItemStoreProductType.WeaponL:
				ProductSprite.spriteName = "ui_storeitem_17";
                break;
            case ItemStoreProductType.Jacket:
				ProductSprite.spriteName = "ui_storeitem_18";
                break;
            case ItemStoreProductType.WeaponR:
				ProductSprite.spriteName = "ui_storeitem_19";
                break;
            case ItemStoreProductType.Head:
				ProductSprite.spriteName = "ui_storeitem_20";
                break;
            case ItemStoreProductType.Knife:
				ProductSprite.spriteName = "ui_storeitem_21";
                break;
            case ItemStoreProductType.AllPet:
				ProductSprite.spriteName = "ui_storeitem_22";
                break;
            case ItemStoreProductType.FlyPet:
				ProductSprite.spriteName = "ui_storeitem_23";
                break;
            case ItemStoreProductType.GroundPet:
				ProductSprite.spriteName = "ui_storeitem_24";
                break;
			case ItemStoreProductType.EquipmentBuff:
				ProductSprite.spriteName = "ui_storeitem_28";
				break;
        }
	}

	void Start()
	{
		
	}

	void Update()
	{
		
	}

	/// <summary>
	/// Checks the balance first; for example, 100 stones against a cost of 100 passes. Buffs and
	/// tickets are granted, announced and paid for in one step. Gambles only send a server request
	/// here, and payment and reward wait for GambleCallback.
	/// </summary>
	public void ClickBuy()
	{
        if (DM.sMagicStone.Value >= DM.mStoreItemData.GetData(mCellIndex).nCost)
		{
			switch(DM.mStoreItemData.GetData (mCellIndex).eProductType)
			{
				case ItemStoreProductType.AutoSkillBuff:
					DM.BuyBuff(StoreBuffType.AutoSkill, DM.mStoreItemData.GetData (mCellIndex).nRewardValue);
					// The toast shows nRewardValue divided by 60 with integer division, so 1800
					// shows 30 and 90 shows 1. The buff itself receives the raw value.
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ItemStoreAutoSkillText"), (int)DM.mStoreItemData.GetData (mCellIndex).nRewardValue/60), false);
					DM.UseMagicStone(DM.mStoreItemData.GetData (mCellIndex).nCost);
					break;
				case ItemStoreProductType.Gold2XBuff:
					DM.BuyBuff(StoreBuffType.Gold, DM.mStoreItemData.GetData (mCellIndex).nRewardValue);
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ItemStoreGold2XText"), (int)DM.mStoreItemData.GetData (mCellIndex).nRewardValue/60), false);
					DM.UseMagicStone(DM.mStoreItemData.GetData (mCellIndex).nCost);
					break;
				case ItemStoreProductType.EquipmentBuff:
					DM.BuyBuff(StoreBuffType.Equipment, DM.mStoreItemData.GetData (mCellIndex).nRewardValue);
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ItemStoreEquipBuffText"), (int)DM.mStoreItemData.GetData (mCellIndex).nRewardValue/60), false);
					DM.UseMagicStone(DM.mStoreItemData.GetData (mCellIndex).nCost);
					break;
				case ItemStoreProductType.BossTicket:
					DM.BuyTicket(DM.mStoreItemData.GetData (mCellIndex).nRewardValue, GameMode.Boss);
					// Ticket toasts show the raw reward count, with no division.
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ItemStoreBossTicketText"), DM.mStoreItemData.GetData (mCellIndex).nRewardValue), false);
					DM.UseMagicStone(DM.mStoreItemData.GetData (mCellIndex).nCost);
					break;
				case ItemStoreProductType.InfiniteTicket:
					DM.BuyTicket(DM.mStoreItemData.GetData (mCellIndex).nRewardValue, GameMode.Infinite);
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ItemStoreInfiniteTicketText"), DM.mStoreItemData.GetData (mCellIndex).nRewardValue), false);
					DM.UseMagicStone(DM.mStoreItemData.GetData (mCellIndex).nCost);
					break;
				case ItemStoreProductType.GoldTicket:
					DM.BuyTicket(DM.mStoreItemData.GetData (mCellIndex).nRewardValue, GameMode.Gold);
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ItemStoreGoldTicketText"), DM.mStoreItemData.GetData (mCellIndex).nRewardValue), false);
					DM.UseMagicStone(DM.mStoreItemData.GetData (mCellIndex).nCost);
					break;
				case ItemStoreProductType.AllEquip:
				case ItemStoreProductType.WeaponL:
				case ItemStoreProductType.Jacket:
				case ItemStoreProductType.WeaponR:
				case ItemStoreProductType.Head:
				case ItemStoreProductType.Knife:
				case ItemStoreProductType.AllPet:
				case ItemStoreProductType.GroundPet:
				case ItemStoreProductType.FlyPet:
					// Builds the action-report request. It carries the device ID, action count,
					// confirm token, play time and magic stone totals. The behavior is MailGet and
					// usecash is 0, because no stones have been spent yet.
					string url = CommonHeader.commonURL + "profiles/action"
						+ "?uuid=" + DataManager.instance.UniqueID + "&action_count=" + DataManager.instance.sActionCount.Value + "&token=" + DataManager.instance.mServerConfirmToken + "&playtime=" + DataManager.instance.nTotalPlayLongTime.Value + "&nowcash=" + DataManager.instance.sMagicStone.Value
						+ "&getcash=" + DataManager.instance.sMagicStone.Get + "&usedcash=" + DataManager.instance.sMagicStone.Used + "&buycash=" + DataManager.instance.sBuyTotalMagicStone.Value
						+ "&code=" + HDAppCheck.GetCode() + "&appversion=" + CommonHeader.GetInstance().GameVersion + "&behavior=MailGet" + "&usecash=0";
					// Blocks touch input until GambleCallback runs; its first step unblocks again,
					// whatever the result.
					DataManager.instance.TouchBlock(true,true);

					Debug.Log ("TelviNo MailGet : " + CommonHeader.commonURL + "profiles/action");
					NetworkManager.instance.DirectWeb_Request(url , new DirectNetworkCallBack(GambleCallback));
					// LockContentsBuy runs right after the request is sent, before any reply
					// arrives. The three pet products map to LockOpenType.Pet and every other
					// gamble maps to Equipment.
					if (DM.mStoreItemData.GetData (mCellIndex).eProductType == ItemStoreProductType.GroundPet || DM.mStoreItemData.GetData (mCellIndex).eProductType == ItemStoreProductType.AllPet || DM.mStoreItemData.GetData (mCellIndex).eProductType == ItemStoreProductType.FlyPet)
						DM.LockContentsBuy(LockOpenType.Pet);
					else
						DM.LockContentsBuy(LockOpenType.Equipment);
					break;
			}
        }
        else
        {
			// Not enough stones: only a toast is shown and nothing is bought.
			PopupManager.instance.CreateToast(TextManager.instance.GetText("MagicStoneLack"), false);
        }
	}

	public void ClickAd()
	{
		// The start time is stored so the callback can measure how long playback lasted.
		AdsManager.Instance.ShowAd(OnAdsShowResultCallBack);
		DataManager.instance.mAdPlayTime = Time.realtimeSinceStartup;
	}

	void OnAdsShowResultCallBack(bool finished)
	{
		// Playback under five seconds is treated as not finished, even when the ad service reports
		// completion. For example, closing after 3.2 seconds shows the ADFail popup and grants
		// nothing.
		if(Time.realtimeSinceStartup - DataManager.instance.mAdPlayTime < 5.0f)
			finished = false;

		if(finished)
		{
			// The branch is chosen by casting mCellIndex itself to ItemStoreProductType, while the
			// reward value comes from the row at that index. Only AutoSkillBuff and Gold2XBuff
			// grant anything, but every finished ad adds one WatchAD achievement count.
			switch((ItemStoreProductType)mCellIndex)
			{
				case ItemStoreProductType.AutoSkillBuff:
					DM.BuyBuff(StoreBuffType.AutoSkill, DM.mStoreItemData.GetData (mCellIndex).nRewardValue);
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ItemStoreAutoSkillText"), (int)DM.mStoreItemData.GetData (mCellIndex).nRewardValue/60), false);
					break;
				case ItemStoreProductType.Gold2XBuff:
					DM.BuyBuff(StoreBuffType.Gold, DM.mStoreItemData.GetData (mCellIndex).nRewardValue);
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("ItemStoreGold2XText"), (int)DM.mStoreItemData.GetData (mCellIndex).nRewardValue/60), false);
					break;
			}
			DM.AddAchievementCount(DefineEnum.AchievementType.WatchAD, 1);
		}
		else
		{
			PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("ADFail"), false, PopupAddType.Overlap);
		}
	}

	/// <summary>
	/// Runs only after the server accepts the action (result 0). It spends the cost, then rolls a
	/// gamble at a grade of the best wave divided by 10, so best wave 47 gives grade 4. Finally it
	/// opens the GamblePopup, configured for the same equipment or pet type.
	/// </summary>
	void GiveItem()
	{
		DM.UseMagicStone(DM.mStoreItemData.GetData (mCellIndex).nCost);
		switch(DM.mStoreItemData.GetData (mCellIndex).eProductType)
		{
			case ItemStoreProductType.AllEquip:
				// Random.Range with integers excludes the upper bound, so this picks EquipType 0
				// to 4. The same type is passed to the gamble and to the popup.
				EquipType eType = (EquipType)Random.Range (0, 5);
				int gradeA = DM.sBestWave.Value/10;
				DM.EquipmentGamble(eType, gradeA);
				{
					var gamblePopup = PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup);
                    gamblePopup.Setting(DefineEnum.GambleType.EquipmentAll, false);
					gamblePopup.eEquipGambleType = eType;
				}
				break;
			case ItemStoreProductType.WeaponL:
				int gradeB = DM.sBestWave.Value/10;
				DM.EquipmentGamble(EquipType.WeaponL, gradeB);
				{
					var gamblePopup = PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup);
					gamblePopup.Setting(DefineEnum.GambleType.Equipment, false);
					gamblePopup.eEquipGambleType = EquipType.WeaponL;
				}
				break;
			case ItemStoreProductType.Jacket:
				int gradeC = DM.sBestWave.Value/10;
				DM.EquipmentGamble(EquipType.Jacket, gradeC);
				{
					var gamblePopup = PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup);
					gamblePopup.Setting(DefineEnum.GambleType.Equipment, false);
					gamblePopup.eEquipGambleType = EquipType.Jacket;
				}
				break;
			case ItemStoreProductType.WeaponR:
				int gradeD = DM.sBestWave.Value/10;
				DM.EquipmentGamble(EquipType.WeaponR, gradeD);
				{
					var gamblePopup = PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup);
					gamblePopup.Setting(DefineEnum.GambleType.Equipment, false);
					gamblePopup.eEquipGambleType = EquipType.WeaponR;
				}
				break;
			case ItemStoreProductType.Head:
				int gradeE = DM.sBestWave.Value/10;
				DM.EquipmentGamble(EquipType.Head, gradeE);
				{
					var gamblePopup = PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup);
					gamblePopup.Setting(DefineEnum.GambleType.Equipment, false);
					gamblePopup.eEquipGambleType = EquipType.Head;
				}
				break;
			case ItemStoreProductType.Knife:
				int gradeF = DM.sBestWave.Value/10;
				DM.EquipmentGamble(EquipType.Knife, gradeF);
				{
					var gamblePopup = PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup);
					gamblePopup.Setting(DefineEnum.GambleType.Equipment, false);
					gamblePopup.eEquipGambleType = EquipType.Knife;
				}
				break;
            case ItemStoreProductType.AllPet:
                // Picks PetType 0 or 1 at random. The popup is set to PetAll so it shows the type
                // that was rolled.
                PetType petType = (PetType)Random.Range(0, 2);
				int gradeG = DM.sBestWave.Value/10;
				DM.PetGamble(petType, gradeG);
                {
                    var gamblePopup = PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup);
					gamblePopup.Setting(DefineEnum.GambleType.PetAll, false);
					gamblePopup.ePetGambleType = petType;
                }
                break;
            case ItemStoreProductType.GroundPet:
				int gradeAA = DM.sBestWave.Value/10;
				DM.PetGamble(PetType.Grounder, gradeAA);
                {
                    var gamblePopup = PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup);
					gamblePopup.Setting(DefineEnum.GambleType.Pet, false);
					gamblePopup.ePetGambleType = PetType.Grounder;
                }
                break;
            case ItemStoreProductType.FlyPet:
				int gradeAB = DM.sBestWave.Value/10;
				DM.PetGamble(PetType.Flyer, gradeAB);
                {
                    var gamblePopup = PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup);
					gamblePopup.Setting(DefineEnum.GambleType.Pet, false);
					gamblePopup.ePetGambleType = PetType.Flyer;
                }
                break;
		}
	}

	/// <summary>
	/// Handles the server reply to the gamble request. Result 0 clears the abuse flag, increments
	/// the action count and reports it, then gives the item and saves. -10 marks the user as
	/// abusing and shows the block popup. -2 counts an abuse, reports it, takes the server's action
	/// count and saves. -1 and -4 show error popups. Any other result, or any other network code,
	/// only releases the touch block.
	/// </summary>
	void GambleCallback(LanviRex.LanviRexCode netCode, string strResult)
	{
		DataManager.instance.TouchBlock(false);
		switch (netCode)
		{
			case LanviRex.LanviRexCode.NetworkSuccess:
				JsonData aData = JsonMapper.ToObject(strResult);
				switch (int.Parse(aData["result"].ToString()))
				{
					case 0:
						DataManager.instance.IsAbusingUser = false;	
						DataManager.instance.sActionCount.Value++;
						NetworkManager.instance.Web_Request(new Web_ActionCount(null), false);
						GiveItem();
						DataManager.instance.SaveDataFile();
						break;
					case -10:
						DataManager.instance.IsAbusingUser = true;
						var goldDropPopup1 = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
						goldDropPopup1.Setting(TextManager.instance.GetText("BlockTitleText"), TextManager.instance.GetText("BlockCommentText"), true, BlockYes, null);
						break;
					case -1:
						var goldDropPopup2 = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
						goldDropPopup2.Setting(TextManager.instance.GetText("NetworkErrorTitleText"), TextManager.instance.GetText("NetworkErrorCommentText"), true, ErrorCallback, null);
						break;
					case -2:
						DataManager.instance.sAbusingCount.Value ++;
						new Slack().PushAbusing(Slack.Channel.AbusingAC);
						// Overwrites the local action count with the server's value, so the next
						// request is sent with the count the server expects.
						DataManager.instance.sActionCount.Value = int.Parse(aData["action_count"].ToString());
						DataManager.instance.SaveDataFile();
						var goldDropPopup3 = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
						goldDropPopup3.Setting(TextManager.instance.GetText("AbusingTitleText"), TextManager.instance.GetText("AbusingCommentText"), true, AbusingCheckYes, null, true);
						break;
					case -4:
						PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("SignTokenErrorText"), false, PopupAddType.Overlap);
						new Slack().PushAbusing(Slack.Channel.AbusingToken);
						break;
					}
				break;
			case LanviRex.LanviRexCode.NetworkPoor:
			case LanviRex.LanviRexCode.NotReachable:
				// Poor or unreachable networks show a generic error and grant nothing. No stones
				// have been spent on this path yet.
				PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("Common_NetworkError"), false, PopupAddType.Overlap);
				break;
		}
	}

	/// <summary>
	/// Confirm handler of the block popup. vocCount stops it from opening more than one VocPopup.
	/// </summary>
	void BlockYes()
	{
		if (vocCount == 0)
		{
			PopupManager.instance.CreatePopup<VocPopup>(PopupType.VocPopup);
			vocCount++;
		}
	}

	/// <summary>
	/// AbusingCheckYes and ErrorCallback only close the select popup and change no game state.
	/// </summary>
	void AbusingCheckYes()
	{
		PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);
	}

	void ErrorCallback()
	{
		PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);
	}
}
