/*
 * Drives one cell of a black-market shop: each of the four cell indexes shows two offers read from
 * DataManager, and each offer can be bought once with black gold or magic stone. Init, Next and
 * Prev store the index and call Refresh. Refresh first sets the buy buttons or the sold marker
 * through CostSetting, then fills icons and labels for that index, with TierSetting, EquipSetting
 * and PetAbilitySetting writing the per-item parts. Offers are numbered cellIndex*2 + row, and the
 * display and the four click handlers share DataManager's flag and cost arrays through that
 * number. A purchase spends currency, grants the item, marks the slot bought and calls Refresh, so
 * the row switches to its completed state.
 */
using UnityEngine;
using DefineEnum;
using DefineStruct;
using System.Text;

/// <summary>
/// Most widget arrays are indexed by row: element 0 belongs to the first offer of the cell and
/// element 1 to the second. The same cell object is reused for every index, so Refresh sets each
/// widget's visibility and text again for the new index.
/// </summary>
public class BlackMarketCell : MonoBehaviour
{
    public UIWidget BackgroundWidget; // 셀 배경 이미지
	public HDLabel[] TitleLabels; // 셀 타이틀
	public UISprite[] EquipBackground;
	public UISprite[] EquipSprite;
	public HDLabel[] EquipGradeLabel;
	public UISprite[] PetSprite;
	public HDLabel PetGradeLabel;
	public UISprite[] OtherBackground;
	public UISprite[] OtherGoldSprite;
	public UISprite[] OtherSkillStoneSprite;
	public UISprite[] OtherRebirthSprite;
    public UISprite[] OtherTicketSprite;
	public UISprite[] ArtifactSprite;
    public GameObject[] BlackGoldButton;
    public GameObject[] MagicStoneButton;
	public HDLabel[] CommentLabel;
    public HDLabel[] BlackGoldCostLabel;
    public HDLabel[] MagicStoneLabel;
	public GameObject[] BuyCompleteObjects;
	public HDLabel[] Comment2Label1;
	public HDLabel[] Comment2Label2;
	public Transform CellTrans;

    /// <summary>
    /// Cached in Awake; every method below reads shop offers and player balances through it and
    /// writes purchases back to it.
    /// </summary>
    private DataManager DM;
    /// <summary>
    /// Shared buffer for equipment sprite names in EquipSetting; it is cleared before each use, so
    /// nothing carries over between calls.
    /// </summary>
    private StringBuilder sb;
    /// <summary>
    /// Current cell, 0 to 3. It stays -1 until Init, Next or Prev sets it, and CostSetting reads
    /// DataManager arrays at mCellIndex*2 and mCellIndex*2+1, so Refresh and the click handlers
    /// need one of those three called first.
    /// </summary>
    private int mCellIndex = -1;

    #region Init & Update

    void Awake()
    {
        DM = DataManager.instance;
        sb = new StringBuilder();
    }
    void Start()
    {
	    

    }
   
    void Update()
    {
    }
    #endregion


    #region Cell State

    /// <summary>
    /// Binds the cell to an index and draws it right away; Next and Prev do the same with the index
    /// the caller passes, so the caller decides which index comes next.
    /// </summary>
    public void Init(int CellIndex) {
        mCellIndex = CellIndex;
        Refresh();
    }

    /// <summary>
    /// Takes the index as given; it does not step mCellIndex itself, so the caller must pass the
    /// new cell number.
    /// </summary>
    public void Next(int cellIndex) {
        mCellIndex = cellIndex;
        Refresh();
    }

    /// <summary>
    /// Same as Next: the caller supplies the target index and this only stores it and redraws.
    /// </summary>
    public void Prev(int cellIndex) {
        mCellIndex = cellIndex;
        Refresh();
    }

