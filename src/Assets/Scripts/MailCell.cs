/*
 * Shows one entry of DataManager's vMailList as a reward row and lets the player claim it. Init,
 * Next and Prev store a list index and call Refresh, which caches DataManager.instance in DM,
 * loads the entry into mObject, and sets the sprite, the label and the count badge by product
 * type. ClickGet grants plain rewards at once through GiveItem. Gamble, direct, random and
 * artifact rewards first go to the server, and GambleCallback grants them depending on the result
 * code. Each successful grant removes the mail, saves, refreshes MailPopup and updates the mailbox
 * notification sprite, so Refresh must run before any claim.
 */
using UnityEngine;

public class MailCell : MonoBehaviour
{
    public Transform CellTrans;
    /// <summary>
    /// Every Refresh passes ProductBackground and ProductSprite together to
    /// HDModel.HDUtil.PerfectRectSetting. Each case then sets ProductSprite.spriteName, so both
    /// references must be assigned before the first Refresh.
    /// </summary>
    public UISprite ProductBackground;
    public UISprite ProductSprite;
    public HDLabel ProductLabel;
    /// <summary>
    /// This is a position in DM.vMailList, not the mail's identity. Claims remove the mail by
    /// mObject.mUniqueIndex, so if the list shifts after a claim, this index can point at a
    /// different entry until the cell is refreshed again.
    /// </summary>
    public int mCellIndex;
    /// <summary>
    /// Hidden at the start of every Refresh. Only the switch cases that call SetActive(true) show
    /// it, so a cell reused for a different entry does not keep a count badge from the previous
    /// one.
    /// </summary>
    public HDLabel ProductCountLabel;

    /// <summary>
    /// The entry shown and claimed by this cell. It starts as null and is replaced only when
    /// Refresh finds mCellIndex inside the list. Otherwise it keeps whatever entry it last held, so
    /// the cell goes on showing and claiming that entry.
    /// </summary>
    MailObject mObject = null;

    /// <summary>
    /// Assigned from DataManager.instance in every Refresh rather than at declaration. ClickGet,
    /// GiveItem and GambleCallback all read DM, so they depend on at least one Refresh having run
    /// on this cell.
    /// </summary>
    DataManager DM = null;

    /// <summary>
    /// Counts VocPopup openings made from BlockYes. It belongs to this cell instance, starts at 0
    /// and is never reset here, so each cell opens that popup at most once in its lifetime.
    /// </summary>
    int vocCount = 0;

