/*
 * Drives one cell of the attendance reward list. Refresh(index) fills the day and amount labels
 * from that row of the reward table, picks the icon through ProductSpriteSetting, and shows one of
 * three looks: claimable today, already claimed, or not yet reached. ClickGetButton claims the
 * reward: it advances the attendance counters in DataManager, sends the reward as mail, redraws
 * the cell and saves. The counters it reads, mAttend28RewardGetCount and
 * mAttend28RewardLastGotDate, live in DataManager and are shared by every cell.
 */
using UnityEngine;

public class DayObject : MonoBehaviour
{

    /// <summary>
    /// Marker shown only on cells whose reward has been claimed.
    /// </summary>
    public GameObject GotObject;
    /// <summary>
    /// Background for claimed cells; NowAndNextDayBackSprite is used for claimable and upcoming
    /// ones.
    /// </summary>
    public GameObject PrevDayBackSprite;
    public GameObject NowAndNextDayBackSprite;
    /// <summary>
    /// Every label in this array gets the same day text.
    /// </summary>
    public HDLabel[] DayLabels;
    /// <summary>
    /// Icon shown for upcoming days, while PrevAndNowSprite is shown for claimed and claimable
    /// days. ProductSpriteSetting gives both the same sprite name.
    /// </summary>
    public UISprite NextProductSprite;
    public UISprite PrevAndNowSprite;
    /// <summary>
    /// Every label in this array gets the same amount text.
    /// </summary>
    public HDLabel[] ProductCountLabels;
    public GameObject GetButton;
    public GameObject GotButton;
    DataManager DM;
    /// <summary>
    /// Zero-based row of the reward table this cell shows. Refresh sets it; ClickGetButton and
    /// ProductSpriteSetting read it.
    /// </summary>
    int mIndex;
    void Awake()
    {
        DM = DataManager.instance;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Refresh(int index)
    {
        mIndex = index;
        for (int i = 0; i < DayLabels.Length; i++)
        {
            // Days are shown 1-based, so index 0 is formatted as day 1.
            DayLabels[i].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_DayText"), mIndex + 1));
        }
        switch ((DefineEnum.MailProductType)DM.mDailyRewardData.GetData(index).ProductType.Value)
        {
            // For buff rewards, ProductValue divided by 60 fills the Common_Minute text, so a
            // value of 1800 shows as 30.
            case DefineEnum.MailProductType.AutoSkillBuff:
            case DefineEnum.MailProductType.GoldBuff:
            case DefineEnum.MailProductType.EquipmentBuff:

                for (int i = 0; i < ProductCountLabels.Length; i++)
                {
                    ProductCountLabels[i].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("Common_Minute"), DM.mDailyRewardData.GetData(index).ProductValue.Value / 60));
                }

                break;
            // Every other type shows its raw amount.
            default:

                for (int i = 0; i < ProductCountLabels.Length; i++)
                {
                    ProductCountLabels[i].ForceText(DM.mDailyRewardData.GetData(index).ProductValue.Value.ToString());
                }

                break;
        }


