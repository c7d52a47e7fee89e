/*
 * Shows one magic stone pack in the cash store and starts its in-app purchase. The row index
 * selects both the title and comment in DataManager.mStoreMagicStoneData and, cast to
 * Purchaser.IAPProduct, the price and the product to buy. The data rows and that enum must
 * therefore share the same order. Only the cash button is ever shown.
 */
using UnityEngine;
using DormeBex;
using Model;
using DefineEnum;
using LanviRex;
using HDTextLanguage;
using UnityEngine.Purchasing;
using LitJson;

public class MagicStoneCell : MonoBehaviour
{
	public UIWidget BackgroundWidget;
	public UISprite ProductSprite;
	public HDLabel ProductTitleLabel;
	public HDLabel ProductCommentLabel;
	public HDLabel MagicCostLabel;
	public HDLabel CashCostLabel;
	public GameObject MagicStoneButton;
	public GameObject CashButton;

	public Transform CellTrans;
	public int mCellIndex;

	private DataManager DM;

	void Awake()
	{
		DM = DataManager.instance;
	}

	public void Init(int CellIndex)
	{
		mCellIndex = CellIndex;
		Refresh();
	}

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

	void Refresh()
	{
		ProductTitleLabel.ForceText(TextManager.instance.GetText(DM.mStoreMagicStoneData.GetData (mCellIndex).strTitle));
		ProductCommentLabel.ForceText(TextManager.instance.GetText(DM.mStoreMagicStoneData.GetData (mCellIndex).strComment));
		// The price text comes from Purchaser for the product at this index, not from the store
		// data row.
		CashCostLabel.ForceText (Purchaser.Instance.Price((Purchaser.IAPProduct)mCellIndex).ToString ());
		MagicStoneButton.SetActive(false);
		CashButton.SetActive(true);
	}

	void Start()
	{

	}

	void Update()
	{

	}

	public void ClickBuy()
	{
		// Starts the purchase through Purchaser. Any stones granted and any result handling come
		// from Purchaser, not from this cell.
		Purchaser.Instance.BuyProduct((Purchaser.IAPProduct)mCellIndex);
	}
}
