/*
 * Shows one conqueror hero's next evolution step and carries it out. Setting(index) reads the
 * hero's static info and saved progress from DataManager, caches them in cInfo and cData, and
 * fills the sprites and labels for the current and next step. ClickBuyEvolution then checks the
 * level requirement and rebirth-point cost of that step, spends the points, upgrades and saves.
 * After that it either redraws through Setting or shows a completion dialog whose callback closes
 * this popup. Setting must run before ClickBuyEvolution, because the click reads only the cached
 * cInfo, cData and mCharIndex.
 */
using HDTextLanguage;
using DormeBex;
using UnityEngine;

public class EvolutionPopup : PopupBase
{
    public HDLabel AbilityLabel;
    public HDLabel LevelLabel;
    public HDLabel PrevAbilityLabel;
    public HDLabel NextAbilityLabel;
    public HDLabel CostLabel;
    public GameObject LessLevelObject;

    public UISprite PrevCharSprite;
    public UISprite NextCharSprite;

    public HDButton CloseButton;

    public DataManager DM;

    /// <summary>
    /// Static per-hero info, holding the evolution cost and required hero level arrays, both
    /// indexed by the current evolution level.
    /// </summary>
    private DefineStruct.ConquerorInfo cInfo;
    /// <summary>
    /// Saved progress for the hero (current hero level, evolution level and type), filled by
    /// Setting.
    /// </summary>
    private DefineStruct.ConquerorData cData;

    /// <summary>
    /// Hero index given to Setting. The same value is cast to ConquerorType, used plus one as the
    /// first part of sprite names, and passed back to Setting after an upgrade.
    /// </summary>
    private int mCharIndex;