        // Must run after mIndex is set above, because it looks up the row through mIndex.
        ProductSpriteSetting();
        // mAttend28RewardLastGotDate holds the day the next claim opens, because ClickGetButton
        // stores the claim time plus one day. Only its month and day are compared with
        // HDTime.Time.
        if (DM.mAttend28RewardLastGotDate.Month == HDTime.Time.Month)
        {
            // A cell is claimable only on exactly that day and only if it is the next unclaimed
            // row. After rows 0 and 1 are claimed, GetCount is 2, so only index 2 shows the Get
            // button.
            if (DM.mAttend28RewardLastGotDate.Day == HDTime.Time.Day && DM.mAttend28RewardGetCount == index)
            {
                GetButton.SetActive(true);
                GotButton.SetActive(false);
                GotObject.SetActive(false);
                
                PrevDayBackSprite.SetActive(false);
                NowAndNextDayBackSprite.SetActive(true);

                NextProductSprite.gameObject.SetActive(false);
                PrevAndNowSprite.gameObject.SetActive(true);

            }
            else
            {
                // Rows below GetCount show as claimed; the rest show as upcoming.
                if (DM.mAttend28RewardGetCount > index)
                {
                    GetButton.SetActive(false);
                    GotButton.SetActive(true);
                    GotObject.SetActive(true);
                    PrevDayBackSprite.SetActive(true);
                    NowAndNextDayBackSprite.SetActive(false);

                    NextProductSprite.gameObject.SetActive(false);
                    PrevAndNowSprite.gameObject.SetActive(true);
                }
                else
                {
                    GetButton.SetActive(false);
                    GotButton.SetActive(false);
                    GotObject.SetActive(false);

                    PrevDayBackSprite.SetActive(false);
                    NowAndNextDayBackSprite.SetActive(true);

                    PrevAndNowSprite.gameObject.SetActive(false);
                    NextProductSprite.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // In any other month nothing is claimable, and cells show only claimed or upcoming.
            if (DM.mAttend28RewardGetCount > index)
            {
                GetButton.SetActive(false);
                GotButton.SetActive(true);
                GotObject.SetActive(true);
                PrevDayBackSprite.SetActive(true);
                NowAndNextDayBackSprite.SetActive(false);

                NextProductSprite.gameObject.SetActive(false);
                PrevAndNowSprite.gameObject.SetActive(true);
            }
            else
            {
                GetButton.SetActive(false);
                GotButton.SetActive(false);
                GotObject.SetActive(false);

                PrevDayBackSprite.SetActive(false);
                NowAndNextDayBackSprite.SetActive(true);

                PrevAndNowSprite.gameObject.SetActive(false);
                NextProductSprite.gameObject.SetActive(true);
            }
        }


    }

    /// <summary>
    /// The counters change before Refresh, so this cell redraws as claimed once GetCount exceeds
    /// mIndex. SaveDataFile comes after the counter change and AddMail, so the saved state includes
    /// both.
    /// </summary>
    public void ClickGetButton()
    {
        // Storing tomorrow's date makes the next row claimable only on the following day.
        DM.mAttend28RewardLastGotDate = HDTime.Time.AddDays(1);
        DM.mAttend28RewardGetCount++;
        // The reward is not applied here. It is queued as mail with the row's type and value.
        DM.AddMail((DefineEnum.MailProductType)DM.mDailyRewardData.GetData(mIndex).ProductType.Value, DM.mDailyRewardData.GetData(mIndex).ProductValue.Value);
        Refresh(mIndex);

        DM.SaveDataFile();

        // The mailbox badge is shown whenever vMailList holds any mail.
        DM.GM.MailBoxNotiSprite.SetActive(DM.vMailList.Count != 0);
        DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("GetCouponText"), false);
        DM.mSlack.LogPush("Coupon");
    }

