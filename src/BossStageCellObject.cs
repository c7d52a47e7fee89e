/*
 * Shows one row of the boss stage list: its title, boss sprite, lock state and earned stars, and
 * handles entering that stage. The popup that owns it reuses the object for different rows by
 * calling Next or Prev with a new row index, and each call re-reads DataManager through Refresh.
 * Row 0 is the newest stage, so rows count down from vWorldBossStageData.Count.
 */
using UnityEngine;

public class BossStageCellObject : MonoBehaviour
{
    public HDLabel TitleLabel;
    public UIWidget MonsterRect;
    public UISprite MonsterSprite;

    public GameObject OpenParent;
    public GameObject LockParent;

    public GameObject QuestionMark;
    public UISprite[] StartObjects;
    public HDLabel TicketLabel;


    public HDLabel WaveLockLabel;
    public HDLabel BossLockLabel;
    public int mStageIndex = 0;

    public Transform CellTrans;
    public int mCellIndex = 0;

    System.Text.StringBuilder sb;

    /// <summary>
    /// Sets the ticket cost label once as a negative amount, for example "-1", then draws the row.
    /// </summary>
    public void Init(int CellIndex)
    {
        mCellIndex = CellIndex;

        TicketLabel.ForceText(string.Format("-{0}",CommonHeader.WorldBossUseTicket));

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

    /// <summary>
    /// Maps the row to stage data index Count - 1 - mCellIndex and shows Count - mCellIndex as the
    /// title; with 5 stages, row 0 uses index 4 and title 5. Only row 0 can be locked, and it opens
    /// when the stage's nWaveLimit is at or below sBestWave.
    /// </summary>
    void Refresh()
    {
        if (sb == null)
            sb = new System.Text.StringBuilder();      

        TitleLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("BossStageCell_TitleText"), DataManager.instance.vWorldBossStageData.Count - mCellIndex));

        if (mCellIndex == 0)
        {
            if (DataManager.instance.mWorldBossData.GetData(DataManager.instance.vWorldBossStageData.Count - 1 - mCellIndex).nWaveLimit <= DataManager.instance.sBestWave.Value)
            {
                OpenParent.SetActive(true);
                LockParent.SetActive(false);

                // All three stars are reset to the empty sprite before filling, because a reused
                // cell may still show stars from its previous row; the stored star count must not
                // exceed the StartObjects length.
                for (int i = 0; i < 3; i++)
                {
                    StartObjects[i].spriteName = "ui_boss_2";
                }

                for (int i = 0; i < DataManager.instance.vWorldBossStageData[DataManager.instance.vWorldBossStageData.Count - 1 - mCellIndex]; i++)
                {
                    StartObjects[i].spriteName = "ui_boss_3";
                }

                MonsterSprite.color = new Color(1f, 1f, 1f);
                QuestionMark.SetActive(false);

            }
            else
            {
                OpenParent.SetActive(false);
                LockParent.SetActive(true);

                WaveLockLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("BossLockText"), DataManager.instance.mWorldBossData.GetData(DataManager.instance.vWorldBossStageData.Count - 1 - mCellIndex).nWaveLimit));

                for (int i = 0; i < 3; i++)
                {
                    StartObjects[i].spriteName = "ui_boss_2";
                }

                // A locked boss is tinted black and covered by the question mark.
                MonsterSprite.color = new Color(0f, 0f, 0f);
                QuestionMark.SetActive(true);

            }
        }
        else
        {
            OpenParent.SetActive(true);
            LockParent.SetActive(false);

            for (int i = 0; i < 3; i++)
            {
                StartObjects[i].spriteName = "ui_boss_2";
            }

            for (int i = 0; i < DataManager.instance.vWorldBossStageData[DataManager.instance.vWorldBossStageData.Count - 1 - mCellIndex]; i++)
            {
                StartObjects[i].spriteName = "ui_boss_3";
            }

            MonsterSprite.color = new Color(1f, 1f, 1f);
            QuestionMark.SetActive(false);
        }

        // Boss art repeats every ten stages: data index 12 gives (12 % 10) + 1 = "bossSprite3".
        MonsterSprite.spriteName = string.Format("bossSprite{0}", (((DataManager.instance.vWorldBossStageData.Count -1) - mCellIndex) % 10) + 1);

        HDModel.HDUtil.PerfectRectSetting(MonsterRect, MonsterSprite, 0f, DefineEnum.PerfectSizeType.Height);

    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Only stores the stage number; Refresh does not read mStageIndex.
    /// </summary>
    public void StageSetting(int Stage, bool Lockflag)
    {
        mStageIndex = Stage;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Checks the ticket balance against WorldBossUseTicket and, if enough, starts the stage whose
    /// number matches the title, backs up skill info with true and closes every popup; otherwise it
    /// only shows a toast. The ticket itself is spent later, in the result popup.
    /// </summary>
    public void ClickEnterBossStage()
    {
        if (CommonHeader.WorldBossUseTicket <= DataManager.instance.sBossTicket.Value)
        {
            DataManager.instance.GoBossWave(DataManager.instance.vWorldBossStageData.Count - mCellIndex);
            DataManager.instance.BackupSkillInfo(true);
            DormeBex.PopupManager.instance.CloseAllPopup();
        }
        else
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("BossLessTicketText"), false);
    }
}
