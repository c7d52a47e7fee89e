/*
 * Runs a two-slot reveal screen for an all-pet draw. Slot i is cast to PetType to read
 * vGambleAllPetInfo, so the slots follow the enum's first two values. A touch or the open-all
 * button plays an effect, and 0.3 seconds later UpdatePopup shows the pet's name and sprite.
 * Setting must run first to close both slots, and ClickMoreButton repeats that reset after
 * charging magic stones and calling PetAllGambel.
 */
using UnityEngine;
using DormeBex;
using System.Text;

public class GamblePetPopup : PopupBase
{
	public UISprite[] PetSprite;
	public UIButton[] PetButton;
	public ParticleSystem[] OpenEffect;
	public GameObject[] OpenTouchButton;
	public GameObject[] TouchButtonObject;
	public GameObject[] TouchLabelObject;
	public GameObject[] BoxObject;
	public GameObject MoreBuyButton;
	public GameObject MoreOkayButton;
	public GameObject AllOpenButton;
	public HDLabel[] mNameLabel;
	public HDLabel mMoreBuySaleCostLabel;

	public HDButton CloseButton;

	DataManager DM;

	bool OpenCelomonyEndFlag = false;
	/// <summary>
	/// Per-slot state for the two slots: when the effect started, whether it is still playing, and
	/// whether the slot was already touched.
	/// </summary>
	float[] OpenTime = new float[2];
	bool[] OpenFlag = new bool[2];
	bool[] OpenCompleteFlag = new bool[2];
	bool isNoSale = false;
	int nOpenCount;

	int mItemIndex;

	HDModel.SecValueInt32 useCost;

	StringBuilder sb;

	protected override void InitializePopup() 
	{
		m_MeObject = gameObject;
		m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
		m_Panel = GetComponent<UIPanel>();
		BackgroundObject = transform.Find("BackgroundPanel").gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);

		DM = DataManager.instance;

		DeleteDelegate = new CloseDelegate(DeleteMethod);
		OpenAfterDelegate = new OpenDelegate(OpenCelemony);

		if(CloseButton != null)
		{
			CloseButton.NoButtonFlag = true;
		}

		this.useCost = new HDModel.SecValueInt32(5f);

