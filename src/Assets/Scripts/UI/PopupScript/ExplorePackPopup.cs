/*
 * Shows a set of equipment items in one of several prebuilt layouts, chosen by item count. Setting
 * hides every layout, then shows and fills the one at index Count - 1: one item uses the first
 * layout, three items the third. The list must hold between one and ProductParents.Length entries.
 */
using DormeBex;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ExplorePackPopup : PopupBase
{
    public ExplorePackParent[] ProductParents;
    public GameObject MoreOkayButton;
    public GameObject AllOpenButton;

    public HDButton CloseButton;

    private DataManager DM;

    public bool OpenCelomonyEndFlag;

    public List<DefineStruct.EquipmentInfo> equipList;
    private StringBuilder sb;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();

        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);

        DM = DataManager.instance;

        // Hands DeleteMethod and OpenCelemony to the base class's delegate fields. OpenCelemony
        // sets OpenCelomonyEndFlag, which nothing here resets.
        DeleteDelegate = new CloseDelegate(DeleteMethod);
        OpenAfterDelegate = new OpenDelegate(OpenCelemony);

        if(CloseButton != null)
        {
            CloseButton.NoButtonFlag = true;
        }
        sb = new StringBuilder();
    }

    protected override void UpdatePopup()
    {

    }

    public void CloseGamblePopup()
    {
        DeleteMethod();
    }

    private void DeleteMethod()
    {
        ClosePopup();
    }

    private void OpenCelemony()
    {
        OpenCelomonyEndFlag = true;
    }

    public void Setting(List<DefineStruct.EquipmentInfo> list)
    {
        equipList = list;

        for(int i=0;i<ProductParents.Length; i++)
        {
            ProductParents[i].gameObject.SetActive(false);
        }

        ProductParents[equipList.Count -1].gameObject.SetActive(true);
        ProductParents[equipList.Count -1].Setting(this);
    }

    public void ClickAllOpen()
    {
        // Calls AllOpenProcess ten times on the active layout, found with the same Count - 1 index
        // Setting used.
        for(int i = 0; i <10; ++i)
        {
            ProductParents[equipList.Count - 1].AllOpenProcess();
        }
    }
}
