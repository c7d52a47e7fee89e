/*
 * Shows a rune popup that slides in from the left and fills its three labels with localized text.
 * It stacks the cells held in CellObjectList down a scrolling panel. CreateInit places the cell
 * panel one depth and twenty render-queue slots above the popup's own panel, so the cells draw
 * over it. InitializePopup then resets the scroll view before the cells are restacked, so the
 * layout starts from the top.
 */
using UnityEngine;
using System.Collections.Generic;
using DefineEnum;
using HDBuf;
using LanviRex;
using HDLocalPush;
using HDModel;
using HDLookAtAndInvoke;
using JALRINIX.Patten;
using HDTextLanguage;
using DormeBex;

public class RunePopup : PopupBase
{

    public UILabel TitleLabel;
    public UILabel TextLabel;
    public UILabel AbilityLabel;
    public UIPanel CellPanel;
    public GameObject CellObject;
    private List<GameObject> CellObjectList = new List<GameObject>();
    public FairyType eFairyType;
    public UILabel[] RuneValueLabel;
    private int[] RuneValue = new int[5];
    private string formatString = "x{0}";

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;

        SetAppearAnimationType(PopupAnimationType.Left);
        TextManager.instance.SetFont(TitleLabel);
        TextManager.instance.SetFont(TextLabel);
        TextManager.instance.SetFont(AbilityLabel);
        
        TitleLabel.text = TextManager.instance.GetText("RunePopupTitleText");
        TextLabel.text = TextManager.instance.GetText("RunePopupTitleText");
        AbilityLabel.text = TextManager.instance.GetText("RunePopupLittleText");

        // The scroll position is reset before the cells are restacked, so the new layout is
        // measured from the scroll view's starting position.
        CellPanel.GetComponent<UIScrollView>().ResetPosition();
        CellRePosition();
        CellPanel.sortingOrder = 1;
    }

    protected override void CreateInit()
    {
        // The offsets are relative to this popup's own UIPanel, so the cell panel always stays
        // just above it, whatever depth the popup was given.
        CellPanel.depth = GetComponent<UIPanel>().depth + 1;
        CellPanel.startingRenderQueue = GetComponent<UIPanel>().startingRenderQueue + 20;
        transform.localPosition = new Vector3(transform.localPosition.x, -287, 0);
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
        DataUpdate();
    }

    protected override void LateUpdatePopup()
    {
    }

    public void DataUpdate()
    {

    }

    private void CellRePosition()
    {

        // The loop starts at index 1 because the first cell keeps its own position and anchors the
        // stack. Each later cell's centre is set half the previous height plus half its own height
        // plus 8 below the previous centre, leaving an 8-unit gap. Example: a previous cell at y=0
        // with height 100 and a current cell of height 60 gives 0 - 50 - (30 + 8) = -88.
        for (int i = 1; i < CellObjectList.Count; i++)
        {
            CellObjectList[i].transform.localPosition = new Vector3(0
                , CellObjectList[i - 1].transform.localPosition.y - (CellObjectList[i - 1].GetComponent<UIWidget>().height * 0.5f)
                - ((CellObjectList[i].GetComponent<UIWidget>().height * 0.5f) + 8.0f), 0);
        }

    }
}
