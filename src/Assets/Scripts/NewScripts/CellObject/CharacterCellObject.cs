/*
 * Shows one hero stat row in the character tab and performs that stat's gold-paid upgrade. The
 * owning list assigns a row index through Init, Next or Prev, and each of these calls Refresh.
 * Refresh reads the global upgrade mode and the stat's level and prices from DataManager. It
 * stores a price and a level count, then redraws the sprite, labels and button tint. ClickUpgrade
 * spends exactly the price and level count that the last Refresh stored, so the cell must be
 * refreshed whenever gold, the mode or the stat changes; after a purchase it refreshes itself. The
 * row index is cast straight to HeroStatType throughout.
 */
using UnityEngine;

using DefineEnum;
using HD.Patten;
using HDModel;
using HDTextLanguage;

public class CharacterCellObject : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake; every read of gold, levels and prices in this class goes through it.
    /// </summary>
    DataManager DM;

    /// <summary>
    /// Row shown by this cell, used as a HeroStatType value; it stays -1 until Init runs, and
    /// Refresh does nothing while it is -1.
    /// </summary>
    private int mCellIndex = -1;
    /// <summary>
    /// Levels bought per click. Refresh sets it from the upgrade mode, and ClickUpgrade and the
    /// preview label reuse it unchanged.
    /// </summary>
    private int mLevelUpCount;

    /// <summary>
    /// Gold price of mLevelUpCount levels as of the last Refresh; ClickUpgrade compares and spends
    /// this stored value rather than recomputing it.
    /// </summary>
    private SecValueInt64 sUpgradeCost;

    public UISprite mAbilitySprite;
    public HDLabel mLevelLabel;

    public HDLabel mAbilityLabel;
    public HDLabel mAbilityCommentLabel;

    public UISprite mUpgradeButton;
    public UIButton mUpgradeButtonObject;
    public HDLabel mCostLabel;
    public HDLabel mUpgradeValueLabel;

    public HDButton mButton;

    /// <summary>
    /// Transform that CharacterTabScript moves up or down by whole pool heights when it recycles
    /// this cell to another row.
    /// </summary>
    public Transform CellTrans;

    void Awake()
    {
        DM = DataManager.instance;
        // Created here, so Refresh and GoldCheckUpdate rely on Awake having run before them.
        sUpgradeCost = new SecValueInt64();
    }
    
    public void Init(int CellIndex)
    {
        mCellIndex = CellIndex;
        Refresh();

        // Only Init sets this flag; recycling through Next and Prev leaves it untouched.
        mButton.PressClickFlag = true;
    }

    /// <summary>
    /// Called when the tab recycles this cell to a row further down. Next has the same body as
    /// Prev: both reassign the row and redraw.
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



    /// <summary>
    /// Rebuilds everything for the current row. The price and mLevelUpCount are set first because
    /// the cost label, GoldCheckUpdate and the preview label in the second switch all read them.
    /// </summary>
    public void Refresh()
    {
        if (mCellIndex == -1)
        {
            return;
        }

        // Shows the stored level for this row as it is, with an LV. prefix.
        mLevelLabel.ForceText(string.Format("LV.{0}", DM.vHeroLevel[(HeroStatType)mCellIndex].Value));

        // Each fixed mode reads one of CharUpGold's four precomputed prices and sets mLevelUpCount
        // to the count that the field is named for: Up1 gives 1, Up5 gives 5, Up10 gives 10 and
        // Up20 gives 20. A mode with no case here keeps the previous price and count.
        switch (DM.mCharStatUpType)
        {
            case CharStatUpType.Up1:
                sUpgradeCost.Value = DM.vCharUpGold[(HeroStatType)mCellIndex].Up1.Value;
                mLevelUpCount = 1;
                break;

            case CharStatUpType.Up10:
                sUpgradeCost.Value = DM.vCharUpGold[(HeroStatType)mCellIndex].Up5.Value;
                mLevelUpCount = 5;
                break;

            case CharStatUpType.Up50:
                sUpgradeCost.Value = DM.vCharUpGold[(HeroStatType)mCellIndex].Up10.Value;
                mLevelUpCount = 10;
                break;

            case CharStatUpType.Up100:
                sUpgradeCost.Value = DM.vCharUpGold[(HeroStatType)mCellIndex].Up20.Value;
                mLevelUpCount = 20;
                break;

            case CharStatUpType.UpMax:
                // UpMax first asks how many levels the current gold buys, then prices exactly that
                // many. The stored price therefore reflects gold at the moment of this Refresh and
                // does not follow later gold changes until the next Refresh.
                mLevelUpCount = DM.GetHowManyStatUpgradeToGold((HeroStatType)mCellIndex, DM.sGold.Value);
                sUpgradeCost.Value = DM.GetHowManyGoldStatUpgrade((HeroStatType)mCellIndex, mLevelUpCount);
                break;
        }

        mCostLabel.ForceText(string.Format(CommonHeader.numberFormat, sUpgradeCost.Value));

        // Tints the upgrade button against the price just stored.
        GoldCheckUpdate();

        // For each stat, the ability label shows the value at the current level (offset 0). The
        // preview label shows the gain from buying mLevelUpCount levels, computed as the value at
        // +count minus the value at +0. A stat type with no case here keeps the sprite and labels
        // from whatever row this cell showed before.
        switch ((HeroStatType)mCellIndex)
        {
            //공격력
            case HeroStatType.Att:
                mAbilitySprite.spriteName = "character_att";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_Att"),
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment1"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharNumberFormat,
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, mLevelUpCount) - DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                break;

            case HeroStatType.Hp:
                mAbilitySprite.spriteName = "character_hp";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_Hp"),
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment3"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharNumberFormat,
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, mLevelUpCount) - DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                break;

            case HeroStatType.Def:
                mAbilitySprite.spriteName = "character_def";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_Def"),
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment4"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharNumberFormat,
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, mLevelUpCount) - DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                break;

            case HeroStatType.Dex:
                mAbilitySprite.spriteName = "character_dex";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_Dex"),
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment7"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharFloatFormat,
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, mLevelUpCount) - DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                break;

            case HeroStatType.Heal:
                mAbilitySprite.spriteName = "character_heal";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_Heal"),
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment6"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharNumberFormat,
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, mLevelUpCount) - DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                break;

            //치명타 데미지
            case HeroStatType.CriDmg:
                // Critical damage values come from the float getter and are multiplied by 100 for
                // display. For example, 1.5 now and 1.6 after the purchase gives a preview of (1.6
                // - 1.5) * 100 = 10.
                mAbilitySprite.spriteName = "character_cri";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_Cri"),
                    DM.GetHeroStatToLevelFloat((HeroStatType)mCellIndex, 0) * 100.0f));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment16"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharFloatFormat,
                    (DM.GetHeroStatToLevelFloat((HeroStatType)mCellIndex, mLevelUpCount)
                    - DM.GetHeroStatToLevelFloat((HeroStatType)mCellIndex, 0)) * 100.0f));
                break;

            case HeroStatType.CriPer:
                // Chance stats use the integer getter with no scaling by 100, unlike the damage
                // stats.
                mAbilitySprite.spriteName = "character_criper";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_CriPer"),
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment8"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharFloatFormat,
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, mLevelUpCount) - DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                break;

            case HeroStatType.DoubleAtt:
                mAbilitySprite.spriteName = "character_doubleatt";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_DoubleAtt"),
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment9"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharFloatFormat,
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, mLevelUpCount) - DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                break;

            case HeroStatType.KnifeAtt:
                mAbilitySprite.spriteName = "character_knifeatt";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_KnifeAtt"),
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment10"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharNumberFormat,
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, mLevelUpCount) - DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                break;

            case HeroStatType.KnifeCriDmg:
                // Same float getter and scaling by 100 as CriDmg.
                mAbilitySprite.spriteName = "character_knifecri";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_KnifeCri"),
                    DM.GetHeroStatToLevelFloat((HeroStatType)mCellIndex, 0) * 100.0f));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment11"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharFloatFormat,
                    (DM.GetHeroStatToLevelFloat((HeroStatType)mCellIndex, mLevelUpCount)
                    - DM.GetHeroStatToLevelFloat((HeroStatType)mCellIndex, 0)) * 100.0f));
                break;

            case HeroStatType.KnifeCriPer:
                mAbilitySprite.spriteName = "character_knifecriper";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_KnifeCriPer"),
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment12"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharFloatFormat,
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, mLevelUpCount) - DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                break;

            case HeroStatType.BigKnifeAtt:
                mAbilitySprite.spriteName = "character_bigknifeatt";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_BigKnifeAtt"),
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment13"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharNumberFormat,
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, mLevelUpCount) - DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                break;

            case HeroStatType.BigKnifeCriDmg:
                mAbilitySprite.spriteName = "character_bigknifecri";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_BigKnifeCri"),
                    DM.GetHeroStatToLevelFloat((HeroStatType)mCellIndex, 0) * 100.0f));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment14"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharFloatFormat,
                    (DM.GetHeroStatToLevelFloat((HeroStatType)mCellIndex, mLevelUpCount)
                    - DM.GetHeroStatToLevelFloat((HeroStatType)mCellIndex, 0)) * 100.0f));
                break;

            case HeroStatType.BigKnifeCriPer:
                mAbilitySprite.spriteName = "character_bigknifecriper";
                mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("CharacterTabAbility_BigKnifeCriPer"),
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                mAbilityCommentLabel.ForceText(TextManager.instance.GetText("Character_Comment15"));
                mUpgradeValueLabel.ForceText(string.Format(CommonHeader.CharFloatFormat,
                    DM.GetHeroStatToLevel((HeroStatType)mCellIndex, mLevelUpCount) - DM.GetHeroStatToLevel((HeroStatType)mCellIndex, 0)));
                break;
        }
    }


    /// <summary>
    /// Handles the upgrade button. The battery-save wait timer is reset on every click, including
    /// refused ones.
    /// </summary>
    public void ClickUpgrade()
    {
        DataManager.instance.BatterySaveModeStartWaitTime = 0;

        // When the stat can no longer be upgraded, this shows a Max toast and charges nothing.
        if (DM.IsHeroStatUpgradePossible((HeroStatType)mCellIndex))
        {
            // Requires the stored price to fit within gold and gold to be non-zero. A zero price
            // with zero gold is therefore refused, which matches the grey tint that
            // GoldCheckUpdate shows in that case.
            if (sUpgradeCost.Value <= DM.sGold.Value && DM.sGold.Value != 0)
            {
                Singleton<HDSound>.Instance.PlaySound((int)SoundStatus.BtnClick2, 1.0f);

                // The stat is levelled first, then sUpgradeCost from the last Refresh is paid.
                // CharUpGoldRefresh must run before Refresh so the redraw reads the prices for the
                // new level rather than the old ones.
                DataManager.instance.CharacterStatLevelUp((HeroStatType)mCellIndex, mLevelUpCount);

                DM.UseGold(sUpgradeCost.Value);
                DM.CharUpGoldRefresh((HeroStatType)mCellIndex);

                Refresh();

                // Gold has changed, so the shared gold UI is told to redraw.
                DM.GM.CommonUIRefresh(UIRefreshType.Gold);

                // Only these five stats notify the skill tab, each with its own fixed index; every
                // other stat skips this step.
                switch ((HeroStatType)mCellIndex)
                {
                    case HeroStatType.Att:
                        DM.GM.SkillTabAbilityRefresh(0);
                        break;

                    case HeroStatType.Hp:
                        DM.GM.SkillTabAbilityRefresh(1);
                        break;

                    case HeroStatType.Def:
                        DM.GM.SkillTabAbilityRefresh(2);
                        break;

                    case HeroStatType.KnifeAtt:
                        DM.GM.SkillTabAbilityRefresh(3);
                        break;

                    case HeroStatType.BigKnifeAtt:
                        DM.GM.SkillTabAbilityRefresh(4);
                        break;
                }

                // The effect spawns at the stat icon's world position, at a fixed scale of 50 on
                // each axis.
                EffectManager.instance.Play(EffectType.StatUpEffect, mAbilitySprite.transform.position, new Vector3(50.0f, 50.0f, 50.0f), 1.0f);
                // Counts one achievement step per successful click, whatever mLevelUpCount was.
                DM.AddAchievementCount(AchievementType.CharacterUpgrade, 1);
            }
            else
            {
                // An unaffordable click only plays a quieter click sound at volume 0.3.
                Singleton<HDSound>.Instance.PlaySound((int)SoundStatus.BtnClick4, 0.3f);
            }
        }
        else
        {
            DormeBex.PopupManager.instance.CreateToast("Max입니다.", false);
        }
    }

    /// <summary>
    /// The button is full white when the stored price is affordable and gold is non-zero, otherwise
    /// grey at 81/255 (about 0.32) per channel. Default, hover and pressed colours are all set, so
    /// the button's state colours cannot override the tint. It uses the price from the last
    /// Refresh, so Refresh must run first if the row or mode has changed.
    /// </summary>
    public void GoldCheckUpdate()
    {
        if (DataManager.instance.sGold.Value >= sUpgradeCost.Value && DM.sGold.Value != 0)
        {
            mUpgradeButton.color = new Color(1.0f, 1.0f, 1.0f);
            mUpgradeButtonObject.defaultColor = new Color(1.0f, 1.0f, 1.0f);
            mUpgradeButtonObject.hover = new Color(1.0f, 1.0f, 1.0f);
            mUpgradeButtonObject.pressed = new Color(1.0f, 1.0f, 1.0f);
        }
        else
        {
            mUpgradeButton.color = new Color(81/255.0f, 81/255.0f, 81/255.0f);
            mUpgradeButtonObject.defaultColor = new Color(81 / 255.0f, 81 / 255.0f, 81 / 255.0f);
            mUpgradeButtonObject.hover = new Color(81 / 255.0f, 81 / 255.0f, 81 / 255.0f);
            mUpgradeButtonObject.pressed = new Color(81 / 255.0f, 81 / 255.0f, 81 / 255.0f);
        }
    }
}
