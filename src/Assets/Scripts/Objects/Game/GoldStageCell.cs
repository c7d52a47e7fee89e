/*
 * Shows one gold dungeon stage's title, stars and ticket cost; Init, Next and Prev each set the
 * cell index and redraw.
 */
using UnityEngine;

/// 골드 던전 목록의 한 칸 (BossStageCellObject 와 같은 방식, 최신 스테이지가 맨 위).
public class GoldStageCell : MonoBehaviour
{
    public HDLabel TitleLabel;
    public UISprite[] StartObjects;
    public HDLabel TicketLabel;

    public Transform CellTrans;
    public int mCellIndex = 0;

    public void Init(int CellIndex)
    {
        mCellIndex = CellIndex;

        TicketLabel.ForceText(string.Format("-{0}", CommonHeader.GoldStageUseTicket));

        Refresh();
    }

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

    int StageIndex()
    {
        // Cell 0 shows the highest stage: with 10 records, cell 0 is stage 10 and cell 9 is stage
        // 1.
        return DataManager.instance.vGoldStageData.Count - mCellIndex;
    }

    void Refresh()
    {
        TitleLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("GoldStageCell_TitleText"), StageIndex()));

        for (int i = 0; i < StartObjects.Length; i++)
        {
            // Stars below the value stored under key StageIndex() - 1 use the lit sprite, the rest
            // the unlit one.
            StartObjects[i].spriteName = i < DataManager.instance.vGoldStageData[StageIndex() - 1] ? "ui_boss_3" : "ui_boss_2";
        }
    }

    public void ClickEnterGoldStage()
    {
        // The player enters only when tickets on hand are at least the cost; otherwise a toast
        // shows and nothing changes.
        if (CommonHeader.GoldStageUseTicket <= DataManager.instance.sGoldTicket.Value)
        {
            DataManager.instance.GoGoldWave(StageIndex());
            DataManager.instance.BackupSkillInfo(true);
            DormeBex.PopupManager.instance.CloseAllPopup();
        }
        else
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("GoldLessTicketText"), false);
    }
}
