/*
 * Shows one store package row and starts its purchase. Init, Next and Prev set the row index and
 * call Refresh. Refresh reads the first entry of the package data at that index to set the title,
 * the description and the localized price. The in-app product is always found as 10 plus the
 * entry's package number, both here and in ClickBuy.
 */
using UnityEngine;
using DefineStruct;
using DefineEnum;

public class PackageCell : MonoBehaviour {
    public UIWidget BackgroundWidget;
    public UISprite ProductSprite;
    public HDLabel ProductTitleLabel;
    public HDLabel ProductCommentLabel;
    public HDLabel CashCostLabel;

	public Transform CellTrans;
	
	public int mCellIndex;

    DataManager DM;

    void Awake() {
        DM = DataManager.instance;
    }

	public void Init(int CellIndex) {
		mCellIndex = CellIndex;
		Refresh();
	}
	
	public void Next(int cellIndex) {
		mCellIndex = cellIndex;
		Refresh();
	}
	
	public void Prev(int cellIndex) {
		mCellIndex = cellIndex;
		Refresh();
	}

    void Refresh() 
    {   
        // Each row uses only element [0] of the data returned for its index.
        ProductTitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText(DM.mStorePackageData.GetData(mCellIndex)[0].strTitle));

        int package_number = DM.mStorePackageData.GetData(mCellIndex)[0].nPackageNumber;
        // The package number is offset by 10 to give the product ID, so package 0 maps to the
        // product with value 10.
        switch((Purchaser.IAPProduct)(10 + package_number)) 
        {
            case Purchaser.IAPProduct.GOLD1:
            {
                int rndValue;

                // The gold level is the last wave entry's monster level plus the best wave minus
                // one. For example, level 50 and best wave 10 give 59.
                rndValue = (DM.mWaveData.GetData(DM.mWaveData.Count -1)).nMonLevel + (DM.sBestWave.Value - 1);

                // The localized comment is a format string that receives the gold amount: the
                // minimum gold at that level times the package's nGiveValue.
                ProductCommentLabel.ForceText(
                    string.Format(
                        HDTextLanguage.TextManager.instance.GetText(DM.mStorePackageData.GetData(mCellIndex)[0].strComment),
                        DM.mMonsterUpgradeData.GetGoldMin(rndValue) * DM.mStorePackageData.GetData(mCellIndex)[0].nGiveValue
                    )
                );
                break;
            }
            case Purchaser.IAPProduct.GOLD2:
            {
                int rndValue;

                rndValue = (DM.mWaveData.GetData(DM.mWaveData.Count -1)).nMonLevel + (DM.sBestWave.Value - 1);

                ProductCommentLabel.ForceText(
                    string.Format(
                        HDTextLanguage.TextManager.instance.GetText(DM.mStorePackageData.GetData(mCellIndex)[0].strComment),
                        DM.mMonsterUpgradeData.GetGoldMin(rndValue) * DM.mStorePackageData.GetData(mCellIndex)[0].nGiveValue
                    )
                );
                break;
            }
            default:
            {
                // Products other than the two gold packs show their comment text as-is, with no
                // value inserted.
                ProductCommentLabel.ForceText(HDTextLanguage.TextManager.instance.GetText(DM.mStorePackageData.GetData(mCellIndex)[0].strComment));
                break;
            }
        }

        // The price text comes straight from Purchaser for the same mapped product.
        CashCostLabel.ForceText(Purchaser.Instance.Price((Purchaser.IAPProduct)(10 + package_number)).ToString());
    }

	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {

	}

    public void ClickBuy() 
    {
        int package_number = DM.mStorePackageData.GetData(mCellIndex)[0].nPackageNumber;

        Purchaser.Instance.BuyProduct((Purchaser.IAPProduct)(10+package_number));
    }
}
