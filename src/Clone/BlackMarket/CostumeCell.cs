/*
 * Shows one costume entry in a recycled scroll list and handles buying and putting on that
 * costume. The parent list calls Init once for each pooled cell, then Next or Prev with a new data
 * index as the cell moves while scrolling. Each of these calls Refresh, which reads the costume's
 * static data and the player's bought and in-use flags from DataManager, then picks the one button
 * or marker to show. The purchase handlers spend the matching currency, mark the costume bought
 * and redraw. ClickUse makes this costume the only one in use and asks the parent to redraw every
 * pooled cell.
 */
using UnityEngine;

public class CostumeCell : MonoBehaviour
{
    public UIWidget BackgroundWidget = null;
    public UIWidget SpriteBack = null;
    public UISprite CostumeSprite = null;
    public HDLabel TitleLabel = null;
    public HDLabel CommentLabel = null;
    public HDLabel Comment2Label = null;

    public GameObject MagicStoneButton = null;
    public GameObject UseSprite = null;
    public GameObject MoneyBuyButton = null;
    public GameObject PutOnButton = null;
    public GameObject BlackGoldButton = null;

    public HDLabel MagicStoneCostLabel = null;
    public HDLabel MoneyCostLabel = null;
    public HDLabel BlackGoldCostLabel = null;

    /// <summary>
    /// Data index this cell shows. It changes as the cell is recycled, so every handler reads it at
    /// click time.
    /// </summary>
    int mCellIndex = -1;

    SubTabCostume mParent = null;
    public Transform CellTrans = null;

    DataManager DM = null;

    /// <summary>
    /// Copy of the entry for mCellIndex, filled by Refresh. The buy handlers read its cost from
    /// here, and Next and Prev always refresh it after changing the index.
    /// </summary>
    DefineStruct.CostumeLocalData costumeLocalData;
    /// <summary>
    /// Reused for both stat lines and cleared with Remove(0, Length) before each use.
    /// </summary>
    System.Text.StringBuilder sb;

