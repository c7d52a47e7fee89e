/*
 * Runs a five-box equipment gamble popup: each slot stays a closed box until the player taps it,
 * or taps open-all, once the popup's open animation has finished. A tap starts a particle effect
 * and stamps the real time, and UpdatePopup polls every slot and reveals the rolled item 0.3
 * seconds later. The reveal reads the slot's entry in DataManager's vGambleAllEquipInfo and sets
 * the tier background, item sprite and localized name. Once all five are tapped, a discounted
 * buy-again button appears, which charges magic stones, resets every slot and asks DataManager for
 * a new roll.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DormeBex;
using System.Text;

/// <summary>
/// Every slot array is indexed 0 to 4 and needs at least five entries, because the loops and click
/// handlers address slots 0 through 4 directly.
/// </summary>
public class GambleEquipPopup : PopupBase
{
    public UISprite[] EquipBakcground;
    public UISprite[] EquipSprite;
    public UIButton[] EquipButton;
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

    /// <summary>
    /// Stays false until the appear animation ends and OpenCelemony runs; until then
    /// OpenTouchProcess ignores every tap.
    /// </summary>
    bool OpenCelomonyEndFlag = false;
    /// <summary>
    /// OpenTime holds each slot's tap time, OpenFlag marks a reveal still waiting, and
    /// OpenCompleteFlag marks a slot as already tapped so it cannot be opened twice.
    /// </summary>
    float[] OpenTime = new float[5];
    bool[] OpenFlag = new bool[5];
    bool[] OpenCompleteFlag = new bool[5];
    /// <summary>
    /// Number of slots tapped since the last reset; reaching 5 unlocks the buy-again and okay
    /// buttons.
    /// </summary>
    int nOpenCount;
    int[] RectSize = new int[5];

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
        // Transform.Find returns null when no child is named BackgroundPanel, so reading
        // gameObject here would throw.
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;
        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);

        DM = DataManager.instance;

        DeleteDelegate = new CloseDelegate(DeleteMethod);
        // Hooking OpenCelemony here is what makes the boxes tappable once the popup has appeared.
        OpenAfterDelegate = new OpenDelegate(OpenCelemony);

        if (CloseButton != null)
        {
            CloseButton.NoButtonFlag = true;
        }

        this.useCost = new HDModel.SecValueInt32(5f);

        sb = new StringBuilder();
    }

    protected override void UpdatePopup()
    {
        for (int i = 0; i < 5; ++i)
        {
            if (OpenFlag[i])
            {
                // Real time is used, so Time.timeScale does not change the delay. For example, a
                // tap at 12.0 s is revealed on the first frame after 12.3 s.
                if (Time.realtimeSinceStartup - OpenTime[i] > 0.3f)
                {
                    OpenFlag[i] = false;
                    OpenCompleteFlag[i] = true;

                    // This is checked inside each reveal. So the buttons appear on the first
                    // reveal that finishes after all five slots are tapped, and they are set again
                    // by any later reveals.
                    if (nOpenCount == 5)
                    {
                        this.MoreBuyButton.SetActive(true);
                        this.MoreOkayButton.SetActive(true);
                        this.AllOpenButton.SetActive(false);
                        // The full cost is shown struck through with NGUI's [s] tags, followed by
                        // an arrow and the sale cost that ClickMoreButton actually charges.
                        mMoreBuySaleCostLabel.ForceText(string.Format("[s]{0}[/s]→{1}", CommonHeader.GambleAllEquipCost, CommonHeader.GambleAllEquipSaleCost));
                    }


                    OpenEffect[i].gameObject.SetActive(false);
                    BoxObject[i].SetActive(false);
                    mNameLabel[i].gameObject.SetActive(true);

                    DefineStruct.EquipmentData data = DM.mEquipData.GetData(DM.vGambleAllEquipInfo[(DefineEnum.EquipType)i].Type, DM.vGambleAllEquipInfo[(DefineEnum.EquipType)i].Tier);

                    EquipBakcground[i].gameObject.SetActive(true);

                    // The slot index is cast to EquipType to pick the entry, so slot position must
                    // match the enum's numeric order.
                    EquipTierSetting(DM.vGambleAllEquipInfo[(DefineEnum.EquipType)i].Tier, i);
                    EquipSetting(i);
                }
            }

        }
    }


    /// <summary>
    /// Resets all five slots to closed boxes and hides the post-open buttons; call it before the
    /// player interacts. ClickMoreButton repeats the same reset.
    /// </summary>
    public void Setting()
    {
        for (int i = 0; i < 5; i++)
        {
            TouchButtonObject[i].SetActive(true);
            mNameLabel[i].gameObject.SetActive(false);
            BoxObject[i].SetActive(true);
            EquipBakcground[i].gameObject.SetActive(false);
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





    public void ClickItem1()
    {
        ItemInfo(0);
    }

    public void ClickItem2()
    {
        ItemInfo(1);
    }

    public void ClickItem3()
    {
        ItemInfo(2);
    }

    public void ClickItem4()
    {
        ItemInfo(3);
    }

    public void ClickItem5()
    {
        ItemInfo(4);
    }

    /// <summary>
    /// Opens an info popup for the slot's item, finding its storage index from the item's type and
    /// unique index.
    /// </summary>
    public void ItemInfo(int i)
    {
        EquipInfoPopup popup = PopupManager.instance.CreatePopup<EquipInfoPopup>(DefineEnum.PopupType.EquipInfoPopup);

        popup.Setting(DM.GetEquipmentStorageIndex(DM.vGambleAllEquipInfo[(DefineEnum.EquipType)i].Type, DM.vGambleAllEquipInfo[(DefineEnum.EquipType)i].UniqueIndex), false, DM.vGambleAllEquipInfo[(DefineEnum.EquipType)i].Type);
    }


    /// <summary>
    /// Tiers 0 to 4 each pick a background sprite. Any other tier leaves the previous sprite in
    /// place, and the button still copies it.
    /// </summary>
    void EquipTierSetting(int grade, int i)
    {
        switch (grade)
        {
            case 0:
                EquipBakcground[i].spriteName = "ui_item_31";
                break;
            case 1:
                EquipBakcground[i].spriteName = "ui_item_7";
                break;
            case 2:
                EquipBakcground[i].spriteName = "ui_item_8";
                break;
            case 3:
                EquipBakcground[i].spriteName = "ui_item_9";
                break;
            case 4:
                EquipBakcground[i].spriteName = "ui_item_10";
                break;
            default:
                break;
        }
        // The button's normal sprite is matched to the background so the button keeps the tier
        // color when it is not pressed.
        EquipButton[i].normalSprite = EquipBakcground[i].spriteName;
    }

    /// <summary>
    /// Builds the sprite and text key from the item's grade, then scales the sprite to fit the
    /// background and tilts it by type.
    /// </summary>
    void EquipSetting(int i)
    {
        switch ((DefineEnum.EquipType)i)
        {
            case DefineEnum.EquipType.WeaponL:
                // The shared builder is cleared first so the key does not pile up on earlier
                // calls.
                sb.Remove(0, sb.Length);
                sb.Append("weapon");
                // Grades wrap into 1 to 170: grade 171 gives (170 % 170) + 1 = 1, so the key is
                // "weapon1".
                sb.Append(((DM.vGambleAllEquipInfo[(DefineEnum.EquipType)i].Grade - 1) % 170) + 1);
                mNameLabel[i].ForceText(HDTextLanguage.TextManager.instance.GetText(sb.ToString()));
                EquipSprite[i].spriteName = sb.ToString();

                Util.instance.SizeAfterCallback(EquipBakcground[i].width, EquipBakcground[i], EquipSprite[i], 0.2f, DefineEnum.PerfectSizeType.Long);
                EquipSprite[i].transform.localRotation = Quaternion.Euler(0, 0, 45);
                break;

            case DefineEnum.EquipType.Jacket:
                sb.Remove(0, sb.Length);
                sb.Append("armor");
                // Armor wraps every 17: grade 18 gives "armor1" and grade 17 gives "armor17".
                // Grade 0 gives (-1 % 17) + 1 = 0 because the C# remainder keeps the dividend's
                // sign.
                sb.Append(((DM.vGambleAllEquipInfo[(DefineEnum.EquipType)i].Grade - 1) % 17) + 1);
                mNameLabel[i].ForceText(HDTextLanguage.TextManager.instance.GetText(sb.ToString()));
                EquipSprite[i].spriteName = sb.ToString();

                Util.instance.SizeAfterCallback(EquipBakcground[i].width, EquipBakcground[i], EquipSprite[i], 0.4f, DefineEnum.PerfectSizeType.Long);
                EquipSprite[i].transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;

            case DefineEnum.EquipType.WeaponR:
                sb.Remove(0, sb.Length);
                sb.Append("weapon");
                sb.Append(((DM.vGambleAllEquipInfo[(DefineEnum.EquipType)i].Grade - 1) % 170) + 1);
                mNameLabel[i].ForceText(HDTextLanguage.TextManager.instance.GetText(sb.ToString()));
                EquipSprite[i].spriteName = sb.ToString();

                Util.instance.SizeAfterCallback(EquipBakcground[i].width, EquipBakcground[i], EquipSprite[i], 0.2f, DefineEnum.PerfectSizeType.Long);
                EquipSprite[i].transform.localRotation = Quaternion.Euler(0, 0, 45);
                break;

            case DefineEnum.EquipType.Head:
                sb.Remove(0, sb.Length);
                sb.Append("head");
                sb.Append(((DM.vGambleAllEquipInfo[(DefineEnum.EquipType)i].Grade - 1) % 17) + 1);
                mNameLabel[i].ForceText(HDTextLanguage.TextManager.instance.GetText(sb.ToString()));
                EquipSprite[i].spriteName = sb.ToString();

                Util.instance.SizeAfterCallback(EquipBakcground[i].width, EquipBakcground[i], EquipSprite[i], 0.2f, DefineEnum.PerfectSizeType.Long);
                EquipSprite[i].transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;

            case DefineEnum.EquipType.Knife:
                sb.Remove(0, sb.Length);
                // Knife sprites are named by the bare number, while the text key adds the "knife"
                // prefix. For example, grade 101 gives sprite "1" and key "knife1".
                sb.Append(((DM.vGambleAllEquipInfo[(DefineEnum.EquipType)i].Grade - 1) % 100) + 1);
                mNameLabel[i].ForceText(HDTextLanguage.TextManager.instance.GetText(string.Format("knife{0}", sb.ToString())));
                EquipSprite[i].spriteName = sb.ToString();

                Util.instance.SizeAfterCallback(EquipBakcground[i].width, EquipBakcground[i], EquipSprite[i], 0.2f, DefineEnum.PerfectSizeType.Long);
                EquipSprite[i].transform.localRotation = Quaternion.Euler(0, 0, -45);
                break;
            default:
                break;
        }

        RectSize[i] = EquipBakcground[i].width;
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

    /// <summary>
    /// Taps are dropped before the open animation ends, while a reveal is pending, or after the
    /// slot was already tapped.
    /// </summary>
    void OpenTouchProcess(int i)
    {
        if (OpenCelomonyEndFlag == false) { return; }
        if (OpenFlag[i]) { return; }
        if (OpenCompleteFlag[i]) { return; }

        nOpenCount++;
        TouchLabelObject[i].SetActive(false);
        TouchButtonObject[i].SetActive(false);
        BoxObject[i].SetActive(false);

        OpenTime[i] = Time.realtimeSinceStartup;
        OpenEffect[i].gameObject.SetActive(true);
        // Stop before Play restarts the effect from its beginning even if it was still playing.
        OpenEffect[i].Stop();
        OpenEffect[i].Play();
        OpenFlag[i] = true;
        // Setting this at once makes repeat taps and ClickAllOpen skip this slot; UpdatePopup
        // later clears OpenFlag and does the reveal.
        OpenCompleteFlag[i] = true;
    }

    public void ClickMoreButton()
    {
        // Only the sale cost is checked and charged; with too few stones a localized toast is
        // shown and nothing changes.
        if (DM.sMagicStone.Value >= CommonHeader.GambleAllEquipSaleCost)
        {
            DM.UseMagicStone(CommonHeader.GambleAllEquipSaleCost);

            for (int i = 0; i < 5; i++)
            {
                TouchButtonObject[i].SetActive(true);
                mNameLabel[i].gameObject.SetActive(false);
                BoxObject[i].SetActive(true);
                EquipBakcground[i].gameObject.SetActive(false);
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

            // Integer division turns best wave into a stage level: best wave 37 gives level 3.
            int nStageLevel = DM.sBestWave.Value / 10;
            // The slots are reset before the new roll, and OpenCelomonyEndFlag stays true, so the
            // fresh boxes can be tapped at once.
            DM.EquipmentAllGamble(nStageLevel);
        }
        else
        {
            PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"), false);
        }
    }

    /// <summary>
    /// Each slot goes through the same guards, so slots already tapped are skipped, and nothing
    /// happens before the appear animation ends.
    /// </summary>
    public void ClickAllOpen()
    {
        for (int i = 0; i < 5; i++)
        {
            OpenTouchProcess(i);
        }
    }
}