    /// <summary>
    /// Sets the same sprite name on both icons for the row at mIndex, so switching which icon is
    /// visible never changes the picture. A type without a case leaves both icons with whatever
    /// name they already had.
    /// </summary>
    void ProductSpriteSetting()
    {
        switch ((DefineEnum.MailProductType)DM.mDailyRewardData.GetData(mIndex).ProductType.Value)
        {
            // Currencies and points each have their own store icon.
            case DefineEnum.MailProductType.Gold:
                NextProductSprite.spriteName = "ui_storeitem_12";
                PrevAndNowSprite.spriteName = "ui_storeitem_12";
                break;
            case DefineEnum.MailProductType.MagicStone:
                NextProductSprite.spriteName = "ui_storeitem_1";
                PrevAndNowSprite.spriteName = "ui_storeitem_1";
                break;
            case DefineEnum.MailProductType.BlackGold:
                NextProductSprite.spriteName = "ui_storeitem_27";
                PrevAndNowSprite.spriteName = "ui_storeitem_27";
                break;
            case DefineEnum.MailProductType.RebirthPoint:
                NextProductSprite.spriteName = "ui_storeitem_26";
                PrevAndNowSprite.spriteName = "ui_storeitem_26";
                break;
            // Each equipment slot has one icon, reused by its Point, Gamble and Direct variants.
            // The two pet types follow the same pattern.
            case DefineEnum.MailProductType.EquipWLPoint:
                NextProductSprite.spriteName = "ui_storeitem_17";
                PrevAndNowSprite.spriteName = "ui_storeitem_17";
                break;
            case DefineEnum.MailProductType.EquipJPoint:
                NextProductSprite.spriteName = "ui_storeitem_18";
                PrevAndNowSprite.spriteName = "ui_storeitem_18";
                break;
            case DefineEnum.MailProductType.EquipWRPoint:
                NextProductSprite.spriteName = "ui_storeitem_19";
                PrevAndNowSprite.spriteName = "ui_storeitem_19";
                break;
            case DefineEnum.MailProductType.EquipHPoint:
                NextProductSprite.spriteName = "ui_storeitem_20";
                PrevAndNowSprite.spriteName = "ui_storeitem_20";
                break;
            case DefineEnum.MailProductType.EquipKPoint:
                NextProductSprite.spriteName = "ui_storeitem_21";
                PrevAndNowSprite.spriteName = "ui_storeitem_21";
                break;
            case DefineEnum.MailProductType.PetGPoint:
                NextProductSprite.spriteName = "ui_storeitem_23";
                PrevAndNowSprite.spriteName = "ui_storeitem_23";
                break;
            case DefineEnum.MailProductType.PetFPoint:
                NextProductSprite.spriteName = "ui_storeitem_24";
                PrevAndNowSprite.spriteName = "ui_storeitem_24";
                break;
            // The Gamble and Direct entries below repeat the icons of the matching Point entries.
            case DefineEnum.MailProductType.PetGGamble:
                NextProductSprite.spriteName = "ui_storeitem_23";
                PrevAndNowSprite.spriteName = "ui_storeitem_23";
                break;
            case DefineEnum.MailProductType.PetFGamble:
                NextProductSprite.spriteName = "ui_storeitem_24";
                PrevAndNowSprite.spriteName = "ui_storeitem_24";
                break;
            case DefineEnum.MailProductType.EquipWLGamble:
                NextProductSprite.spriteName = "ui_storeitem_17";
                PrevAndNowSprite.spriteName = "ui_storeitem_17";
                break;
            case DefineEnum.MailProductType.EquipJGamble:
                NextProductSprite.spriteName = "ui_storeitem_18";
                PrevAndNowSprite.spriteName = "ui_storeitem_18";
                break;
            case DefineEnum.MailProductType.EquipWRGamble:
                NextProductSprite.spriteName = "ui_storeitem_19";
                PrevAndNowSprite.spriteName = "ui_storeitem_19";
                break;
            case DefineEnum.MailProductType.EquipHGamble:
                NextProductSprite.spriteName = "ui_storeitem_20";
                PrevAndNowSprite.spriteName = "ui_storeitem_20";
                break;
            case DefineEnum.MailProductType.EquipKGamble:
                NextProductSprite.spriteName = "ui_storeitem_21";
                PrevAndNowSprite.spriteName = "ui_storeitem_21";
                break;
            case DefineEnum.MailProductType.EquipWLDirect:
                NextProductSprite.spriteName = "ui_storeitem_17";
                PrevAndNowSprite.spriteName = "ui_storeitem_17";
                break;
            case DefineEnum.MailProductType.EquipJDirect:
                NextProductSprite.spriteName = "ui_storeitem_18";
                PrevAndNowSprite.spriteName = "ui_storeitem_18";
                break;
            case DefineEnum.MailProductType.EquipWRDirect:
                NextProductSprite.spriteName = "ui_storeitem_19";
                PrevAndNowSprite.spriteName = "ui_storeitem_19";
                break;
            case DefineEnum.MailProductType.EquipHDirect:
                NextProductSprite.spriteName = "ui_storeitem_20";
                PrevAndNowSprite.spriteName = "ui_storeitem_20";
                break;
            case DefineEnum.MailProductType.EquipKDirect:
                NextProductSprite.spriteName = "ui_storeitem_21";
                PrevAndNowSprite.spriteName = "ui_storeitem_21";
                break;
            case DefineEnum.MailProductType.PetGDirect:
                NextProductSprite.spriteName = "ui_storeitem_23";
                PrevAndNowSprite.spriteName = "ui_storeitem_23";
                break;
            case DefineEnum.MailProductType.PetFDirect:
                NextProductSprite.spriteName = "ui_storeitem_24";
                PrevAndNowSprite.spriteName = "ui_storeitem_24";
                break;
            // The artifact icon comes from the ui_store set rather than ui_storeitem.
            case DefineEnum.MailProductType.Artifact:
                NextProductSprite.spriteName = "ui_store_17";
                PrevAndNowSprite.spriteName = "ui_store_17";
                break;
            // Skill stones map in order onto consecutive skill icons: SkillStone1 uses ui_skill_26
            // and SkillStone10 uses ui_skill_35.
            case DefineEnum.MailProductType.SkillStone1:
                NextProductSprite.spriteName = "ui_skill_26";
                PrevAndNowSprite.spriteName = "ui_skill_26";
                break;
            case DefineEnum.MailProductType.SkillStone2:
                NextProductSprite.spriteName = "ui_skill_27";
                PrevAndNowSprite.spriteName = "ui_skill_27";
                break;
            case DefineEnum.MailProductType.SkillStone3:
                NextProductSprite.spriteName = "ui_skill_28";
                PrevAndNowSprite.spriteName = "ui_skill_28";
                break;
            case DefineEnum.MailProductType.SkillStone4:
                NextProductSprite.spriteName = "ui_skill_29";
                PrevAndNowSprite.spriteName = "ui_skill_29";
                break;
            case DefineEnum.MailProductType.SkillStone5:
                NextProductSprite.spriteName = "ui_skill_30";
                PrevAndNowSprite.spriteName = "ui_skill_30";
                break;
            case DefineEnum.MailProductType.SkillStone6:
                NextProductSprite.spriteName = "ui_skill_31";
                PrevAndNowSprite.spriteName = "ui_skill_31";
                break;
            case DefineEnum.MailProductType.SkillStone7:
                NextProductSprite.spriteName = "ui_skill_32";
                PrevAndNowSprite.spriteName = "ui_skill_32";
                break;
            case DefineEnum.MailProductType.SkillStone8:
                NextProductSprite.spriteName = "ui_skill_33";
                PrevAndNowSprite.spriteName = "ui_skill_33";
                break;
            case DefineEnum.MailProductType.SkillStone9:
                NextProductSprite.spriteName = "ui_skill_34";
                PrevAndNowSprite.spriteName = "ui_skill_34";
                break;
            case DefineEnum.MailProductType.SkillStone10:
                NextProductSprite.spriteName = "ui_skill_35";
                PrevAndNowSprite.spriteName = "ui_skill_35";
                break;
            // Tickets, timed buffs and the all-equipment and all-pet bundles each have an icon not
            // shared with any other case.
            case DefineEnum.MailProductType.BossTicket:
                NextProductSprite.spriteName = "ui_storeitem_13";
                PrevAndNowSprite.spriteName = "ui_storeitem_13";
                break;
            case DefineEnum.MailProductType.GoldTicket:
                NextProductSprite.spriteName = "ui_storeitem_15";
                PrevAndNowSprite.spriteName = "ui_storeitem_15";
                break;
            case DefineEnum.MailProductType.InfiniteTicket:
                NextProductSprite.spriteName = "ui_storeitem_14";
                PrevAndNowSprite.spriteName = "ui_storeitem_14";
                break;
            case DefineEnum.MailProductType.AutoSkillBuff:
                NextProductSprite.spriteName = "ui_storeitem_11";
                PrevAndNowSprite.spriteName = "ui_storeitem_11";
                break;
            case DefineEnum.MailProductType.GoldBuff:
                NextProductSprite.spriteName = "ui_storeitem_25";
                PrevAndNowSprite.spriteName = "ui_storeitem_25";
                break;
            case DefineEnum.MailProductType.EquipmentBuff:
                NextProductSprite.spriteName = "ui_storeitem_28";
                PrevAndNowSprite.spriteName = "ui_storeitem_28";
                break;
            case DefineEnum.MailProductType.EquipAll:
                NextProductSprite.spriteName = "ui_storeitem_16";
                PrevAndNowSprite.spriteName = "ui_storeitem_16";
                break;
            case DefineEnum.MailProductType.PetAll:
                NextProductSprite.spriteName = "ui_storeitem_22";
                PrevAndNowSprite.spriteName = "ui_storeitem_22";
                break;
        }

    }
}
