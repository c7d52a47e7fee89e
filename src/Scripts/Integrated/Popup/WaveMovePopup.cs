/*
 * Offers three ways to go back 10, 50 or 100 waves from the current wave in DataManager. Setting
 * writes the target wave on each button, showing "1 Wave" when the subtraction would drop below 1.
 * Each click applies the same lower limit to m_nNowWave, starts a normal game through DM.GM and
 * closes the popup. Setting and the click handlers use the same offsets, so the labels match the
 * moves.
 */
using UnityEngine;
using DefineEnum;
using HDBuf;
using LanviRex;
using HDLocalPush;
using HDModel;
using HDLookAtAndInvoke;
using JALRINIX.Patten;
using HDTextLanguage;
using DormeBex;

public class WaveMovePopup : PopupBase
{
    public HDLabel MoveLabel1;
    public HDLabel MoveLabel2;
    public HDLabel MoveLabel3;

    private DataManager DM;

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


    public void Setting()
    {
        // Example: at wave 35, the first label shows "25" and the other two show "1 Wave". Only
        // the limited case gets the " Wave" text; other labels show the bare number.
        if (DM.m_nNowWave - 10 < 1)
        {
            MoveLabel1.ForceText("1 Wave");
        }
        else
        {
            MoveLabel1.ForceText((DM.m_nNowWave - 10).ToString());
        }
        if (DM.m_nNowWave - 50 < 1)
        {
            MoveLabel2.ForceText("1 Wave");
        }
        else
        {
            MoveLabel2.ForceText((DM.m_nNowWave - 50).ToString());
        }
        if (DM.m_nNowWave - 100 < 1)
        {
            MoveLabel3.ForceText("1 Wave");
        }
        else
        {
            MoveLabel3.ForceText((DM.m_nNowWave - 100).ToString());
        }
    }

    protected override void StartPopup()
    {
        // The popup panel is given sorting order 2 when the popup starts.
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

    public void ClickMove1()
    {
        // The wave never goes below 1: wave 8 becomes 1, and wave 60 becomes 50. The wave is
        // changed before ClickNormalGameStart, so the game starts from the new wave.
        if (DM.m_nNowWave - 10 < 1)
        {
            DM.m_nNowWave = 1;
        }
        else
        {
            DM.m_nNowWave = DM.m_nNowWave - 10;
        }
        DM.GM.ClickNormalGameStart();
        ClosePopup();
    }

    public void ClickMove2()
    {

        if (DM.m_nNowWave - 50 < 1)
        {
            DM.m_nNowWave = 1;
        }
        else
        {
            DM.m_nNowWave = DM.m_nNowWave - 50;
        }

        DM.GM.ClickNormalGameStart();
        ClosePopup();
    }
    public void ClickMove3()
    {
        if (DM.m_nNowWave - 100 < 1)
        {
            DM.m_nNowWave = 1;
        }
        else
        {
            DM.m_nNowWave = DM.m_nNowWave - 100;
        }

        DM.GM.ClickNormalGameStart();
        ClosePopup();
    }
}