		sb = new StringBuilder();
	}

	/// <summary>
	/// Finishes each slot 0.3 seconds of real time after its touch. Once both are touched, the
	/// first slot to finish shows the buy-again and okay buttons, with the struck full price and
	/// the sale price.
	/// </summary>
	protected override void UpdatePopup() 
	{
		for(int i=0; i<2; ++i)	
		{
			if(OpenFlag[i])
			{
				if(Time.realtimeSinceStartup - OpenTime[i] > 0.3f)
				{
					OpenFlag[i] = false;
					
					if(nOpenCount == 2)
					{
						this.MoreBuyButton.SetActive(true);
						this.MoreOkayButton.SetActive(true);
						this.AllOpenButton.SetActive(false);
                        mMoreBuySaleCostLabel.ForceText(string.Format("[s]{0}[/s]→{1}", CommonHeader.GambleAllPetCost, CommonHeader.GambleAllPetSaleCost));
                    }
					
					OpenEffect[i].gameObject.SetActive(false);
					BoxObject[i].SetActive(false);
					mNameLabel[i].gameObject.SetActive(true);
					PetSprite[i].gameObject.SetActive(true);
					
					// Grounders show nSpriteIndex in the label and use sprite petg{n}. Flyers add
					// 10 in the label but keep the plain index in the sprite, so index 3 reads 13
					// and uses petf3. Other pet types leave the sprite unchanged.
					switch(DM.vGambleAllPetInfo[(DefineEnum.PetType)i].ePetType)
					{
					case DefineEnum.PetType.Grounder:
                        mNameLabel[i].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetGrounderCellText"), DM.vGambleAllPetInfo[(DefineEnum.PetType)i].nSpriteIndex));
						PetSprite[i].spriteName = string.Format("petg{0}", DM.vGambleAllPetInfo[(DefineEnum.PetType)i].nSpriteIndex);
						break;
					case DefineEnum.PetType.Flyer:
                        mNameLabel[i].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetFlyerCellText"), DM.vGambleAllPetInfo[(DefineEnum.PetType)i].nSpriteIndex+10));
						PetSprite[i].spriteName = string.Format("petf{0}", DM.vGambleAllPetInfo[(DefineEnum.PetType)i].nSpriteIndex);
						break;
					default:
						break;
					}
					// The button's normal sprite follows whatever the sprite now shows, even if it
					// was left unchanged.
					PetButton[i].normalSprite = PetSprite[i].spriteName;
					
				}
			}
			
		}
	}


	/// <summary>
	/// Closes both slots and restores the open-all state; call it before the popup is used.
	/// </summary>
	public void Setting()
	{
		for(int i=0; i<2; i++)
		{
			TouchButtonObject[i].SetActive(true);
			mNameLabel[i].gameObject.SetActive(false);
			BoxObject[i].SetActive(true);
            PetSprite[i].gameObject.SetActive(false);
			OpenEffect[i].gameObject.SetActive(false);
			TouchLabelObject[i].SetActive(true);
			TouchButtonObject[i].SetActive(true);
			OpenFlag[i] = false;
			OpenCompleteFlag[i] = false;
		}
		MoreBuyButton.SetActive(false);
		MoreOkayButton.SetActive(false);
		this.AllOpenButton.SetActive(true);
		nOpenCount = 0;
	}


	public void CloseGamblePopup()
	{
		DeleteMethod();
	}

	void DeleteMethod()
	{
		ClosePopup();
	}

	void OpenCelemony()
	{
		OpenCelomonyEndFlag = true;
	}

	public void ClickItemInfo1()
	{		
		ItemInfo(0);
	}

    public void ClickItemInfo2()
    {
        ItemInfo(1);
    }

    /// <summary>
    /// Opens a PetInfoPopup for slot i's pet. DataManager turns the pet type and UniqueIndex into a
    /// storage index.
    /// </summary>
    void ItemInfo(int i)
    {
        PetInfoPopup ppopup = PopupManager.instance.CreatePopup<PetInfoPopup>(DefineEnum.PopupType.PetInfoPopup);
        ppopup.Setting(DM.GetPetStorageIndex(DM.vGambleAllPetInfo[(DefineEnum.PetType)i].ePetType, DM.vGambleAllPetInfo[(DefineEnum.PetType)i].UniqueIndex), false, DM.vGambleAllPetInfo[(DefineEnum.PetType)i].ePetType, false);
    }

	void EquipTierSetting(int grade)
	{
	}

	void EquipSetting()
	{
	}




	public void ClickOpenItem1()
	{
		OpenTouchProcess(0);
	}
    
	public void ClickOpenItem2()
	{
		OpenTouchProcess(1);
	}

	/// <summary>
	/// Ignores touches before the appear callback, while the effect plays, or once the slot was
	/// touched. Marking the slot complete here keeps nOpenCount at most 2.
	/// </summary>
	void OpenTouchProcess(int i)
	{
		if(OpenCelomonyEndFlag == false) { return; }
		if(OpenFlag[i]) { return; }
		if(OpenCompleteFlag[i]) { return; }


		nOpenCount++;
		TouchLabelObject[i].SetActive(false);
		TouchButtonObject[i].SetActive(false);
		BoxObject[i].SetActive(false);

		OpenTime[i] = Time.realtimeSinceStartup;
		OpenEffect[i].gameObject.SetActive(true);
		OpenEffect[i].Stop();
		OpenEffect[i].Play();
		OpenFlag[i] = true;
		OpenCompleteFlag[i] = true;
	}

	/// <summary>
	/// If the player has enough magic stones, it deducts GambleAllPetSaleCost, closes both slots
	/// and requests a new draw. Otherwise it shows the MagicStoneLack toast and charges nothing.
	/// </summary>
	public void ClickMoreButton()
	{
		if(DM.sMagicStone.Value >= CommonHeader.GambleAllPetSaleCost)
		{
			DM.UseMagicStone(CommonHeader.GambleAllPetSaleCost);

			for(int i=0; i<2; i++)
			{
				TouchButtonObject[i].SetActive(true);
				mNameLabel[i].gameObject.SetActive(false);
				BoxObject[i].SetActive(true);
				PetSprite[i].gameObject.SetActive(false);
				OpenEffect[i].gameObject.SetActive(false);
				TouchLabelObject[i].SetActive(true);
				TouchButtonObject[i].SetActive(true);
				OpenFlag[i] = false;
				OpenCompleteFlag[i] = false;

			}

			this.MoreBuyButton.SetActive(false);
			this.MoreOkayButton.SetActive(false);
			this.AllOpenButton.SetActive(true);
			nOpenCount = 0;

			DM.PetAllGambel();
		}
		else
		{
			PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"), false);
		}
	}

	/// <summary>
	/// Tries both slots; any already touched or still playing is skipped.
	/// </summary>
	public void ClickAllOpen()
	{
		for(int i=0; i<2; i++)
		{
			OpenTouchProcess(i);
		}
	}
}
