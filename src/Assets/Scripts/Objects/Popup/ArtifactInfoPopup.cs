/*
 * Detail popup for one artifact. Setting casts an index to ArtifactType, reads that artifact's
 * static data and the player's level and ability value from DataManager, and fills in the name,
 * level, ability text and sprite.
 */
using UnityEngine;
using DormeBex;
using DefineEnum;
using DefineStruct;
using HDTextLanguage;

public class ArtifactInfoPopup : PopupBase
{
    public UISprite mMainSprite;
    public HDLabel mLevelLabel;
    public HDLabel mNameLabel;
    public HDLabel mAbilityLabel;

    DataManager DM = null;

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

        SetAppearAnimationType(PopupAnimationType.Scale1);

        DM = DataManager.instance;
    }

    public void Setting(int index)
    {
        // index must be a valid ArtifactType present in both mArtifactData and mArtifactDataList.
        ArtifactData data = DM.mArtifactData.GetData((ArtifactType)index);
        ArtifactInfo info = DM.mArtifactDataList[(ArtifactType)index];

        mNameLabel.ForceText(TextManager.instance.GetText(data.Name));

        // At level 0 the level label is hidden, though its text is still set.
        mLevelLabel.gameObject.SetActive(info.nLevel > 0);
        mLevelLabel.ForceText(string.Format("Lv.{0}", info.nLevel));

        // The ability text is a localized format string that takes the ability value as its {0}
        // argument.
        mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText(data.PlusComment), info.fAbilityValue));
        mMainSprite.spriteName = data.SpriteName;

        // An artifact at level 0 is drawn translucent; any other level is drawn at full colour.
        if (DM.mArtifactDataList[(ArtifactType)index].nLevel == 0)
            mMainSprite.color = new Color(1.0f, 1.0f, 1.0f, 0.2509804f);
        else
            mMainSprite.color = Color.white;
    }

    protected override void StartPopup()
    {
        // The sorting order is set to a fixed 2 when the popup starts.
        m_Panel.sortingOrder = 2;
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

    
}
