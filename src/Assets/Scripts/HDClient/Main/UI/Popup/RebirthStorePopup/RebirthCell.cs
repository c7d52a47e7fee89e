/*
 * Shows one conqueror hero in the rebirth store and opens its buy popup. Init, Next and Prev set
 * both the row index and the conqueror type, then Refresh draws the sprite, name and ability text.
 * All of these are looked up by the type, not by the index.
 */
using UnityEngine;
using DefineStruct;
using DefineEnum;

public class RebirthCell : MonoBehaviour {
    public UIWidget BackgroundWidget;
    public UISprite ProductSprite;
    public HDLabel ProductTitleLabel;
    public HDLabel ProductCommentLabel;
	public HDLabel CashCostLabel;
	
	public Transform CellTrans;

    DataManager DM;
    ConquerorType conquerorType = ConquerorType.Angel;

    /// <summary>
    /// The sprite name is built as type number, a dash, then evolution stage.
    /// </summary>
    private string ImageNameOpen = "{0}-{1}";

    void Awake() {
        DM = DataManager.instance;
    }

    public void Init(int CellIndex, ConquerorType eType) {
		mCellIndex = CellIndex;
        conquerorType = eType;
		Refresh();
	}

    public int mCellIndex;

    public void Next(int cellIndex, ConquerorType eType)
    {
        mCellIndex = cellIndex;
        conquerorType = eType;
        Refresh();
    }

    public void Prev(int cellIndex, ConquerorType eType)
    {
        mCellIndex = cellIndex;
        conquerorType = eType;
        Refresh();
    }

    void Refresh() {
        // Both parts are one-based. A type with enum value 2 at evolution level 0 gives the sprite
        // "3-1".
        ProductSprite.spriteName = string.Format(ImageNameOpen, ((int)conquerorType + 1), DM.m_vConquerorDataList[conquerorType].nConquerorEvolutionLevel + 1);
        ProductTitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText(DM.mConquerorData.GetData((int)conquerorType).strConquerorName));
        ProductCommentLabel.ForceText(HDTextLanguage.TextManager.instance.GetText(DM.mConquerorData.GetData((int)conquerorType).strConquerorAbilityText));
    }

	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {

	}
    public void ClickInfo()
    {
        // The popup receives the type shown in this row when it was last refreshed.
        ConquerorHeroBuyPopup popup = DormeBex.PopupManager.instance.CreatePopup<ConquerorHeroBuyPopup>(PopupType.ConquerorHeroBuyPopup);
        popup.Setting(conquerorType);
    }
}
