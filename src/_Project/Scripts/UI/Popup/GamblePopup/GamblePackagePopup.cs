/*
 * Runs a ten-slot reveal screen for a draw whose kind is set by eGambleType. A touch or the
 * open-all button plays an effect, and UpdatePopup reveals the slot 0.3 seconds later. Only the
 * Artifact type fills a revealed slot, using the key for slot i from
 * DataManager.mGambleArtifactPackageList; other types just hide the box and show the label.
 * Setting must run first to choose the type and close every slot, and ClickMoreButton repeats that
 * reset after charging magic stones.
 */
using System;
using UnityEngine;
using DormeBex;
using System.Text;
using DefineEnum;

public class GamblePackagePopup : PopupBase
{
	public UISprite[] EquipBakcground;
	public UISprite[] EquipSprite;
	public UIButton[] EquipButton;
	public UISprite[] PetSprite;
	public UIButton[] PetButton;
	public UISprite[] ArtifactSprite;
	public UIButton[] ArtifactButton;
	public ParticleSystem[] OpenEffect;
	public GameObject[] OpenTouchButton;
	public GameObject[] TouchButtonObject;
	public GameObject[] TouchLabelObject;
	public GameObject[] BoxObject;
	/// <summary>
	/// Decides what a revealed slot shows and which draw a repeat purchase requests. Setting
	/// assigns it.
	/// </summary>
	public GambleType eGambleType;
	public GameObject MoreBuyButton;
	public GameObject MoreOkayButton;
	public GameObject AllOpenButton;
	public HDLabel[] mNameLabel;
	public HDLabel mMoreBuySaleCostLabel;

	public HDButton CloseButton;

	DataManager DM;

	bool OpenCelomonyEndFlag = false;
	/// <summary>
	/// Per-slot state for the ten slots: when the effect started, whether it is still playing, and
	/// whether the slot was already touched.
	/// </summary>
	float[] OpenTime = new float[10];
	bool[] OpenFlag = new bool[10];
	bool[] OpenCompleteFlag = new bool[10];
	bool isNoSale = false;
	int nOpenCount;

	int mItemIndex;

	HDModel.SecValueInt32 useCost;

	StringBuilder sb;
    /// <summary>
    /// When assigned, its Setting is called at the next artifact reveal and the reference is then
    /// cleared, so it is refreshed once per assignment.
    /// </summary>
    public ArtifactPopup artifactPopup = null;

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
	/// Finishes any slot whose effect has run longer than 0.3 seconds of real time. After all ten
	/// are touched, the first slot to finish shows the okay button and hides open-all. It also
	/// writes the struck full price and the sale price, both indexed by the gamble type.
	/// </summary>
	protected override void UpdatePopup() 
	{
		for(int i=0; i<10; ++i)	
		{
			if(OpenFlag[i])
			{
				if(Time.realtimeSinceStartup - OpenTime[i] > 0.3f)
				{
					OpenFlag[i] = false;

					if(nOpenCount == 10)
					{
						this.MoreOkayButton.SetActive(true);
						this.AllOpenButton.SetActive(false);
						mMoreBuySaleCostLabel.ForceText(string.Format("[s]{0}[/s]→{1}", CommonHeader.GambleCost[(int)eGambleType], CommonHeader.GambleSaleCost[(int)eGambleType]));
					}

					OpenEffect[i].gameObject.SetActive(false);
					BoxObject[i].SetActive(false);
					mNameLabel[i].gameObject.SetActive(true);
					switch(eGambleType)
					{
					case GambleType.Artifact:
						ArtifactSprite[i].gameObject.SetActive(true);

						// The slot's key indexes the artifact data. Its Name is a text key, and
						// its SpriteName sets both the sprite and the button's normal sprite.
						DefineStruct.ArtifactData data = DM.mArtifactData.GetData(DM.mGambleArtifactPackageList[i]);
						DefineStruct.ArtifactInfo info = DM.mArtifactDataList[DM.mGambleArtifactPackageList[i]];
                        mNameLabel[i].ForceText(HDTextLanguage.TextManager.instance.GetText(data.Name));

						ArtifactSprite[i].spriteName = data.SpriteName;
						ArtifactButton[i].normalSprite = data.SpriteName;
                        if(artifactPopup != null)
                        {
                            artifactPopup.Setting();
                            artifactPopup = null;
                        }

						break;
					default:
						break;
					}
					
				}
			}
			
		}
	}


