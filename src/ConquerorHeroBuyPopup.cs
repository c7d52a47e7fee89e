/*
 * Offers paid evolution purchases for one conqueror hero. Setting reads the hero's unlock flag and
 * evolution level and chooses between a single-offer layout and a two-offer layout, filling
 * sprites, level labels and store prices; the click handlers buy the matching products. Product
 * IDs are derived by adding the evolution level to a base enum value, so the purchase enum must
 * list each level's product consecutively.
 */
using UnityEngine;
using DormeBex;

public class ConquerorHeroBuyPopup : PopupBase
{
    public GameObject SingeParentObject;
    public GameObject MultiParentObject;

    public UISprite[] SingleSprites;
    public HDLabel[] SingleLabel;
    public HDLabel SingleCostLabel;

    public UISprite[] MultiUpSprites;
    public HDLabel[] MultiUpLabel;

    public UISprite[] MultiDownSprites;
    public HDLabel[] MultiDownLabel;

    public HDLabel[] MultiCostLabel;

    DefineEnum.ConquerorType mConquerorType;
    DefineStruct.ConquerorData mData;

    public HDButton CloseButton;

    DataManager DM;

    HDModel.SecValueInt32 useCost = null;

    System.Text.StringBuilder sb;

    /// <summary>
    /// Sprite name pattern of hero number (enum value + 1) and evolution level; type value 2 at
    /// level 3 gives "3-3".
    /// </summary>
    string ImageNameOpen = "{0}-{1}";
    string CommentLabelText = "({0})";
   
    /// <summary>
    /// Unlike the sibling popups, no back tween alpha is cached here. OpenCelemony is registered to
    /// run after the popup opens.
    /// </summary>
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

        DeleteDelegate = DeleteMethod;
        OpenAfterDelegate = OpenCelemony;

        if (CloseButton != null)
            CloseButton.NoButtonFlag = true;