    /// <summary>
    /// Caches the tween and panel components that PopupBase animates, and looks up the direct child
    /// named "BackgroundPanel", which must exist or the .gameObject access throws.
    /// </summary>
    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
        m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();

        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);

        if (CloseButton != null)
            CloseButton.NoButtonFlag = true;

        DM = DataManager.instance;
    }

    protected override void StartPopup()
    {

    }

    protected override void EnablePopup()
    {

    }

    protected override void DisablePopup()
    {

    }

    protected override void UpdatePopup()
    {

    }

    protected override void LateUpdatePopup()
    {

    }

    /// <summary>
    /// Fills the popup for one hero. Sprite names are "hero-step", both one-based: CharIndex 2 at
    /// evolution level 0 gives "3-1" for the current image and "3-2" for the next.
    /// </summary>
    public void Setting(int CharIndex)
    {
        mCharIndex = CharIndex;

        cInfo = DM.mConquerorData.GetData(mCharIndex);
        cData = DM.m_vConquerorDataList[(DefineEnum.ConquerorType)CharIndex];

        PrevCharSprite.spriteName = string.Format("{0}-{1}", CharIndex + 1, cData.nConquerorEvolutionLevel + 1);
        NextCharSprite.spriteName = string.Format("{0}-{1}", CharIndex + 1, cData.nConquerorEvolutionLevel + 2);

        // Each hero type maps to its own RevivalAbilityText key, from 1 for VoodooPriests to 11
        // for Warrior, formatted with the value DataManager returns for that type and -1. A type
        // not listed leaves AbilityLabel unchanged.
        switch((DefineEnum.ConquerorType)mCharIndex)
        {
            case DefineEnum.ConquerorType.VoodooPriests:
                AbilityLabel.ForceText(string.Format(TextManager.instance.GetText("RevivalAbilityText1"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCharIndex, -1)));
                break;
            case DefineEnum.ConquerorType.Summoner:
                AbilityLabel.ForceText(string.Format(TextManager.instance.GetText("RevivalAbilityText2"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCharIndex, -1)));
                break;
            case DefineEnum.ConquerorType.Merchant:
                AbilityLabel.ForceText(string.Format(TextManager.instance.GetText("RevivalAbilityText3"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCharIndex, -1)));
                break;
            case DefineEnum.ConquerorType.ElfArcher:
                AbilityLabel.ForceText(string.Format(TextManager.instance.GetText("RevivalAbilityText4"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCharIndex, -1)));
                break;
            case DefineEnum.ConquerorType.Necromancer:
                AbilityLabel.ForceText(string.Format(TextManager.instance.GetText("RevivalAbilityText5"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCharIndex, -1)));
                break;
            case DefineEnum.ConquerorType.Knights:
                AbilityLabel.ForceText(string.Format(TextManager.instance.GetText("RevivalAbilityText6"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCharIndex, -1)));
                break;
            case DefineEnum.ConquerorType.Rogue:
                AbilityLabel.ForceText(string.Format(TextManager.instance.GetText("RevivalAbilityText7"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCharIndex, -1)));
                break;
            case DefineEnum.ConquerorType.Gunner:
                AbilityLabel.ForceText(string.Format(TextManager.instance.GetText("RevivalAbilityText8"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCharIndex, -1)));
                break;
            case DefineEnum.ConquerorType.Magician:
                AbilityLabel.ForceText(string.Format(TextManager.instance.GetText("RevivalAbilityText9"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCharIndex, -1)));
                break;
            case DefineEnum.ConquerorType.Angel:
                AbilityLabel.ForceText(string.Format(TextManager.instance.GetText("RevivalAbilityText10"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCharIndex, -1)));
                break;
            case DefineEnum.ConquerorType.Warrior:
                AbilityLabel.ForceText(string.Format(TextManager.instance.GetText("RevivalAbilityText11"), DM.GetConquerorAbility((DefineEnum.ConquerorType)mCharIndex, -1)));
                break;
        }

        // The step labels are filled only while the evolution level is a valid index into
        // ConquerorGradeUpValue; otherwise they keep their previous text. Prev and Next show the
        // grade-up values for this step and the one after, and the cost and required level come
        // from cInfo at the same index.
        if(cData.nConquerorEvolutionLevel < CommonHeader.ConquerorGradeUpValue.Length)
        {
            PrevAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("SubHeroPackageAbilityAccText"), CommonHeader.ConquerorGradeUpValue[cData.nConquerorEvolutionLevel]));
            NextAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("SubHeroPackageAbilityAccText"), CommonHeader.ConquerorGradeUpValue[cData.nConquerorEvolutionLevel + 1]));
            CostLabel.ForceText(string.Format(CommonHeader.GoldFormat, cInfo.nEvolutionCost[cData.nConquerorEvolutionLevel]));
            LevelLabel.ForceText(string.Format("Lv.{0}", cInfo.nEvolutionPossibleLevel[cData.nConquerorEvolutionLevel]));

            // The warning object is shown while the hero's current level is below the level this
            // step requires, e.g. level 40 against a requirement of 50.
            LessLevelObject.SetActive((cData.nConquerorNowLevel < cInfo.nEvolutionPossibleLevel[cData.nConquerorEvolutionLevel]));
        }
    }

    /// <summary>
    /// Both checks use the step index cached by Setting. Level is tested first, so a hero below the
    /// required level gets the level toast even when points are also short.
    /// </summary>
    public void ClickBuyEvolution()
    {
        if(cData.nConquerorNowLevel >= cInfo.nEvolutionPossibleLevel[cData.nConquerorEvolutionLevel])
        {
            Debug.Log("Level Up");
            if( DM.sRebirthPoint.Value >= cInfo.nEvolutionCost[cData.nConquerorEvolutionLevel])
            {
                // Points are taken before the upgrade, and the save comes after both, so the file
                // holds the spent points and the new evolution level together.
                DM.useRebirthPoint(cInfo.nEvolutionCost[cData.nConquerorEvolutionLevel]);

                DM.ConquerorEvolutionUpgrade(cData.eConquerorType, 1);

                DM.SaveDataFile();

                // Whether more steps remain is judged against the last index of
                // ConquerorGradeUpValue. Both branches refresh the revival tab and the hero's sub
                // skin, found through its display order.
                if (cData.nConquerorEvolutionLevel < CommonHeader.ConquerorGradeUpValue.Length - 1)
                {
                    // Re-reads info and data so the labels move on to the new step.
                    Setting(mCharIndex);
                    DM.GM.mRevivalTabObject.DataRefresh();
                    DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(mCharIndex)].ChangeSubSkin();
                }
                else
                {
                    DM.GM.mRevivalTabObject.DataRefresh();
                    DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(mCharIndex)].ChangeSubSkin();

                    // On the final step a confirmation dialog replaces the redraw, and its confirm
                    // callback is CompleteProcess.
                    SelectPopup NP = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
                    NP.Setting(TextManager.instance.GetText("EvolutionCompleteTitleText"), TextManager.instance.GetText("EvolutionCompleteCommentText"), true, CompleteProcess, null, true);
                } 
            }
            else
                PopupManager.instance.CreateToast(TextManager.instance.GetText("Common_RebirthStoneLack"), false);
        }
        else
            PopupManager.instance.CreateToast(TextManager.instance.GetText("ConquerorHeroLevelLack"), false);
    }

    private void CompleteProcess()
    {
        // Closes the dialog first, then this popup.
        PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
        ClosePopup();
    }

    public void ClickPackage()
    {

    }
}