    /// <summary>
    /// CostSetting runs first so the button and sold state match the current index before the item
    /// art is drawn. Indexes outside 0 to 3 match no case and change only the cost widgets.
    /// </summary>
    public void Refresh() {
        CostSetting();
        switch (mCellIndex)
        {
            // Slots 0 and 1 are the normal and best equipment offers. Both rows use the equipment
            // background, and the pet, generic and artifact widgets are hidden because a previous
            // index may have left them on.
            case 0: // 장비 
                EquipBackground[0].gameObject.SetActive(true);
                // The background frame comes from the Tier value, and EquipSetting then fills the
                // sprite, title and the two ability lines for the same row.
                TierSetting(0, DM.BlackMarketNormalEquip.Tier);
                EquipSetting(0, DM.BlackMarketNormalEquip.Type, DM.BlackMarketNormalEquip);

                EquipBackground[1].gameObject.SetActive(true);
                TierSetting(1, DM.BlackMarketBestEquip.Tier);
                EquipSetting(1, DM.BlackMarketBestEquip.Type, DM.BlackMarketBestEquip);

                PetSprite[0].gameObject.SetActive(false);
                PetSprite[1].gameObject.SetActive(false);

                OtherBackground[0].gameObject.SetActive(false);
                OtherBackground[1].gameObject.SetActive(false);

                ArtifactSprite[0].gameObject.SetActive(false);
                ArtifactSprite[1].gameObject.SetActive(false);

                // Equipment uses the two-line ability text in both rows, while the single-line
                // comment stays hidden.
                Comment2Label1[0].gameObject.SetActive(true);
                Comment2Label1[1].gameObject.SetActive(true);
                Comment2Label2[0].gameObject.SetActive(true);
                Comment2Label2[1].gameObject.SetActive(true);

                CommentLabel[0].gameObject.SetActive(false);
                CommentLabel[1].gameObject.SetActive(false);
                break;
            // Slot 2 is a pet in the first row and slot 3 a skill stone in the second. Row 0 uses
            // the pet sprite with the two-line text, and row 1 uses the generic background with a
            // single comment line.
            case 1: // 펫
                EquipBackground[0].gameObject.SetActive(false);
                EquipBackground[1].gameObject.SetActive(false);
                PetSprite[0].gameObject.SetActive(true);
                PetSprite[1].gameObject.SetActive(false);

                OtherBackground[0].gameObject.SetActive(false);

                ArtifactSprite[0].gameObject.SetActive(false);
                ArtifactSprite[1].gameObject.SetActive(false);

                Comment2Label1[0].gameObject.SetActive(true);
                Comment2Label1[1].gameObject.SetActive(false);
                Comment2Label2[0].gameObject.SetActive(true);
                Comment2Label2[1].gameObject.SetActive(false);
                CommentLabel[0].gameObject.SetActive(false);
                CommentLabel[1].gameObject.SetActive(true);

                // Fills the pet title, grade and both ability lines for row 0 before the sprite is
                // picked below.
                PetAbilitySetting();
                // The sprite name is a prefix for the pet type plus its sprite index, so a
                // Grounder with index 3 shows "petg3". Any other pet type leaves the sprite name
                // from the previous draw.
                switch( DM.BlackMarketPet.ePetType)
                {
                    case PetType.Grounder :
                        PetSprite[0].spriteName = string.Format("petg{0}", DM.BlackMarketPet.nSpriteIndex);
                        break;
                    case PetType.Flyer :
                        PetSprite[0].spriteName = string.Format("petf{0}", DM.BlackMarketPet.nSpriteIndex);
                        break;
                }

                // Row 1 switches the generic background to its skill-stone icon and hides the
                // other three icon kinds that share that background.
                OtherBackground[1].gameObject.SetActive(true);
                OtherGoldSprite[1].gameObject.SetActive(false);
                OtherRebirthSprite[1].gameObject.SetActive(false);
                OtherTicketSprite[1].gameObject.SetActive(false);
                OtherSkillStoneSprite[1].gameObject.SetActive(true);
                TitleLabels[1].ForceText(HDTextLanguage.TextManager.instance.GetText("Common_SkillStone"));
                // Each skill type has its own fixed icon. A type not listed keeps whatever icon
                // name the sprite already had.
                switch( DM.BlackMarketSkillStoneType ) {
                    case SkillType.WeakPointAttack :
                        OtherSkillStoneSprite[1].spriteName = "ui_skill_26";
                        break;
                    case SkillType.AttackUp :
                        OtherSkillStoneSprite[1].spriteName = "ui_skill_27";
                        break;
                    case SkillType.Vomiting :
                        OtherSkillStoneSprite[1].spriteName = "ui_skill_28";
                        break;
                    case SkillType.KnifeOfPierce :
                        OtherSkillStoneSprite[1].spriteName = "ui_skill_29";
                        break;
                    case SkillType.KnifeOfAnger :
                        OtherSkillStoneSprite[1].spriteName = "ui_skill_30";
                        break;
                    case SkillType.Steal :
                        OtherSkillStoneSprite[1].spriteName = "ui_skill_31";
                        break;
                    case SkillType.FireBomb :
                        OtherSkillStoneSprite[1].spriteName = "ui_skill_32";
                        break;
                    case SkillType.CriticalUp :
                        OtherSkillStoneSprite[1].spriteName = "ui_skill_33";
                        break;
                    case SkillType.DexUp :
                        OtherSkillStoneSprite[1].spriteName = "ui_skill_34";
                        break;
                    case SkillType.FreezeBomb :
                        OtherSkillStoneSprite[1].spriteName = "ui_skill_35";
                        break;
                
                }
                // The single comment line shows how many skill stones the offer gives, formatted
                // with the shared number format.
                CommentLabel[1].ForceText(string.Format(CommonHeader.numberFormat, DM.BlackMarketSkillStone.Value));
                break;
            // Slot 4 is gold in the first row and slot 5 rebirth points in the second. Both use
            // the generic background, one icon is enabled in each row, and the ability lines are
            // hidden.
            case 2: // 골드 & 환생
                EquipBackground[0].gameObject.SetActive(false);
                EquipBackground[1].gameObject.SetActive(false);
                PetSprite[0].gameObject.SetActive(false);
                PetSprite[1].gameObject.SetActive(false);

                OtherBackground[0].gameObject.SetActive(true);
                OtherBackground[1].gameObject.SetActive(true);

                ArtifactSprite[0].gameObject.SetActive(false);
                ArtifactSprite[1].gameObject.SetActive(false);

                TitleLabels[0].ForceText(HDTextLanguage.TextManager.instance.GetText("Gold"));

                OtherGoldSprite[0].gameObject.SetActive(true);
                OtherGoldSprite[1].gameObject.SetActive(false);
                OtherRebirthSprite[0].gameObject.SetActive(false);
                OtherRebirthSprite[1].gameObject.SetActive(true);
                OtherTicketSprite[0].gameObject.SetActive(false);
                OtherTicketSprite[1].gameObject.SetActive(false);
                OtherSkillStoneSprite[0].gameObject.SetActive(false);
                OtherSkillStoneSprite[1].gameObject.SetActive(false);
  

                Comment2Label1[0].gameObject.SetActive(false);
                Comment2Label1[1].gameObject.SetActive(false);

                Comment2Label2[0].gameObject.SetActive(false);
                Comment2Label2[1].gameObject.SetActive(false);
                TitleLabels[1].ForceText(HDTextLanguage.TextManager.instance.GetText("Common_RebirthPoint"));

                CommentLabel[0].gameObject.SetActive(true);
                CommentLabel[1].gameObject.SetActive(true);
                // Both rows show only an amount: the gold offered in row 0 and the rebirth points
                // in row 1.
                CommentLabel[0].ForceText( string.Format(CommonHeader.numberFormat, DM.BlackMarketGold.Value));
                CommentLabel[1].ForceText(string.Format(CommonHeader.numberFormat, DM.BlackMarketRebirthPoint.Value));
                break;
            // Slot 6 is a ticket in the first row and slot 7 an artifact in the second. Row 1
            // hides the generic background and shows the artifact sprite instead.
            case 3: // 아티팩트 & 티켓
                EquipBackground[0].gameObject.SetActive(false);
                EquipBackground[1].gameObject.SetActive(false);
                PetSprite[0].gameObject.SetActive(false);
                PetSprite[1].gameObject.SetActive(false);

                OtherBackground[0].gameObject.SetActive(true);
                OtherBackground[1].gameObject.SetActive(false);

                ArtifactSprite[0].gameObject.SetActive(false);
                ArtifactSprite[1].gameObject.SetActive(true);

   

                OtherGoldSprite[0].gameObject.SetActive(false);
                OtherGoldSprite[1].gameObject.SetActive(false);
                OtherRebirthSprite[0].gameObject.SetActive(false);
                OtherRebirthSprite[1].gameObject.SetActive(true);
                OtherTicketSprite[0].gameObject.SetActive(true);
                OtherTicketSprite[1].gameObject.SetActive(false);
                OtherSkillStoneSprite[0].gameObject.SetActive(false);
                OtherSkillStoneSprite[1].gameObject.SetActive(false);
                
                Comment2Label1[0].gameObject.SetActive(false);
                Comment2Label1[1].gameObject.SetActive(false);

                Comment2Label2[0].gameObject.SetActive(false);
                Comment2Label2[1].gameObject.SetActive(false);

                // The ticket's game mode picks both the icon and the title text. A mode not listed
                // keeps the previous icon and title.
                switch( DM.BlackMarketTicketType ) {
                    case GameMode.Gold :
                        OtherTicketSprite[0].spriteName = "ui_gold_2";
                        TitleLabels[0].ForceText(HDTextLanguage.TextManager.instance.GetText("Common_GoldTicket"));
                        break;
                    case GameMode.Boss :
                        OtherTicketSprite[0].spriteName = "ui_boss_5";
                        TitleLabels[0].ForceText(HDTextLanguage.TextManager.instance.GetText("Common_BossTicket"));
                        break;
                    case GameMode.Infinite :
                        OtherTicketSprite[0].spriteName = "ui_unlimit_1";
                        TitleLabels[0].ForceText(HDTextLanguage.TextManager.instance.GetText("Common_InfiniteTicket"));
                        break;
                }
                CommentLabel[0].gameObject.SetActive(true);
                CommentLabel[1].gameObject.SetActive(true);
                // Row 0 shows the ticket amount. Row 1's comment is set below to the artifact's
                // name, not to a number.
                CommentLabel[0].ForceText(string.Format(CommonHeader.numberFormat, DM.BlackMarketTicket.Value));
         

                // The sprite name and the name text key both come from the artifact table entry
                // for the offered artifact type. The name key is then passed through the text
                // manager, so the label shows translated text.
                ArtifactSprite[1].spriteName = DM.mArtifactData.GetData(DM.BlackMarketArtifactType).SpriteName;
                TitleLabels[1].ForceText( HDTextLanguage.TextManager.instance.GetText("Common_Artifact"));
                CommentLabel[1].ForceText(HDTextLanguage.TextManager.instance.GetText(DM.mArtifactData.GetData(DM.BlackMarketArtifactType).Name));
                break;
        }
    }