        useCost = new HDModel.SecValueInt32(5);
        sb = new System.Text.StringBuilder();
    }

    protected override void UpdatePopup()
    {
       

    }

    /// <summary>
    /// Records the chosen type on DataManager as well as locally, then fills the layout from that
    /// hero's data; it must run before any click handler, because those read mData.
    /// </summary>
    public void Setting(DefineEnum.ConquerorType eType)
    {
        mConquerorType = eType;
        DM.mBuyConquerorType = mConquerorType;

        Debug.Log("Level : " + DM.m_vConquerorDataList[eType].nConquerorEvolutionLevel);
        Debug.Log("잠김 : " + DM.m_vConquerorDataList[eType].bConquerorUnlockFlag);

        mData = DM.m_vConquerorDataList[eType];

        if (mData.bConquerorUnlockFlag)
        {
           

            // Below level 3 the upper offer shows the next two levels and the lower "master" offer
            // jumps to level 5; at level 1 the prices come from HEROSTAR2 + 1 and HEROSTAR_MASTER2
            // + 1.
            if (mData.nConquerorEvolutionLevel < 3)
            {
                SingeParentObject.SetActive(false);
                MultiParentObject.SetActive(true);

                MultiUpSprites[0].spriteName = string.Format(ImageNameOpen, ((int)mData.eConquerorType + 1), mData.nConquerorEvolutionLevel + 1);
                MultiUpSprites[1].spriteName = string.Format(ImageNameOpen, ((int)mData.eConquerorType + 1), mData.nConquerorEvolutionLevel + 2);

                MultiUpLabel[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_Reinforce"), mData.nConquerorEvolutionLevel + 1));
                MultiUpLabel[1].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_Reinforce"), mData.nConquerorEvolutionLevel + 2));

                MultiCostLabel[0].ForceText(Purchaser.Instance.Price((Purchaser.IAPProduct)(((int)Purchaser.IAPProduct.HEROSTAR2 + mData.nConquerorEvolutionLevel))));

                MultiDownSprites[0].spriteName = string.Format(ImageNameOpen, ((int)mData.eConquerorType + 1), mData.nConquerorEvolutionLevel + 1);
                MultiDownSprites[1].spriteName = string.Format(ImageNameOpen, ((int)mData.eConquerorType + 1), 5);

                MultiDownLabel[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_Reinforce"), mData.nConquerorEvolutionLevel + 1));
                MultiDownLabel[1].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_Reinforce"), 5));

                MultiCostLabel[1].ForceText(Purchaser.Instance.Price((Purchaser.IAPProduct)(((int)Purchaser.IAPProduct.HEROSTAR_MASTER2 + mData.nConquerorEvolutionLevel))));
            }                  
            else
            {
                // From level 3 on, only the single next-level offer is shown.
                SingeParentObject.SetActive(true);
                MultiParentObject.SetActive(false);

                SingleSprites[0].spriteName = string.Format(ImageNameOpen, ((int)mData.eConquerorType + 1), mData.nConquerorEvolutionLevel + 1);
                SingleSprites[1].spriteName = string.Format(ImageNameOpen, ((int)mData.eConquerorType + 1), mData.nConquerorEvolutionLevel + 2);

                SingleLabel[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_Reinforce"), mData.nConquerorEvolutionLevel + 1));
                SingleLabel[1].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_Reinforce"), mData.nConquerorEvolutionLevel + 2));

                SingleCostLabel.ForceText(Purchaser.Instance.Price((Purchaser.IAPProduct)(((int)Purchaser.IAPProduct.HEROSTAR2 + mData.nConquerorEvolutionLevel))));

            }
        }
        else
        {

            // A locked hero shows both offers starting from level + 1 with a lock label, priced by
            // the first products HEROSTAR1 and HEROSTAR_MASTER1.
            SingeParentObject.SetActive(false);
            MultiParentObject.SetActive(true);

            MultiUpSprites[0].spriteName = string.Format(ImageNameOpen, ((int)mData.eConquerorType + 1), mData.nConquerorEvolutionLevel + 1);
            MultiUpSprites[1].spriteName = string.Format(ImageNameOpen, ((int)mData.eConquerorType + 1), mData.nConquerorEvolutionLevel + 1);

            MultiUpLabel[0].ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Lock"));
            MultiUpLabel[1].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_Reinforce"), mData.nConquerorEvolutionLevel + 1));

            MultiCostLabel[0].ForceText(Purchaser.Instance.Price(Purchaser.IAPProduct.HEROSTAR1));

            MultiDownSprites[0].spriteName = string.Format(ImageNameOpen, ((int)mData.eConquerorType + 1), mData.nConquerorEvolutionLevel + 1);
            MultiDownSprites[1].spriteName = string.Format(ImageNameOpen, ((int)mData.eConquerorType + 1), 5);

            MultiDownLabel[0].ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Lock"));
            MultiDownLabel[1].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_Reinforce"), 5));

            MultiCostLabel[1].ForceText(Purchaser.Instance.Price(Purchaser.IAPProduct.HEROSTAR_MASTER1));
        }
    }
    
    public void CloseGamblePopup()
	{	
		DeleteMethod();
	}

	void DeleteMethod ()
	{
        ClosePopup();
	}

    void OpenCelemony()
    {

    }

    /// <summary>
    /// Uses the same product offset as the single-layout price, so label and purchase match for the
    /// current level.
    /// </summary>
    public void ClickSingleBuyNextLevel()
    {
        Purchaser.Instance.BuyProduct((Purchaser.IAPProduct)(((int)Purchaser.IAPProduct.HEROSTAR2 + mData.nConquerorEvolutionLevel)));        
    }

    public void ClickMultiBuyNextLevel()
    {
        if (mData.bConquerorUnlockFlag)
        {
            Purchaser.Instance.BuyProduct((Purchaser.IAPProduct)(((int)Purchaser.IAPProduct.HEROSTAR2 + mData.nConquerorEvolutionLevel)));
        }
        else
        {
            Purchaser.Instance.BuyProduct((Purchaser.IAPProduct.HEROSTAR1));
        }        
    }

    /// <summary>
    /// For an unlocked hero this matches the MASTER2-based price shown in Setting; for a locked one
    /// the level is added to HEROSTAR_MASTER1.
    /// </summary>
    public void ClickMultiBuyMaster()
    {
        if (mData.bConquerorUnlockFlag)
        {
            Purchaser.Instance.BuyProduct((Purchaser.IAPProduct)(((int)Purchaser.IAPProduct.HEROSTAR_MASTER2 + mData.nConquerorEvolutionLevel)));
        }
        else
        {
            Purchaser.Instance.BuyProduct((Purchaser.IAPProduct)((int)Purchaser.IAPProduct.HEROSTAR_MASTER1 + mData.nConquerorEvolutionLevel));
        }
    }
}