    /// <summary>
    /// Sets DM and sb, which Refresh depends on. SubTabCostume activates a cell before calling Init
    /// so that this has already run.
    /// </summary>
    void Awake()
    {
        DM = DataManager.instance;
        sb = new System.Text.StringBuilder();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    int BackSize = 0;
    /// <summary>
    /// Binds the cell to its first data index and its owning list, draws it, then fits the costume
    /// sprite inside SpriteBack using the back's current width.
    /// </summary>
    public void Init(int CellIndex, SubTabCostume parent)
    {
        mCellIndex = CellIndex;
        mParent = parent;
        Refresh();

        Util.instance.SizeAfterCallback(SpriteBack.width, SpriteBack, CostumeSprite, 0.2f, DefineEnum.PerfectSizeType.Long);
    }

    /// <summary>
    /// Next and Prev do the same work. The scrolling list chooses one by direction, and each only
    /// switches the data index and redraws.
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

    public void Refresh()
    {
        Debug.Log("mCellIndex : " + mCellIndex);
        costumeLocalData = DM.mCostumeData.GetData(mCellIndex);
        TitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText(costumeLocalData.strTitle));
        CostumeSprite.spriteName = costumeLocalData.strSpriteName;
        CostumeSprite.MakePixelPerfect();

        // Fits the pixel-perfect sprite into SpriteBack with the same 0.2 factor that Init uses,
        // here sized by height.
        HDModel.HDUtil.PerfectRectSetting(SpriteBack, CostumeSprite, 0.2f, DefineEnum.PerfectSizeType.Height);
        // Ownership decides first: bought and in use shows only UseSprite, bought but not in use
        // shows only PutOnButton, and not bought falls through to the buy type.
        if (DM.vCostumeInfo[mCellIndex].bBuyFlag)
        {
            if (DM.vCostumeInfo[mCellIndex].bUseFlag)
            {
                MagicStoneButton.SetActive(false);
                UseSprite.SetActive(true);
                MoneyBuyButton.SetActive(false);
                PutOnButton.SetActive(false);
                BlackGoldButton.SetActive(false);
            }
            else
            {
                MagicStoneButton.SetActive(false);
                UseSprite.SetActive(false);
                MoneyBuyButton.SetActive(false);
                PutOnButton.SetActive(true);
                BlackGoldButton.SetActive(false);
            }
        }
        else
        {
            // Each buy type shows its own button, and only Magicstone and BlackGold write a cost
            // label. A buy type outside these three leaves the buttons as the cell's previous data
            // set them.
            switch (costumeLocalData.eCostumeBuyType)
            {
                case DefineEnum.CostumeBuyType.Magicstone:
                    MagicStoneButton.SetActive(true);
                    UseSprite.SetActive(false);
                    MoneyBuyButton.SetActive(false);
                    PutOnButton.SetActive(false);
                    BlackGoldButton.SetActive(false);
                    MagicStoneCostLabel.ForceText(string.Format(CommonHeader.numberFormat, costumeLocalData.nCost));
                    break;
                case DefineEnum.CostumeBuyType.Cash:
                    MagicStoneButton.SetActive(false);
                    UseSprite.SetActive(false);
                    MoneyBuyButton.SetActive(true);
                    PutOnButton.SetActive(false);
                    BlackGoldButton.SetActive(false);
                    break;
                case DefineEnum.CostumeBuyType.BlackGold:
                    MagicStoneButton.SetActive(false);
                    UseSprite.SetActive(false);
                    MoneyBuyButton.SetActive(false);
                    PutOnButton.SetActive(false);
                    BlackGoldButton.SetActive(true);
                    BlackGoldCostLabel.ForceText(string.Format(CommonHeader.numberFormat, costumeLocalData.nCost));
                    break;
            }
        }

        // The first stat line fills the localized template with attack, HP, defense and critical,
        // in that order.
        sb.Remove(0, sb.Length);
        sb.Append(
                string.Format(HDTextLanguage.TextManager.instance.GetText("CostumeStatText1"),
                costumeLocalData.nAtt, costumeLocalData.nHp, costumeLocalData.nDef, costumeLocalData.nCri));
        CommentLabel.ForceText(sb.ToString());

        sb.Remove(0, sb.Length);
        // The second line uses a separate template for each special bonus type, filled with
        // nSpecialValue. Any other type leaves the label empty, since sb was just cleared.
        switch (costumeLocalData.eSpecialType)
        {
            case DefineEnum.CostumeSpecialType.Gold:
                sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("CostumeStatText2"), costumeLocalData.nSpecialValue));
                break;
            case DefineEnum.CostumeSpecialType.SkillStone:
                sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("CostumeStatText3"), costumeLocalData.nSpecialValue));
                break;
            case DefineEnum.CostumeSpecialType.EquipPowder:
                sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("CostumeStatText4"), costumeLocalData.nSpecialValue));
                break;
            case DefineEnum.CostumeSpecialType.PetPoint:
                sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("CostumeStatText5"), costumeLocalData.nSpecialValue));
                break;
            case DefineEnum.CostumeSpecialType.RebirthPoint:
                sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("CostumeStatText6"), costumeLocalData.nSpecialValue));
                break;
            case DefineEnum.CostumeSpecialType.BlackGold:
                sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("CostumeStatText7"), costumeLocalData.nSpecialValue));
                break;
        }
        Comment2Label.ForceText(sb.ToString());

        BackSize = SpriteBack.width;
    }

    public void ClickBuyFromMagicStone()
    {
        // Spends only when the balance covers the cost. For example, a balance of 500 against a
        // cost of 300 leaves 200 and marks the costume bought; a shortfall shows a toast and
        // changes nothing.
        if (DM.sMagicStone.Value >= costumeLocalData.nCost)
        {
            DM.UseMagicStone(costumeLocalData.nCost);
            DM.vCostumeInfo[mCellIndex].bBuyFlag = true;

            // The redraw swaps the buy button for PutOnButton now that bBuyFlag is set.
            Refresh();

            DM.CostumeStatRefresh();
        }
        else
        {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"), false);
        }
    }

    public void ClickBuyFromCash()
    {

    }

    public void ClickUse()
    {
        // Clears the flag on every costume first, so exactly one ends up in use. DetailRefresh
        // then redraws the pool, so the previously used row loses its UseSprite.
        for (int i = 0; i < DM.vCostumeInfo.Count; ++i)
        {
            DM.vCostumeInfo[i].bUseFlag = false;
        }
        DM.vCostumeInfo[mCellIndex].bUseFlag = true;
        mParent.DetailRefresh();
        DM.GM.CostumeChangeParticle.gameObject.SetActive(true);
        DM.GM.CostumeChangeParticle.Play(true);

        DM.GM.SkillTabAbilityRefresh(5);

        // 코스튬 변경
        if (mCellIndex == 0)
        {
            // Data index 0 reapplies, for each of the five equip types 0 to 4, the grade stored in
            // vEquipUseStorage instead of a costume.
            for (int j = 0; j < 5; ++j)
            {
                EquipmentManager.GetInstance().EquipmentChangeEx((DefineEnum.EquipType)j, 
                    DataManager.instance.vEquipUseStorage[(DefineEnum.EquipType)j].Grade,
                    0, 1.0f, new Color());
            }
        }
        else
        {
            // Other indexes apply costume mCellIndex - 1 to equip types 0 to 3, so data index 3
            // uses costume 2; stats are then recomputed.
            for (int k = 0; k < 4; ++k)
            {
                EquipmentManager.GetInstance().CostumeChange((DefineEnum.EquipType)k, mCellIndex - 1, 1.0f, new Color());
            }
            DM.CostumeStatRefresh();
        }
    }

    public void ClickBuyFromBlackGold()
    {
        // Same flow as the magic stone purchase but paid in black gold, and stats are recomputed
        // before the redraw rather than after.
        if (DM.sBlackGold.Value >= costumeLocalData.nCost)
        {
            DM.UseBlackGold(costumeLocalData.nCost);
            DM.vCostumeInfo[mCellIndex].bBuyFlag = true;

            DM.CostumeStatRefresh();
            Refresh();
        }
        else
        {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("ArtifactBlackGoldLack"), false);
        }
    }
}