    /// <summary>
    /// First binding of the cell. It does exactly what Next and Prev do, so any of the three can
    /// bind any index; the caller decides which index comes next.
    /// </summary>
    public void Init(int CellIndex)
    {
        mCellIndex = CellIndex;
        Refresh();
    }
    /// <summary>
    /// The caller passes the new index already computed. Nothing here adds to or subtracts from
    /// mCellIndex, so scrolling logic lives with whoever calls Next or Prev.
    /// </summary>
    public void Next(int cellIndex)
    {
        mCellIndex = cellIndex;
        Refresh();
    }
    /// <summary>
    /// Same body as Next; the direction matters only to the caller, which supplies the index.
    /// </summary>
    public void Prev(int cellIndex)
    {
        mCellIndex = cellIndex;
        Refresh();
    }
    /// <summary>
    /// Rebuilds the visuals from the list entry. It fetches the shared DataManager, loads the entry
    /// when the index is in range, and resets the layout and count badge. It then uses one switch
    /// on mProductType to set the sprite name and the label text, and for some types the badge and
    /// a second layout call. Only the display changes here; no game data is modified.
    /// </summary>
    void Refresh()
    {
        DM = DataManager.instance;
        // Bounds check on the list. For example, with 3 mails and mCellIndex 3 the condition 3 > 3
        // is false, so mObject is not replaced and the rest of the method draws the previously
        // loaded entry.
        if(DM.vMailList.Count > mCellIndex)
        {
            mObject = DM.vMailList[mCellIndex];
        }
        // Base layout applied for every product type with argument 0.1f. The skill stone cases
        // call the same method again with 0.3f after setting the sprite, and since the later call
        // runs last, that value is the one left in effect for those types.
        HDModel.HDUtil.PerfectRectSetting(ProductBackground, ProductSprite, 0.1f);
        // The badge is hidden before the switch so that only the cases that re-enable it end up
        // showing it. Removing this line would let a badge from a gamble entry survive on a cell
        // later refreshed with a currency entry.
        ProductCountLabel.gameObject.SetActive(false);
        // There is no default branch. A product type not listed leaves spriteName and the label
        // text exactly as the previous Refresh set them, although the badge is still hidden by the
        // line above.
        switch (mObject.mProductType)
        {
            case DefineEnum.MailProductType.Gold:
                {
                    // The sprite name is a fixed atlas key; the label comes from the generic
                    // MailProductCellText template. That template is formatted with the localized
                    // item name as argument 0 and the raw product value as argument 1, a pattern
                    // most currency and point cases here share.
                    ProductSprite.spriteName = "ui_storeitem_12";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("Gold"), mObject.mProductValue.Value));
                }
                break;
            case DefineEnum.MailProductType.MagicStone:
                {
                    // Same two-argument pattern as Gold, with the Common_MagicStone text as the
                    // item name. The product value is passed as the full long value.
                    ProductSprite.spriteName = "ui_storeitem_1";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("Common_MagicStone"), mObject.mProductValue.Value));
                }
                break;
            case DefineEnum.MailProductType.BlackGold:
                {
                    // Same two-argument pattern, using the Common_BlackGold text for the name.
                    ProductSprite.spriteName = "ui_storeitem_27";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("Common_BlackGold"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.RebirthPoint:
                {
                    // Same pattern with the Common_RebirthPoint text. GiveItem later adds this
                    // same value through addRebirthPoint.
                    ProductSprite.spriteName = "ui_storeitem_26";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("Common_RebirthPoint"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.EquipWLPoint:
                {
                    // Equipment point rewards share their sprite with the matching equipment
                    // gamble and direct cases further down. For example, this sprite name also
                    // appears for EquipWLGamble and EquipWLDirect, so only the label text tells
                    // the three types apart.
                    ProductSprite.spriteName = "ui_storeitem_17";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailEquipWLPointText"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.EquipJPoint:
                {
                    ProductSprite.spriteName = "ui_storeitem_18";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailEquipJPointText"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.EquipWRPoint:
                {
                    ProductSprite.spriteName = "ui_storeitem_19";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailEquipWRPointText"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.EquipHPoint:
                {
                    ProductSprite.spriteName = "ui_storeitem_20";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailEquipHPointText"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.EquipKPoint:
                {
                    ProductSprite.spriteName = "ui_storeitem_21";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailEquipKPointText"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.PetGPoint:
                {
                    // Pet point rewards reuse the sprite later used by the matching PetGGamble and
                    // PetGDirect cases. The label gets its own localized name key.
                    ProductSprite.spriteName = "ui_storeitem_23";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailPetGPointText"), mObject.mProductValue.Value));
                }
                break;
            case DefineEnum.MailProductType.PetFPoint:
                {
                    ProductSprite.spriteName = "ui_storeitem_24";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailPetFPointText"), mObject.mProductValue.Value));
                }
                break;


            // Gamble entries show the amount twice: once inside the formatted label and once as
            // plain text in the count badge, which is switched back on here after the earlier
            // reset. For example, a value of 3 puts 3 in the label and "3" in the badge.
            case DefineEnum.MailProductType.PetGGamble:
                {
                    ProductSprite.spriteName = "ui_storeitem_23";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailPetGGambleText"), mObject.mProductValue.Value));
                    ProductCountLabel.gameObject.SetActive(true);
                    // The badge text is the product value's default ToString, with no localization
                    // template. The format therefore depends only on the number, for example 12
                    // becomes "12".
                    ProductCountLabel.ForceText(mObject.mProductValue.Value.ToString());
                }
                break;

            case DefineEnum.MailProductType.PetFGamble:
                {
                    ProductSprite.spriteName = "ui_storeitem_24";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailPetFGambleText"), mObject.mProductValue.Value));
                    ProductCountLabel.gameObject.SetActive(true);
                    ProductCountLabel.ForceText(mObject.mProductValue.Value.ToString());
                }
                break;

            // Equipment gamble rows follow the same badge pattern as the pet gamble rows above:
            // label from the two-argument template plus a visible count badge holding the raw
            // value.
            case DefineEnum.MailProductType.EquipWLGamble:
                {
                    ProductSprite.spriteName = "ui_storeitem_17";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailEquipWLGambleText"), mObject.mProductValue.Value));
                    ProductCountLabel.gameObject.SetActive(true);
                    ProductCountLabel.ForceText(mObject.mProductValue.Value.ToString());
                }
                break;

            case DefineEnum.MailProductType.EquipJGamble:
                {
                    ProductSprite.spriteName = "ui_storeitem_18";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailEquipJGambleText"), mObject.mProductValue.Value));
                    ProductCountLabel.gameObject.SetActive(true);
                    ProductCountLabel.ForceText(mObject.mProductValue.Value.ToString());
                }
                break;

            case DefineEnum.MailProductType.EquipWRGamble:
                {
                    ProductSprite.spriteName = "ui_storeitem_19";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailEquipWRGambleText"), mObject.mProductValue.Value));
                    ProductCountLabel.gameObject.SetActive(true);
                    ProductCountLabel.ForceText(mObject.mProductValue.Value.ToString());
                }
                break;

            case DefineEnum.MailProductType.EquipHGamble:
                {
                    ProductSprite.spriteName = "ui_storeitem_20";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailEquipHGambleText"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.EquipKGamble:
                {
                    ProductSprite.spriteName = "ui_storeitem_21";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailEquipKGambleText"), mObject.mProductValue.Value));
                    ProductCountLabel.gameObject.SetActive(true);
                    ProductCountLabel.ForceText(mObject.mProductValue.Value.ToString());
                }
                break;


            // Direct rewards use their own single-argument template, so only the product value is
            // formatted in and no separate item name is inserted. In GiveItem this same value is
            // passed to EquipmentGamble or PetGamble as its second argument.
            case DefineEnum.MailProductType.EquipWLDirect:
                {
                    ProductSprite.spriteName = "ui_storeitem_17";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailEquipWLDirectText"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.EquipJDirect:
                {
                    ProductSprite.spriteName = "ui_storeitem_18";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailEquipJDirectText"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.EquipWRDirect:
                {
                    ProductSprite.spriteName = "ui_storeitem_19";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailEquipWRDirectText"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.EquipHDirect:
                {
                    ProductSprite.spriteName = "ui_storeitem_20";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailEquipHDirectText"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.EquipKDirect:
                {
                    ProductSprite.spriteName = "ui_storeitem_21";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailEquipKDirectText"), mObject.mProductValue.Value));
                }
                break;


            // Pet direct rewards follow the same single-argument pattern as the equipment direct
            // rows, with their own template key.
            case DefineEnum.MailProductType.PetGDirect:
                {
                    ProductSprite.spriteName = "ui_storeitem_23";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailPetGDirectText"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.PetFDirect:
                {
                    ProductSprite.spriteName = "ui_storeitem_24";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailPetFDirectText"), mObject.mProductValue.Value));
                }
                break;


            // The artifact label formats only the product value. GiveItem treats the value 10
            // differently from every other value, but the label uses the same template in both
            // cases.
            case DefineEnum.MailProductType.Artifact:
                {
                    ProductSprite.spriteName = "ui_store_17";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailArtifactText"), mObject.mProductValue.Value));
                }
                break;


            // The item name is itself built by formatting MailSkillStoneText with the stone
            // number, and the result is placed in the generic template. For example, this case
            // formats number 1 into the stone text and then puts the value in argument 1. The
            // second PerfectRectSetting call replaces the 0.1f layout from the top of the method.
            case DefineEnum.MailProductType.SkillStone1:
                {
                    ProductSprite.spriteName = "ui_skill_26";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 1), mObject.mProductValue.Value));
                    HDModel.HDUtil.PerfectRectSetting(ProductBackground, ProductSprite, 0.3f);
                }
                break;

            // Same nested formatting as SkillStone1 with number 2. GiveItem's SkillStone2 toast
            // uses the same number, so the row and the toast name the same stone.
            case DefineEnum.MailProductType.SkillStone2:
                {
                    ProductSprite.spriteName = "ui_skill_27";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 2), mObject.mProductValue.Value));
                    HDModel.HDUtil.PerfectRectSetting(ProductBackground, ProductSprite, 0.3f);
                }
                break;

            case DefineEnum.MailProductType.SkillStone3:
                {
                    ProductSprite.spriteName = "ui_skill_28";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 3), mObject.mProductValue.Value));
                    HDModel.HDUtil.PerfectRectSetting(ProductBackground, ProductSprite, 0.3f);
                }
                break;

            case DefineEnum.MailProductType.SkillStone4:
                {
                    ProductSprite.spriteName = "ui_skill_29";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 4), mObject.mProductValue.Value));
                    HDModel.HDUtil.PerfectRectSetting(ProductBackground, ProductSprite, 0.3f);
                }
                break;

            case DefineEnum.MailProductType.SkillStone5:
                {
                    ProductSprite.spriteName = "ui_skill_30";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 5), mObject.mProductValue.Value));
                    HDModel.HDUtil.PerfectRectSetting(ProductBackground, ProductSprite, 0.3f);
                }
                break;

            case DefineEnum.MailProductType.SkillStone6:
                {
                    ProductSprite.spriteName = "ui_skill_31";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 6), mObject.mProductValue.Value));
                    HDModel.HDUtil.PerfectRectSetting(ProductBackground, ProductSprite, 0.3f);
                }
                break;

            case DefineEnum.MailProductType.SkillStone7:
                {
                    ProductSprite.spriteName = "ui_skill_32";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 7), mObject.mProductValue.Value));
                    HDModel.HDUtil.PerfectRectSetting(ProductBackground, ProductSprite, 0.3f);
                }
                break;

            case DefineEnum.MailProductType.SkillStone8:
                {
                    ProductSprite.spriteName = "ui_skill_33";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 8), mObject.mProductValue.Value));
                    HDModel.HDUtil.PerfectRectSetting(ProductBackground, ProductSprite, 0.3f);
                }
                break;

            case DefineEnum.MailProductType.SkillStone9:
                {
                    ProductSprite.spriteName = "ui_skill_34";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 9), mObject.mProductValue.Value));
                    HDModel.HDUtil.PerfectRectSetting(ProductBackground, ProductSprite, 0.3f);
                }
                break;

            // The last stone number is 10. Adding an eleventh stone type would need a case here
            // and a matching case in GiveItem, or the row would keep stale visuals and the claim
            // would grant nothing.
            case DefineEnum.MailProductType.SkillStone10:
                {
                    ProductSprite.spriteName = "ui_skill_35";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 10), mObject.mProductValue.Value));
                    HDModel.HDUtil.PerfectRectSetting(ProductBackground, ProductSprite, 0.3f);
                }
                break;


            // Tickets use the generic two-argument template with a Common_ ticket name. GiveItem
            // passes the same value, narrowed to int, to BuyTicket.
            case DefineEnum.MailProductType.BossTicket:
                {
                    ProductSprite.spriteName = "ui_storeitem_13";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("Common_BossTicket"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.GoldTicket:
                {
                    ProductSprite.spriteName = "ui_storeitem_15";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("Common_GoldTicket"), mObject.mProductValue.Value));
                }
                break;

            case DefineEnum.MailProductType.InfiniteTicket:
                {
                    ProductSprite.spriteName = "ui_storeitem_14";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("Common_InfiniteTicket"), mObject.mProductValue.Value));
                }
                break;

            // Buff rows show the value divided by 60L using integer division, which drops any
            // remainder. For example, 3600 shows as 60, 90 as 1 and 59 as 0. GiveItem's toast
            // applies the same division, while BuyBuff receives the undivided value.
            case DefineEnum.MailProductType.AutoSkillBuff:
                {
                    ProductSprite.spriteName = "ui_storeitem_11";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailAutoSkillBuffText"), mObject.mProductValue.Value / 60L));
                }
                break;

            // Same division by 60L as AutoSkillBuff, with the MailGoldBuffText template.
            case DefineEnum.MailProductType.GoldBuff:
                {
                    ProductSprite.spriteName = "ui_storeitem_25";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailGoldBuffText"), mObject.mProductValue.Value / 60L));
                }
                break;

            // Same division by 60L, with the MailEquipBuffText template.
            case DefineEnum.MailProductType.EquipmentBuff:
                {
                    ProductSprite.spriteName = "ui_storeitem_28";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailEquipBuffText"), mObject.mProductValue.Value / 60L));
                }
                break;

            // The random equipment reward names a random gamble rather than a slot. The slot is
            // picked only when GiveItem runs, so the row cannot show which equipment type will be
            // drawn.
            case DefineEnum.MailProductType.EquipAll:
                {
                    ProductSprite.spriteName = "ui_storeitem_16";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailEquipRandomGambleText"), mObject.mProductValue.Value));
                }
                break;

            // Like EquipAll but for pets. The pet type is drawn at claim time in GiveItem.
            case DefineEnum.MailProductType.PetAll:
                {
                    ProductSprite.spriteName = "ui_storeitem_22";
                    ProductLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductCellText"), HDTextLanguage.TextManager.instance.GetText("MailPetRandomGambleText"), mObject.mProductValue.Value));
                }
                break;
        }

    }

    /// <summary>
    /// Entry point for claiming this cell's mail. Product types are split into two groups. The
    /// first group is granted and removed immediately on the device. The second is only announced
    /// to the server here, and the grant waits for GambleCallback. A type in neither group does
    /// nothing when clicked.
    /// </summary>
    public void ClickGet()
    {
        //일반아이템. 돌림판
        switch (mObject.mProductType)
        {
            // Types granted without a network round trip: currencies, equipment and pet points,
            // skill stones, tickets and buffs. Moving a type between these case lists changes
            // whether its claim needs a server reply.
            case DefineEnum.MailProductType.Gold:
            case DefineEnum.MailProductType.MagicStone:
            case DefineEnum.MailProductType.BlackGold:
            case DefineEnum.MailProductType.RebirthPoint:
            case DefineEnum.MailProductType.EquipWLPoint:
            case DefineEnum.MailProductType.EquipJPoint:
            case DefineEnum.MailProductType.EquipWRPoint:
            case DefineEnum.MailProductType.EquipHPoint:
            case DefineEnum.MailProductType.EquipKPoint:
            case DefineEnum.MailProductType.PetGPoint:
            case DefineEnum.MailProductType.PetFPoint:
            case DefineEnum.MailProductType.SkillStone1:
            case DefineEnum.MailProductType.SkillStone2:
            case DefineEnum.MailProductType.SkillStone3:
            case DefineEnum.MailProductType.SkillStone4:
            case DefineEnum.MailProductType.SkillStone5:
            case DefineEnum.MailProductType.SkillStone6:
            case DefineEnum.MailProductType.SkillStone7:
            case DefineEnum.MailProductType.SkillStone8:
            case DefineEnum.MailProductType.SkillStone9:
            case DefineEnum.MailProductType.SkillStone10:
            case DefineEnum.MailProductType.BossTicket:
            case DefineEnum.MailProductType.GoldTicket:
            case DefineEnum.MailProductType.InfiniteTicket:
            case DefineEnum.MailProductType.AutoSkillBuff:
            case DefineEnum.MailProductType.GoldBuff:
            case DefineEnum.MailProductType.EquipmentBuff:
                {
                    // GiveItem runs before GetMailItem because it reads mObject's type and value.
                    // The removal uses mObject.mUniqueIndex rather than mCellIndex, so the list
                    // position of the entry does not matter.
                    GiveItem();
                    //우편 받은걸로 체크하고 삭제
                    DM.GetMailItem(mObject.mUniqueIndex.Value);
                    // Saved only after both the grant and the mail removal, so the saved file
                    // holds the new reward and the removed mail together.
                    DataManager.instance.SaveDataFile();
                    // Fetches the MailPopup that is already open rather than creating one, then
                    // refreshes it so the list reflects the removed entry.
                    MailPopup popup = DormeBex.PopupManager.instance.GetPopup<MailPopup>(DefineEnum.PopupType.MailPopup);
                    popup.Refresh();
                    // The sprite is active while any mail remains and hidden once the list is
                    // empty. For example, claiming the last of 1 mail leaves Count 0, so
                    // SetActive(false).
                    DM.GM.MailBoxNotiSprite.SetActive(DM.vMailList.Count == 0 ? false : true);
                }
                break;

            // Types that need server confirmation first: every gamble, direct, random and artifact
            // reward. Nothing is granted or removed in this branch; GambleCallback does that once
            // the reply arrives.
            case DefineEnum.MailProductType.PetGGamble:
            case DefineEnum.MailProductType.PetFGamble:
            case DefineEnum.MailProductType.EquipWLGamble:
            case DefineEnum.MailProductType.EquipJGamble:
            case DefineEnum.MailProductType.EquipWRGamble:
            case DefineEnum.MailProductType.EquipHGamble:
            case DefineEnum.MailProductType.EquipKGamble:
            case DefineEnum.MailProductType.EquipWLDirect:
            case DefineEnum.MailProductType.EquipJDirect:
            case DefineEnum.MailProductType.EquipWRDirect:
            case DefineEnum.MailProductType.EquipHDirect:
            case DefineEnum.MailProductType.EquipKDirect:
            case DefineEnum.MailProductType.PetGDirect:
            case DefineEnum.MailProductType.PetFDirect:

            case DefineEnum.MailProductType.Artifact:
            case DefineEnum.MailProductType.EquipAll:
            case DefineEnum.MailProductType.PetAll:
                {
                    // The query carries the player's current local counters: uuid, action_count,
                    // token, play time, the magic stone values (current, got, used and bought), an
                    // app check code and the game version. The behavior is fixed to "MailGet" and
                    // usecash to "0". The action count sent is the value before the success branch
                    // of GambleCallback increments it.
                    string url = CommonHeader.commonURL + "profiles/action" + "?uuid=" + DataManager.instance.UniqueID + "&action_count=" + DataManager.instance.sActionCount.Value + "&token=" + DataManager.instance.mServerConfirmToken
                                    + "&playtime=" + DataManager.instance.nTotalPlayLongTime.Value + "&nowcash=" + DataManager.instance.sMagicStone.Value
                                    + "&getcash=" + DataManager.instance.sMagicStone.Get + "&usedcash=" + DataManager.instance.sMagicStone.Used + "&buycash=" + DataManager.instance.sBuyTotalMagicStone.Value + "&code=" + Model.HDAppCheck.GetCode()
                                    + "&appversion=" + CommonHeader.GetInstance().GameVersion + "&behavior=" + "MailGet" + "&usecash=" + "0";
                    // Paired with TouchBlock(false, false), the first DataManager call in
                    // GambleCallback. Every network code passes through that call before
                    // branching, so the block is lifted whatever the outcome.
                    DataManager.instance.TouchBlock(true, true);
                    // Logs only the endpoint, not the full url with its query parameters.
                    Debug.Log("TelviNo MailGet : " + CommonHeader.commonURL + "profiles/action");
                    // The request completes later. GambleCallback receives the network code and
                    // the raw response string, and uses this cell's current mObject to decide what
                    // to grant.
                    LanviRex.NetworkManager.instance.DirectWeb_Request(url, GambleCallback);
                }
                break;
        }
    }

    /// <summary>
    /// Applies the reward in mObject to DataManager state and gives feedback: a toast for direct
    /// grants, or a gamble popup for draws. It neither removes the mail nor saves; every caller
    /// calls GetMailItem and SaveDataFile itself. It is called from ClickGet for the local group
    /// and from GambleCallback for result codes 0, -2 and -4.
    /// </summary>
    void GiveItem()
    {
        switch (mObject.mProductType)
        {
            case DefineEnum.MailProductType.Gold:
                {
                    // Gold goes through StoreAndAchievAddGold with the full long value. The toast
                    // uses MailProductGetText with the same item name and value arguments as the
                    // row label.
                    DM.StoreAndAchievAddGold(mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("Gold"), mObject.mProductValue.Value), false);
                }
                break;
            case DefineEnum.MailProductType.MagicStone:
                {
                    // AddMagicStone takes an int, so the long product value is narrowed here. The
                    // toast still formats the original long value.
                    DM.AddMagicStone((int)mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("Common_MagicStone"), mObject.mProductValue.Value), false);
                }
                break;
            case DefineEnum.MailProductType.BlackGold:
                {
                    // BlackGold is passed as the full long value to AddBlackGold.
                    DM.AddBlackGold(mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("Common_BlackGold"), mObject.mProductValue.Value), false);
                }
                break;
            case DefineEnum.MailProductType.RebirthPoint:
                {
                    DM.addRebirthPoint(mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("Common_RebirthPoint"), mObject.mProductValue.Value), false);
                }
                break;
            case DefineEnum.MailProductType.EquipWLPoint:
                {
                    // Adds the stone amount to the given equipment type. If the Equipment tab is
                    // active, it is refreshed with the equipment currently in view so the new
                    // count appears at once. On any other tab nothing is redrawn here.
                    DM.addEquipStone(DefineEnum.EquipType.WeaponL, mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("MailEquipWLPointText"), mObject.mProductValue.Value), false);

                    if(DM.m_eActiveTabType == DefineEnum.ActiveTabType.Equipment)
                    {
                        DM.GM.mEquipTabObject.Refresh(DM.mNowViewEquipment);
                    }
                }
                break;

            case DefineEnum.MailProductType.EquipJPoint:
                {
                    // Same pattern as WeaponL, with EquipType.Jacket and the same active-tab
                    // check.
                    DM.addEquipStone(DefineEnum.EquipType.Jacket, mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("MailEquipJPointText"), mObject.mProductValue.Value), false);
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Equipment)
                    {
                        DM.GM.mEquipTabObject.Refresh(DM.mNowViewEquipment);
                    }
                }
                break;

            case DefineEnum.MailProductType.EquipWRPoint:
                {
                    DM.addEquipStone(DefineEnum.EquipType.WeaponR, mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("MailEquipWRPointText"), mObject.mProductValue.Value), false);
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Equipment)
                    {
                        DM.GM.mEquipTabObject.Refresh(DM.mNowViewEquipment);
                    }
                }
                break;

            case DefineEnum.MailProductType.EquipHPoint:
                {
                    DM.addEquipStone(DefineEnum.EquipType.Head, mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("MailEquipHPointText"), mObject.mProductValue.Value), false);

                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Equipment)
                    {
                        DM.GM.mEquipTabObject.Refresh(DM.mNowViewEquipment);
                    }
                }
                break;

            case DefineEnum.MailProductType.EquipKPoint:
                {
                    DM.addEquipStone(DefineEnum.EquipType.Knife, mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("MailEquipKPointText"), mObject.mProductValue.Value), false);

                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Equipment)
                    {
                        DM.GM.mEquipTabObject.Refresh(DM.mNowViewEquipment);
                    }
                }
                break;

            case DefineEnum.MailProductType.PetGPoint:
                {
                    // Pet stones follow the equipment-point pattern. The Pet tab is refreshed only
                    // when it is active, and the refresh passes DM.mNowViewPet with true as its
                    // second argument.
                    DM.addPetStone(DefineEnum.PetType.Grounder, mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("MailPetGPointText"), mObject.mProductValue.Value), false);

                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Pet)
                    {
                        DM.GM.mPetTabObject.Refresh(DM.mNowViewPet, true);
                    }
                }
                break;
            case DefineEnum.MailProductType.PetFPoint:
                {
                    DM.addPetStone(DefineEnum.PetType.Flyer, mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("MailPetFPointText"), mObject.mProductValue.Value), false);

                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Pet)
                    {
                        DM.GM.mPetTabObject.Refresh(DM.mNowViewPet, true);
                    }
                }
                break;

            case DefineEnum.MailProductType.PetGGamble:
                {
                    // The draw level is the best wave divided by 10 using integer division, with a
                    // floor of 1. For example, best wave 37 gives 3, wave 10 gives 1 and wave 5
                    // gives 0, which becomes 1.
                    int stageIndex = DM.sBestWave.Value / 10;
                    if (stageIndex == 0)
                    {
                        stageIndex = 1;
                    }
                    // The draw happens before the popup is created, and the popup is then
                    // configured for pet results.
                    DM.PetGamble(DefineEnum.PetType.Grounder, stageIndex);

                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Pet);
                    // The pet type is assigned after Setting, so any code inside Setting does not
                    // yet see the Grounder value.
                    popup.ePetGambleType = DefineEnum.PetType.Grounder;
                    // Called with the lock type that matches the reward category: Pet for pet
                    // draws, Equipment for equipment draws, and so on below.
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Pet);
                }
                break;

            case DefineEnum.MailProductType.PetFGamble:
                {
                    int stageIndex = DM.sBestWave.Value / 10;
                    if (stageIndex == 0)
                    {
                        stageIndex = 1;
                    }
                    DM.PetGamble(DefineEnum.PetType.Flyer, stageIndex);

                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Pet);
                    popup.ePetGambleType = DefineEnum.PetType.Flyer;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Pet);
                }
                break;

            case DefineEnum.MailProductType.EquipWLGamble:
                {
                    // Equipment gambles use the same best-wave-over-10 level as pet gambles. For
                    // example, best wave 123 gives level 12.
                    int stageIndex = DM.sBestWave.Value / 10;
                    if (stageIndex == 0)
                    {
                        stageIndex = 1;
                    }
                    // Draws for the WeaponL slot. The popup below is told the same slot through
                    // eEquipGambleType.
                    DM.EquipmentGamble(DefineEnum.EquipType.WeaponL, stageIndex);

                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Equipment);
                    popup.eEquipGambleType = DefineEnum.EquipType.WeaponL;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                }
                break;

            case DefineEnum.MailProductType.EquipJGamble:
                {
                    int stageIndex = DM.sBestWave.Value / 10;
                    if (stageIndex == 0)
                    {
                        stageIndex = 1;
                    }
                    DM.EquipmentGamble(DefineEnum.EquipType.Jacket, stageIndex);

                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Equipment);
                    popup.eEquipGambleType = DefineEnum.EquipType.Jacket;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                }
                break;

            case DefineEnum.MailProductType.EquipWRGamble:
                {
                    int stageIndex = DM.sBestWave.Value / 10;
                    if (stageIndex == 0)
                    {
                        stageIndex = 1;
                    }
                    DM.EquipmentGamble(DefineEnum.EquipType.WeaponR, stageIndex);

                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Equipment);
                    popup.eEquipGambleType = DefineEnum.EquipType.WeaponR;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                }
                break;

            case DefineEnum.MailProductType.EquipHGamble:
                {
                    int stageIndex = DM.sBestWave.Value / 10;
                    if (stageIndex == 0)
                    {
                        stageIndex = 1;
                    }
                    DM.EquipmentGamble(DefineEnum.EquipType.Head, stageIndex);


                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Equipment);
                    popup.eEquipGambleType = DefineEnum.EquipType.Head;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                }
                break;

            case DefineEnum.MailProductType.EquipKGamble:
                {
                    int stageIndex = DM.sBestWave.Value / 10;
                    if (stageIndex == 0)
                    {
                        stageIndex = 1;
                    }
                    DM.EquipmentGamble(DefineEnum.EquipType.Knife, stageIndex);

                    
                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Equipment);
                    popup.eEquipGambleType = DefineEnum.EquipType.Knife;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                }
                break;


            case DefineEnum.MailProductType.EquipWLDirect:
                {
                    // Direct rewards use the product value itself as the draw argument instead of
                    // deriving it from sBestWave, with the same floor of 1. For example, a value
                    // of 45 draws at 45 with no division, and 0 becomes 1. The long value is
                    // narrowed to int first.
                    int bestWave = (int)mObject.mProductValue.Value;
                    if (bestWave == 0)
                    {
                        bestWave = 1;
                    }

                    // Same EquipmentGamble call as the gamble cases; only the second argument
                    // comes from a different source.
                    DM.EquipmentGamble(DefineEnum.EquipType.WeaponL, bestWave);

                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Equipment);
                    popup.eEquipGambleType = DefineEnum.EquipType.WeaponL;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                }
                break;

            case DefineEnum.MailProductType.EquipJDirect:
                {
                    int bestWave = (int)mObject.mProductValue.Value;
                    if (bestWave == 0)
                    {
                        bestWave = 1;
                    }
                    DM.EquipmentGamble(DefineEnum.EquipType.Jacket, bestWave);

                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Equipment);
                    popup.eEquipGambleType = DefineEnum.EquipType.Jacket;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                }
                break;

            case DefineEnum.MailProductType.EquipWRDirect:
                {
                    int bestWave = (int)mObject.mProductValue.Value;
                    if (bestWave == 0)
                    {
                        bestWave = 1;
                    }
                    DM.EquipmentGamble(DefineEnum.EquipType.WeaponR, bestWave);
                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Equipment);
                    popup.eEquipGambleType = DefineEnum.EquipType.WeaponR;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                }
                break;

            case DefineEnum.MailProductType.EquipHDirect:
                {
                    int bestWave = (int)mObject.mProductValue.Value;
                    if (bestWave == 0)
                    {
                        bestWave = 1;
                    }

                    DM.EquipmentGamble(DefineEnum.EquipType.Head, bestWave);
                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Equipment);
                    popup.eEquipGambleType = DefineEnum.EquipType.Head;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                }
                break;

            case DefineEnum.MailProductType.EquipKDirect:
                {
                    int bestWave = (int)mObject.mProductValue.Value;
                    if (bestWave == 0)
                    {
                        bestWave = 1;
                    }
                    DM.EquipmentGamble(DefineEnum.EquipType.Knife, bestWave);

                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Equipment);
                    popup.eEquipGambleType = DefineEnum.EquipType.Knife;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                }
                break;

            case DefineEnum.MailProductType.PetGDirect:
                {
                    int bestWave = (int)mObject.mProductValue.Value;
                    if (bestWave == 0)
                    {
                        bestWave = 1;
                    }

                    // Same as the equipment direct cases but through PetGamble. A mail value of 0
                    // is floored to 1 before the draw.
                    DM.PetGamble(DefineEnum.PetType.Grounder, bestWave);


                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Pet);
                    popup.ePetGambleType = DefineEnum.PetType.Grounder;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Pet);
                }
                break;

            case DefineEnum.MailProductType.PetFDirect:
                {
                    int bestWave = (int)mObject.mProductValue.Value;
                    if (bestWave == 0)
                    {
                        bestWave = 1;
                    }
                    DM.PetGamble(DefineEnum.PetType.Flyer, bestWave);

                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.Pet);
                    popup.ePetGambleType = DefineEnum.PetType.Flyer;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Pet);
                }
                break;


            case DefineEnum.MailProductType.EquipAll:
                {
                    // The int overload of UnityEngine.Random.Range excludes its upper bound, so
                    // this picks one of 0 to 4, which is cast to EquipType. The popup is set to
                    // EquipmentAll and no eEquipGambleType is assigned, unlike the single-slot
                    // cases.
                    DefineEnum.EquipType gambleType = (DefineEnum.EquipType)Random.Range(0, 5);
                    int stageIndex = DM.sBestWave.Value / 10;
                    if (stageIndex == 0)
                    {
                        stageIndex = 1;
                    }
                    // Uses the same best-wave-over-10 level as the single-slot equipment gambles.
                    DM.EquipmentGamble(gambleType, stageIndex);

                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.EquipmentAll);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Equipment);
                }
                break;

            case DefineEnum.MailProductType.PetAll:
                {
                    // Range(0, 2) yields 0 or 1 before the cast to PetType. Unlike EquipAll, the
                    // chosen type is also passed to the popup through ePetGambleType.
                    DefineEnum.PetType petGambleType = (DefineEnum.PetType)Random.Range(0, 2);

                    int stageIndex = DM.sBestWave.Value / 10;
                    if (stageIndex == 0)
                    {
                        stageIndex = 1;
                    }
                    DM.PetGamble(petGambleType, stageIndex);

                    GamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                    popup.Setting(DefineEnum.GambleType.PetAll);
                    popup.ePetGambleType = petGambleType;
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Pet);
                }
                break;

            case DefineEnum.MailProductType.Artifact:
                {
                    // Exactly 10 selects the ten-draw path with GamblePackagePopup. Any other
                    // value, for example 1, 5 or 20, performs a single ArtifactGamble and shows
                    // the ordinary GamblePopup, so the value is not used as a count.
                    if(mObject.mProductValue.Value == 10)
                    {
                        DM.ArtifactX10Gamble();

                        GamblePackagePopup popupr = DormeBex.PopupManager.instance.CreatePopup<GamblePackagePopup>(DefineEnum.PopupType.GamblePackagePopup);
                        popupr.Setting(DefineEnum.GambleType.Artifact);
                        DM.LockContentsBuy(DefineEnum.LockOpenType.Artifact);
                    }
                    else
                    {

                        DM.ArtifactGamble();

                        GamblePopup popupr = DormeBex.PopupManager.instance.CreatePopup<GamblePopup>(DefineEnum.PopupType.GamblePopup);
                        popupr.Setting(DefineEnum.GambleType.Artifact);
                        // The single-draw popup has its artifactPopup reference cleared explicitly
                        // after Setting.
                        popupr.artifactPopup = null;
                        DM.LockContentsBuy(DefineEnum.LockOpenType.Artifact);
                    }
                }
                break;

            case DefineEnum.MailProductType.SkillStone1:
                {
                    // Each stone number maps to one SkillType key in sSkillStone, and the value is
                    // added to that counter. The numbers in this switch must stay in step with
                    // Refresh's label numbers, since both show the player "stone N".
                    DM.sSkillStone[DefineEnum.SkillType.WeakPointAttack].Value += mObject.mProductValue.Value;
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 1), mObject.mProductValue.Value), false);
                    // The skill lock call runs before the tab refresh. The Skill tab is redrawn
                    // only when it is the active tab.
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Skill);
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        DM.GM.mSkillTabObject.Refresh();
                    }
                }
                break;
            case DefineEnum.MailProductType.SkillStone2:
                {
                    DM.sSkillStone[DefineEnum.SkillType.AttackUp].Value += mObject.mProductValue.Value;
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 2), mObject.mProductValue.Value), false);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Skill);
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        DM.GM.mSkillTabObject.Refresh();
                    }
                }
                break;

            case DefineEnum.MailProductType.SkillStone3:
                {
                    DM.sSkillStone[DefineEnum.SkillType.Vomiting].Value += mObject.mProductValue.Value;
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 3), mObject.mProductValue.Value), false);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Skill);
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        DM.GM.mSkillTabObject.Refresh();
                    }
                }
                break;

            case DefineEnum.MailProductType.SkillStone4:
                {
                    DM.sSkillStone[DefineEnum.SkillType.KnifeOfPierce].Value += mObject.mProductValue.Value;
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 4), mObject.mProductValue.Value), false);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Skill);
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        DM.GM.mSkillTabObject.Refresh();
                    }
                }
                break;

            case DefineEnum.MailProductType.SkillStone5:
                {
                    DM.sSkillStone[DefineEnum.SkillType.KnifeOfAnger].Value += mObject.mProductValue.Value;
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 5), mObject.mProductValue.Value), false);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Skill);
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        DM.GM.mSkillTabObject.Refresh();
                    }
                }
                break;

            case DefineEnum.MailProductType.SkillStone6:
                {
                    DM.sSkillStone[DefineEnum.SkillType.Steal].Value += mObject.mProductValue.Value;
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 6), mObject.mProductValue.Value), false);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Skill);
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        DM.GM.mSkillTabObject.Refresh();
                    }
                }
                break;

            case DefineEnum.MailProductType.SkillStone7:
                {
                    DM.sSkillStone[DefineEnum.SkillType.FireBomb].Value += mObject.mProductValue.Value;
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 7), mObject.mProductValue.Value), false);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Skill);
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        DM.GM.mSkillTabObject.Refresh();
                    }
                }
                break;

            case DefineEnum.MailProductType.SkillStone8:
                {
                    DM.sSkillStone[DefineEnum.SkillType.CriticalUp].Value += mObject.mProductValue.Value;
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 8), mObject.mProductValue.Value), false);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Skill);
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        DM.GM.mSkillTabObject.Refresh();
                    }
                }
                break;

            case DefineEnum.MailProductType.SkillStone9:
                {
                    DM.sSkillStone[DefineEnum.SkillType.DexUp].Value += mObject.mProductValue.Value;
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 9), mObject.mProductValue.Value), false);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Skill);
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        DM.GM.mSkillTabObject.Refresh();
                    }
                }
                break;

            case DefineEnum.MailProductType.SkillStone10:
                {
                    DM.sSkillStone[DefineEnum.SkillType.FreezeBomb].Value += mObject.mProductValue.Value;
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MailSkillStoneText"), 10), mObject.mProductValue.Value), false);
                    DM.LockContentsBuy(DefineEnum.LockOpenType.Skill);
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        DM.GM.mSkillTabObject.Refresh();
                    }
                }
                break;

            case DefineEnum.MailProductType.BossTicket:
                {
                    // The ticket count is narrowed to int and passed with the game mode it belongs
                    // to: Boss here, then Gold and Infinite below.
                    DM.BuyTicket((int)mObject.mProductValue.Value, DefineEnum.GameMode.Boss);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("Common_BossTicket"), mObject.mProductValue.Value), false);
                }
                break;

            case DefineEnum.MailProductType.GoldTicket:
                {
                    DM.BuyTicket((int)mObject.mProductValue.Value, DefineEnum.GameMode.Gold);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("Common_GoldTicket"), mObject.mProductValue.Value), false);
                }
                break;

            case DefineEnum.MailProductType.InfiniteTicket:
                {
                    DM.BuyTicket((int)mObject.mProductValue.Value, DefineEnum.GameMode.Infinite);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductGetText"), HDTextLanguage.TextManager.instance.GetText("Common_InfiniteTicket"), mObject.mProductValue.Value), false);
                }
                break;

            case DefineEnum.MailProductType.AutoSkillBuff:
                {
                    // BuyBuff receives the undivided value. Only the toast divides by 60L,
                    // matching the row label. For example, 1800 is stored as 1800 and shown as 30.
                    DM.BuyBuff(DefineEnum.StoreBuffType.AutoSkill, mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductBuffGetText"), HDTextLanguage.TextManager.instance.GetText("ItemStore_Text3"), mObject.mProductValue.Value/60L), false);
                }
                break;

            case DefineEnum.MailProductType.GoldBuff:
                {
                    // Same split as AutoSkillBuff: full value to BuyBuff, the value over 60 in the
                    // toast text.
                    DM.BuyBuff(DefineEnum.StoreBuffType.Gold, mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductBuffGetText"), HDTextLanguage.TextManager.instance.GetText("ItemStore_Text4"), mObject.mProductValue.Value/60L), false);
                }
                break;

            case DefineEnum.MailProductType.EquipmentBuff:
                {
                    DM.BuyBuff(DefineEnum.StoreBuffType.Equipment, mObject.mProductValue.Value);
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MailProductBuffGetText"), HDTextLanguage.TextManager.instance.GetText("ItemStore_Text18"), mObject.mProductValue.Value/60L), false);
                }
                break;
        }
    }
    /// <summary>
    /// Handles the server reply to the request sent from ClickGet. It always lifts the touch block,
    /// then branches first on the transport code and then on the JSON result field. Depending on
    /// the result, it grants and removes the mail, flags the player, reports through Model.Slack,
    /// or only shows a message. Mail not granted here stays in the list and can be clicked again.
    /// </summary>
    void GambleCallback(LanviRex.LanviRexCode netCode, string strResult)
    {
        // The whole response body is logged before any parsing, so it appears even when parsing
        // fails.
        Debug.Log("Zalnovik MailGet Result : " + strResult);

        // Runs before any branch, so even network failures and unknown result codes leave input
        // unblocked.
        DataManager.instance.TouchBlock(false, false);
        // Only NetworkSuccess reads the body. NetworkPoor and NotReachable show a message, and any
        // other code does nothing further.
        switch (netCode)
        {
            case LanviRex.LanviRexCode.NetworkSuccess:
                {
                    // LitJson parses the whole body. The result field is read by converting it to
                    // a string and then calling int.Parse, so a body without a numeric result
                    // throws before any case runs.
                    LitJson.JsonData returnParser = LitJson.JsonMapper.ToObject(strResult);
                    // The handled values are 0, -10, -1, -2 and -4. Any other result ends the
                    // callback with nothing granted, no popup and the mail still listed.
                    switch (int.Parse(returnParser["result"].ToString()))
                    {
                        case 0:  //정상 지급
                            {
                                // A successful claim clears the abuse flag that result -10 may
                                // have set earlier.
                                DataManager.instance.IsAbusingUser = false;
                                // The local action count moves up by one, and Web_ActionCount is
                                // sent right away, before the reward is granted. For example, a
                                // request sent with action_count 41 leaves 42 locally.
                                DataManager.instance.sActionCount.Value++;
                                LanviRex.NetworkManager.instance.Web_Request(new Web_ActionCount(), false);

                                // The grant and removal here mirror the immediate path in
                                // ClickGet: GiveItem reads mObject, and only then is the mail
                                // removed by its unique index and the data saved.
                                GiveItem();
                                //우편 받은걸로 체크하고 삭제
                                DM.GetMailItem(mObject.mUniqueIndex.Value);
                                DataManager.instance.SaveDataFile();
                                MailPopup popup = DormeBex.PopupManager.instance.GetPopup<MailPopup>(DefineEnum.PopupType.MailPopup);
                                // Refreshes the already open mail list so the claimed entry
                                // disappears.
                                popup.Refresh();
                                DM.GM.MailBoxNotiSprite.SetActive(DM.vMailList.Count == 0 ? false : true);
                            }
                            break;

                        case -10://채팅으로 중복접속 보낸 경우
                            {
                                // Marks the player as abusing. Nothing is granted or removed in
                                // this branch, so the mail stays.
                                DataManager.instance.IsAbusingUser = true;

                                SelectPopup verificationPopup = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
                                // The confirm callback is BlockYes and the second callback is
                                // null.
                                verificationPopup.Setting(HDTextLanguage.TextManager.instance.GetText("BlockTitleText"), HDTextLanguage.TextManager.instance.GetText("BlockCommentText"), true, BlockYes, null);
                            }
                            break;

                        case -1://네트워크에러 혹은 600번 이상의 퍼포먼스 체크에러
                            {
                                // Shows a network error dialog whose confirm action,
                                // ErrorCallback, only closes it. Nothing is granted or removed,
                                // and no retry is scheduled.
                                SelectPopup verificationPopup = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
                                verificationPopup.Setting(HDTextLanguage.TextManager.instance.GetText("NetworkErrorTitleText"), HDTextLanguage.TextManager.instance.GetText("NetworkErrorCommentText"), true, ErrorCallback, null);
                            }
                            break;

                        case -2://어뷰저
                            {
                                // Raises the local abuse counter and reports through Model.Slack
                                // on the AbusingAC channel before anything else changes.
                                DataManager.instance.sAbusingCount.Value++;
                                Model.Slack slack = new Model.Slack();
                                slack.PushAbusing(Model.Slack.Channel.AbusingAC);

                                // The local action count is replaced by the server's action_count
                                // value, parsed with int.Parse, and saved at once. That save
                                // happens before the popup and the grant; the later save stores
                                // the granted reward and removed mail.
                                DataManager.instance.sActionCount.Value = int.Parse(returnParser["action_count"].ToString());
                                DataManager.instance.SaveDataFile();
                                SelectPopup verificationPopup = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
                                // The confirm action, AbusingCheckYes, only closes the dialog.
                                // This Setting call passes one more true argument than the other
                                // dialogs here.
                                verificationPopup.Setting(HDTextLanguage.TextManager.instance.GetText("AbusingTitleText"), HDTextLanguage.TextManager.instance.GetText("AbusingCommentText"), true, AbusingCheckYes, null, true);

                                // Even in the abuse case the reward is granted and the mail
                                // removed, through the same steps as result 0, except that the
                                // action count is not incremented and no Web_ActionCount request
                                // is sent.
                                GiveItem();
                                //우편 받은걸로 체크하고 삭제
                                DM.GetMailItem(mObject.mUniqueIndex.Value);
                                DataManager.instance.SaveDataFile();
                                MailPopup popup = DormeBex.PopupManager.instance.GetPopup<MailPopup>(DefineEnum.PopupType.MailPopup);
                                popup.Refresh();
                                DM.GM.MailBoxNotiSprite.SetActive(DM.vMailList.Count == 0 ? false : true);
                            }
                            break;

                        case -4:    //에러타입4(기존 값 mismatch)
                            {
                                // Result -4 shows a token error text, reports on the AbusingToken
                                // channel, then grants and removes the mail the same way as result
                                // 0. The abuse flag and the action count are left unchanged.
                                DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("SignTokenErrorText"), false, DefineEnum.PopupAddType.Overlap);
                                
                                Model.Slack slackToken = new Model.Slack();
                                slackToken.PushAbusing(Model.Slack.Channel.AbusingToken);

                                GiveItem();
                                //우편 받은걸로 체크하고 삭제
                                DM.GetMailItem(mObject.mUniqueIndex.Value);
                                DataManager.instance.SaveDataFile();
                                MailPopup popup = DormeBex.PopupManager.instance.GetPopup<MailPopup>(DefineEnum.PopupType.MailPopup);
                                popup.Refresh();
                                DM.GM.MailBoxNotiSprite.SetActive(DM.vMailList.Count == 0 ? false : true);
                            }
                            break;
                    }
                }
                break;
            // Both transport failures share one message. Nothing is granted or removed, so the
            // entry stays claimable and a later ClickGet sends a fresh request.
            case LanviRex.LanviRexCode.NetworkPoor:       //네트워크가 도중에 끊기거나 불안정한 경우
            case LanviRex.LanviRexCode.NotReachable:      //네트워크가 연결되어있지 않은경우
                {
                    DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_NetworkError"), false, DefineEnum.PopupAddType.Overlap);
                }
                break;
        }
    }
    /// <summary>
    /// Opens VocPopup only on the first confirmation for this cell. After vocCount becomes 1, later
    /// confirmations do nothing here.
    /// </summary>
    void BlockYes()
    {
        if (vocCount == 0)
        {
            DormeBex.PopupManager.instance.CreatePopup<VocPopup>(DefineEnum.PopupType.VocPopup);
            vocCount++;
        }
    }
    /// <summary>
    /// Only closes the SelectPopup. The reward from result -2 has already been granted by the time
    /// the dialog appears.
    /// </summary>
    void AbusingCheckYes()
    {
        DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
    }
    /// <summary>
    /// Only closes the error dialog. The mail stays in the list, so the player retries by clicking
    /// the cell again.
    /// </summary>
    void ErrorCallback()
    {
        DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
    }
}