    /// <summary>
    /// Maps tiers 0 to 4 to a background frame sprite. Any other value leaves the frame from the
    /// last draw of this reused cell.
    /// </summary>
    private void TierSetting( int index, int grade ) {
        switch( grade ) {
            case 0 :
                EquipBackground[index].spriteName = "ui_item_31";
                break;
            case 1 :
                EquipBackground[index].spriteName = "ui_item_7";
                break;
            case 2 :
                EquipBackground[index].spriteName = "ui_item_8";
                break;
            case 3 :
                EquipBackground[index].spriteName = "ui_item_9";
                break;
            case 4 :
                EquipBackground[index].spriteName = "ui_item_10";
                break;
        }
    }
    /// <summary>
    /// Fills the icon, title and the two ability lines for one equipment row. The type picks the
    /// sprite prefix, the number of art variants the grade wraps over, the rotation and the text
    /// keys, numbered 1 to 5 in case order. An unlisted type changes only the grade label.
    /// </summary>
    private void EquipSetting( int index, EquipType type, DefineStruct.EquipmentInfo info ) {
        // The grade label is written before the stat refresh and uses only Grade.
        EquipGradeLabel[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText"), info.Grade));
        // Stats are refreshed before the switch reads sFixedAbility and sFixedSpecialAbility for
        // the ability lines.
        DM.EquipStatRefresh( info );
        switch ( type ) {
            case EquipType.WeaponL :
                // Clearing the shared builder keeps the prefix from joining a name left over from
                // an earlier call.
                sb.Remove(0, sb.Length);
                sb.Append("weapon");
                // Weapon art wraps every 170 grades: Grade 171 gives (170 % 170) + 1 = 1, so
                // "weapon1", and Grade 5 gives "weapon5". C# keeps the sign of the remainder, so
                // Grade 0 gives -1 + 1 = 0.
                sb.Append((info.Grade - 1) % 170 + 1);
                EquipSprite[index].spriteName = sb.ToString();
                // The icon is sized from the background width with a 0.2 factor. The Jacket case
                // below uses 0.4.
                Util.instance.SizeAfterCallback(EquipBackground[index].width, EquipBackground[index], EquipSprite[index], 0.2f, PerfectSizeType.Long);
                // Every case sets the rotation, because this sprite is reused across types:
                // weapons lean 45 degrees, knives -45, and armor and head stay upright.
                EquipSprite[index].transform.localRotation = Quaternion.Euler(0, 0, 45);
                // The title number uses the same wrapped value as the sprite, so the name and the
                // art always agree.
                TitleLabels[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName"), (info.Grade - 1) % 170 + 1));
                Comment2Label1[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText1"), info.sFixedAbility.Value));
                Comment2Label2[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText1"), info.sFixedSpecialAbility.Value));
                break;
            case EquipType.Jacket :
                sb.Remove(0, sb.Length);
                sb.Append("armor");
                // Armor art wraps every 17 grades: Grade 18 gives (17 % 17) + 1 = 1, so "armor1".
                sb.Append((info.Grade - 1) % 17 + 1);
                EquipSprite[index].spriteName = sb.ToString();
                Util.instance.SizeAfterCallback(EquipBackground[index].width, EquipBackground[index], EquipSprite[index], 0.4f, PerfectSizeType.Long);
                EquipSprite[index].transform.localRotation = Quaternion.Euler(0, 0, 0);
                TitleLabels[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ArmorName"), (info.Grade - 1) % 17 + 1));
                Comment2Label1[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText2"), info.sFixedAbility.Value));
                Comment2Label2[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText2"), info.sFixedSpecialAbility.Value));
                break;
            case EquipType.WeaponR :
                sb.Remove(0, sb.Length);
                sb.Append("weapon");
                sb.Append((info.Grade - 1) % 170 + 1);
                EquipSprite[index].spriteName = sb.ToString();
                Util.instance.SizeAfterCallback(EquipBackground[index].width, EquipBackground[index], EquipSprite[index], 0.2f, PerfectSizeType.Long);
                EquipSprite[index].transform.localRotation = Quaternion.Euler(0, 0, 45);
                TitleLabels[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponName"), (info.Grade - 1) % 170 + 1));
                // Left and right weapons share art and title but use different ability text keys,
                // 1 for WeaponL and 3 for WeaponR.
                Comment2Label1[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText3"), info.sFixedAbility.Value));
                Comment2Label2[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText3"), info.sFixedSpecialAbility.Value));
                break;
            case EquipType.Head :
                sb.Remove(0, sb.Length);
                sb.Append("head");
                // Head art also wraps every 17 grades, like the jacket.
                sb.Append((info.Grade - 1) % 17 + 1);
                EquipSprite[index].spriteName = sb.ToString();
                Util.instance.SizeAfterCallback(EquipBackground[index].width, EquipBackground[index], EquipSprite[index], 0.2f, PerfectSizeType.Long);
                EquipSprite[index].transform.localRotation = Quaternion.Euler(0, 0, 0);
                TitleLabels[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("HeadName"), (info.Grade - 1) % 17 + 1));
                Comment2Label1[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText4"), info.sFixedAbility.Value));
                Comment2Label2[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText4"), info.sFixedSpecialAbility.Value));
                break;
            case EquipType.Knife :
                sb.Remove(0, sb.Length);
                // Knife sprite names are only the number, with no prefix. They wrap every 100
                // grades, so Grade 250 gives 249 % 100 + 1 = 50, which is the sprite "50".
                sb.Append((info.Grade - 1) % 100 + 1);
                EquipSprite[index].spriteName = sb.ToString();
                Util.instance.SizeAfterCallback(EquipBackground[index].width, EquipBackground[index], EquipSprite[index], 0.2f, PerfectSizeType.Long);
                EquipSprite[index].transform.localRotation = Quaternion.Euler(0, 0, -45);
                TitleLabels[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Knife"), (info.Grade - 1) % 100 + 1));
                Comment2Label1[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipAbilityText5"), info.sFixedAbility.Value));
                Comment2Label2[index].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSpecialAbilityText5"), info.sFixedSpecialAbility.Value));
                break;
        }

    }
 
    /// <summary>
    /// Sets the purchase widgets for both rows of the current cell from slot mCellIndex*2 (row 0)
    /// and mCellIndex*2+1 (row 1). For cell 2 these are slots 4 and 5.
    /// </summary>
    private void CostSetting() {
        // A bought slot shows its completion objects and hides both payment buttons, so it cannot
        // be bought again from this cell.
        if( DM.vBlackMarketBuyFlag[mCellIndex*2] ) {
            BuyCompleteObjects[0].SetActive(true);
            BlackGoldButton[0].SetActive(false);
            MagicStoneButton[0].SetActive(false);
        }
        else {
            BuyCompleteObjects[0].SetActive(false);
            // The offer's currency decides which button shows: Black uses the black gold button
            // and label, and any other type uses the magic stone button. Only the visible label
            // receives the cost.
            if( DM.vBlackMarketCostInfo[mCellIndex*2].eBuyType == OptionMarketType.Black ) {
                BlackGoldButton[0].SetActive(true);
                MagicStoneButton[0].SetActive(false);
                BlackGoldCostLabel[0].ForceText(string.Format(CommonHeader.numberFormat, DM.vBlackMarketCostInfo[mCellIndex*2].sCost.Value));
            }
            else {
                BlackGoldButton[0].SetActive(false);
                MagicStoneButton[0].SetActive(true);
                MagicStoneLabel[0].ForceText(string.Format(CommonHeader.numberFormat, DM.vBlackMarketCostInfo[mCellIndex*2].sCost.Value));
            }
        }

        // Same logic for the second row, at the odd slot.
        if( DM.vBlackMarketBuyFlag[mCellIndex*2+1] ) {
            BuyCompleteObjects[1].SetActive(true);
            BlackGoldButton[1].SetActive(false);
            MagicStoneButton[1].SetActive(false);
        }
        else {
            BuyCompleteObjects[1].SetActive(false);
            if( DM.vBlackMarketCostInfo[mCellIndex*2+1].eBuyType == OptionMarketType.Black ) {
                BlackGoldButton[1].SetActive(true);
                MagicStoneButton[1].SetActive(false);
                BlackGoldCostLabel[1].ForceText(string.Format(CommonHeader.numberFormat, DM.vBlackMarketCostInfo[mCellIndex*2+1].sCost.Value));
            }
            else {
                BlackGoldButton[1].SetActive(false);
                MagicStoneButton[1].SetActive(true);
                MagicStoneLabel[1].ForceText(string.Format(CommonHeader.numberFormat, DM.vBlackMarketCostInfo[mCellIndex*2+1].sCost.Value));
            }
        }
    }
    #endregion

    #region Cell Button Event
    /// <summary>
    /// Buys the first-row offer with black gold. The steps are: inventory check, balance check,
    /// payment, grant by slot, mark bought, redraw, then achievement count.
    /// </summary>
    public void ClickRow1BuyFromBlackGold()
    {
        // Only the equipment slot 0 and the pet slot 2 have inventory checks in this row. The
        // checks return before any currency is spent.
        if(mCellIndex*2+0 == 0 && DM.isEquipStorageFull(DM.BlackMarketNormalEquip.Type)) {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("EquipInventoryIsFullText"), false);
            return;
        }
        if(mCellIndex*2+0 == 2 && DM.isPetStorageFull(DM.BlackMarketPet.ePetType)) {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("PetInventoryIsFullText"), false);
            return;
        }
        // The purchase goes through when the cost is equal to the balance or below it. Otherwise
        // only a shortage toast is shown.
        if( DM.vBlackMarketCostInfo[mCellIndex*2+0].sCost.Value <= DM.sBlackGold.Value ) {
            // Currency is spent before the item is granted, and both happen within this one call.
            DM.UseBlackGold(DM.vBlackMarketCostInfo[mCellIndex*2+0].sCost.Value);
            DM.BlackMarketUseCount++;
            // The slot number picks the reward: 0 normal equipment, 2 pet, 4 gold amount, 6
            // tickets of the offered mode. Odd slots belong to the second row and are handled in
            // the Row2 methods.
            switch(mCellIndex*2+0) {
                case 0:
                    DM.AddBlackMarketEquip(0);
                    break;
                case 2:
                    DM.AddBlackMarketPet();
                    break;
                case 4:
                    DM.StoreAndAchievAddGold(DM.BlackMarketGold.Value);
                    break;
                case 6:
                    DM.BuyTicket(DM.BlackMarketTicket.Value, DM.BlackMarketTicketType);
                    break;
            }
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_BuyComplete"), false);
            // The flag is set before Refresh so CostSetting hides the buttons and shows the
            // completed marker for this row.
            DM.vBlackMarketBuyFlag[mCellIndex*2+0] = true;
            Refresh();
            // Counts one black-market use toward the achievement after each successful purchase,
            // next to BlackMarketUseCount above.
            DM.AddAchievementCount(AchievementType.UseBlackMarket,1);
        }
        else {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("ArtifactBlackGoldLack"), false);
        }
    }

    /// <summary>
    /// Same flow as the black gold version, but checks and spends magic stone and shows the magic
    /// stone shortage toast.
    /// </summary>
    public void ClickRow1BuyFromMagicStone()
    {
        if(mCellIndex*2+0 == 0 && DM.isEquipStorageFull(DM.BlackMarketNormalEquip.Type)) {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("EquipInventoryIsFullText"), false);
            return;
        }
        if(mCellIndex*2+0 == 2 && DM.isPetStorageFull(DM.BlackMarketPet.ePetType)) {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("PetInventoryIsFullText"), false);
            return;
        }
        // The cost is compared with the magic stone balance. This handler does not check the
        // offer's eBuyType; CostSetting only controls which button is visible.
        if( DM.vBlackMarketCostInfo[mCellIndex*2+0].sCost.Value <= DM.sMagicStone.Value ) {
            DM.UseMagicStone(DM.vBlackMarketCostInfo[mCellIndex*2+0].sCost.Value);
            DM.BlackMarketUseCount++;
            switch(mCellIndex*2+0) {
                case 0:
                    DM.AddBlackMarketEquip(0);
                    break;
                case 2:
                    DM.AddBlackMarketPet();
                    break;
                case 4:
                    DM.StoreAndAchievAddGold(DM.BlackMarketGold.Value);
                    break;
                case 6:
                    DM.BuyTicket(DM.BlackMarketTicket.Value, DM.BlackMarketTicketType);
                    break;
            }
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_BuyComplete"), false);
            DM.vBlackMarketBuyFlag[mCellIndex*2+0] = true;
            Refresh();
            DM.AddAchievementCount(AchievementType.UseBlackMarket,1);
        }
        else {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"), false);
        }
    }

    /// <summary>
    /// Buys the second-row offer with black gold. The reward slots here are the odd ones: 1, 3, 5
    /// and 7.
    /// </summary>
    public void ClickRow2BuyFromBlackGold()
    {
        // In this row only the best-equipment slot 1 has an inventory check.
        if(mCellIndex*2+1 == 1 && DM.isEquipStorageFull(DM.BlackMarketBestEquip.Type)) {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("EquipInventoryIsFullText"), false);
            return;
        }
        if( DM.vBlackMarketCostInfo[mCellIndex * 2 + 1].sCost.Value <= DM.sBlackGold.Value ) {
            DM.UseBlackGold(DM.vBlackMarketCostInfo[mCellIndex*2+1].sCost.Value);
            DM.BlackMarketUseCount++;
            switch(mCellIndex*2+1) {
                case 1:
                    DM.AddBlackMarketEquip(1);
                    break;
                case 3:
                    // Adds the offered stone count, cast to long, to the player's stock of the
                    // offered skill type.
                    DM.sSkillStone[DM.BlackMarketSkillStoneType] += (long)DM.BlackMarketSkillStone.Value;
                    break;
                case 5:
                    // Slot 5 grants the rebirth points shown in row 1 of cell 2.
                    DM.addRebirthPoint(DM.BlackMarketRebirthPoint.Value);
                    break;
                case 7:
                    // The artifact offer raises the owned artifact's level by one, and the refresh
                    // call after it recomputes artifact abilities with the new level.
                    DM.mArtifactDataList[DM.BlackMarketArtifactType].nLevel++;
                    DM.ArtifactAbilityRefresh();
                    break;
            }
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_BuyComplete"), false);
            DM.vBlackMarketBuyFlag[mCellIndex*2+1] = true;
            Refresh();
            DM.AddAchievementCount(AchievementType.UseBlackMarket,1);
        }
        else {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("ArtifactBlackGoldLack"), false);
        }
    } 

    /// <summary>
    /// Magic stone version of the second-row purchase; it matches ClickRow2BuyFromBlackGold except
    /// for the balance check, the spending call and the shortage toast.
    /// </summary>
    public void ClickRow2BuyFromMagicStone()
    {
        if(mCellIndex*2+1 == 1 && DM.isEquipStorageFull(DM.BlackMarketBestEquip.Type)) {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("EquipInventoryIsFullText"), false);
            return;
        }
        if( DM.vBlackMarketCostInfo[mCellIndex*2+1].sCost.Value <= DM.sMagicStone.Value ) {
            DM.UseMagicStone(DM.vBlackMarketCostInfo[mCellIndex*2+1].sCost.Value);
            DM.BlackMarketUseCount++;
            switch(mCellIndex*2+1) {
                case 1:
                    DM.AddBlackMarketEquip(1);
                    break;
                case 3:
                    DM.sSkillStone[DM.BlackMarketSkillStoneType] += (long)DM.BlackMarketSkillStone.Value;
                    break;
                case 5:
                    DM.addRebirthPoint(DM.BlackMarketRebirthPoint.Value);
                    break;
                case 7:
                    DM.mArtifactDataList[DM.BlackMarketArtifactType].nLevel++;
                    DM.ArtifactAbilityRefresh();
                    break;
            }
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_BuyComplete"), false);
            DM.vBlackMarketBuyFlag[mCellIndex*2+1] = true;
            Refresh();
            DM.AddAchievementCount(AchievementType.UseBlackMarket,1);
        }
        else {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"), false);
        }
    }

    /// <summary>
    /// Fills row 0's pet texts: grade, a title with the pet number, a skill line keyed by skill
    /// type, and an ability line keyed by ability type. Grounder and Flyer use the same skill and
    /// ability keys and differ only in the title.
    /// </summary>
    private void PetAbilitySetting() {
        DefineStruct.PetInfo targetInfo = DM.BlackMarketPet;
        // Pet stats are refreshed before the fixed skill level and special ability values are
        // read.
        DM.PetStatRefresh( targetInfo );
        PetGradeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_GradeText"), targetInfo.Grade));
        
        switch( targetInfo.ePetType ) {
            case PetType.Grounder :
                TitleLabels[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetGrounderCellText"), targetInfo.nSpriteIndex));
                // The ten skill types map in order to PetSkillText1 to PetSkillText10. An
                // unmatched type leaves the line's previous text.
                switch( targetInfo.SkillType ) {
                    case SkillType.WeakPointAttack :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText1"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.AttackUp :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText2"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.Vomiting :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText3"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.KnifeOfPierce :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText4"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.KnifeOfAnger :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText5"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.Steal :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText6"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.FireBomb :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText7"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.CriticalUp :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText8"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.DexUp :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText9"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.FreezeBomb:
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText10"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    default:
                        break;
                }
                // Attack, HP, defense, knife and big knife abilities map to PetAbilityText1 to
                // PetAbilityText5. Other types leave the line unchanged.
                switch( targetInfo.eAbilityType ) {
                    case PetAbilityType.Att :
                        Comment2Label2[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText1"), targetInfo.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.Hp :
                        Comment2Label2[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText2"), targetInfo.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.Def :
                        Comment2Label2[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText3"), targetInfo.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.KnifeAtt :
                        Comment2Label2[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText4"), targetInfo.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.BigKnifeAtt :
                        Comment2Label2[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText5"), targetInfo.sFixedSpecialAbility.Value));
                        break;
                }
                break;
            case PetType.Flyer :
                // Flyer titles show nSpriteIndex + 10, so sprite index 3 is titled as pet 13,
                // while its sprite is still "petf3".
                TitleLabels[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetFlyerCellText"), targetInfo.nSpriteIndex + 10));
                switch( targetInfo.SkillType ) {
                    case SkillType.WeakPointAttack :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText1"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.AttackUp :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText2"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.Vomiting :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText3"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.KnifeOfPierce :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText4"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.KnifeOfAnger :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText5"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.Steal :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText6"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.FireBomb :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText7"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.CriticalUp :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText8"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.DexUp :
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText9"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.FreezeBomb:
                        Comment2Label1[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText10"), targetInfo.sFixedsSkillLevel.Value));
                        break;
                    default:
                        break;
                }
                switch( targetInfo.eAbilityType ) {
                    case PetAbilityType.Att :
                        Comment2Label2[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText1"), targetInfo.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.Hp :
                        Comment2Label2[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText2"), targetInfo.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.Def :
                        Comment2Label2[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText3"), targetInfo.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.KnifeAtt :
                        Comment2Label2[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText4"), targetInfo.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.BigKnifeAtt :
                        Comment2Label2[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText5"), targetInfo.sFixedSpecialAbility.Value));
                        break;
                }
                break;
        }

    }
    #endregion

}