	/// <summary>
	/// Closes all ten slots, restores the open-all state, and stores the gamble type and noSale. It
	/// must run before any slot opens, so UpdatePopup and ClickMoreButton see the right type.
	/// </summary>
	public void Setting(DefineEnum.GambleType eType, bool noSale = false)
	{
		for(int i=0; i<10; i++)
		{
			TouchButtonObject[i].SetActive(true);
			mNameLabel[i].gameObject.SetActive(false);
			BoxObject[i].SetActive(true);
			EquipBakcground[i].gameObject.SetActive(false);
            PetSprite[i].gameObject.SetActive(false);
			ArtifactSprite[i].gameObject.SetActive(false);
			OpenEffect[i].gameObject.SetActive(false);
			TouchLabelObject[i].SetActive(true);
			TouchButtonObject[i].SetActive(true);
			OpenFlag[i] = false;
			OpenCompleteFlag[i] = false;
		}
		MoreBuyButton.SetActive(false);
		MoreOkayButton.SetActive(false);
		this.AllOpenButton.SetActive(true);
		eGambleType = eType;
		isNoSale = noSale;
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
	
	/// <summary>
	/// Shows info for the single last drawn item of the current type, read from mGambleEquipInfo,
	/// mGamblePetInfo or mGambleArtifactInfo rather than from any slot. Paired types share a
	/// branch, and other types do nothing.
	/// </summary>
	public void ClickItemInfo()
	{
		switch(eGambleType)
		{
		case DefineEnum.GambleType.EquipmentAll:
		case DefineEnum.GambleType.Equipment:
			EquipInfoPopup epopup = PopupManager.instance.CreatePopup<EquipInfoPopup>(DefineEnum.PopupType.EquipInfoPopup);
			epopup.Setting(DM.GetEquipmentStorageIndex(DM.mGambleEquipInfo.Type, DM.mGambleEquipInfo.UniqueIndex), false, DM.mGambleEquipInfo.Type);
			break;
		case DefineEnum.GambleType.PetAll:
		case DefineEnum.GambleType.Pet:
			PetInfoPopup ppopup = PopupManager.instance.CreatePopup<PetInfoPopup>(DefineEnum.PopupType.PetInfoPopup);
			ppopup.Setting(DM.GetPetStorageIndex(DM.mGamblePetInfo.ePetType, DM.mGamblePetInfo.UniqueIndex), false, DM.mGamblePetInfo.ePetType, false);
			break;
		case GambleType.Artifact:
			ArtifactInfoPopup apopup = PopupManager.instance.CreatePopup<ArtifactInfoPopup>(DefineEnum.PopupType.ArtifactInfoPopup);
			apopup.Setting((int)DM.mGambleArtifactInfo);
			break;
		default:
			break;
		}
		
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
	
	public void ClickOpenItem3()
	{
		OpenTouchProcess(2);
	}
	
	public void ClickOpenItem4()
	{
		OpenTouchProcess(3);
	}
	
	public void ClickOpenItem5()
	{
		OpenTouchProcess(4);
	}
	
	public void ClickOpenItem6()
	{
		OpenTouchProcess(5);
	}
	
	public void ClickOpenItem7()
	{
		OpenTouchProcess(6);
	}
	
	public void ClickOpenItem8()
	{
		OpenTouchProcess(7);
	}
	
	public void ClickOpenItem9()
	{
		OpenTouchProcess(8);
	}
	
	public void ClickOpenItem10()
	{
		OpenTouchProcess(9);
	}
	
	/// <summary>
	/// Ignores touches before the appear callback, while the effect plays, or after the slot was
	/// touched. Setting the complete flag here counts each slot once.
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
	/// If the player has enough magic stones, it deducts ArtifactX10SaleCost and closes all ten
	/// slots. When the type is Artifact, it then requests a new draw through ArtifactX10Gamble.
	/// Short on stones, it shows the MagicStoneLack toast instead.
	/// </summary>
	public void ClickMoreButton()
	{
        if(DM.sMagicStone.Value >= CommonHeader.ArtifactX10SaleCost)
		{
            DM.UseMagicStone(CommonHeader.ArtifactX10SaleCost);

            for(int i=0; i<10; i++)
            {
                TouchButtonObject[i].SetActive(true);
                mNameLabel[i].gameObject.SetActive(false);
                BoxObject[i].SetActive(true);
                EquipBakcground[i].gameObject.SetActive(false);
                PetSprite[i].gameObject.SetActive(false);
                ArtifactSprite[i].gameObject.SetActive(false);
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
            switch(eGambleType)
            {
            case GambleType.Artifact:
                DM.ArtifactX10Gamble();
                break;
            default:
                break;
            }
		}
		else
		{
			PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"), false);
		}
	}
	
	/// <summary>
	/// Tries every slot; OpenTouchProcess skips the ones already touched or still playing.
	/// </summary>
	public void ClickAllOpen()
	{
		for(int i=0; i<10; i++)
		{
			OpenTouchProcess(i);
		}
	}
}
