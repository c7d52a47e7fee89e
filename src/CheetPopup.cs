/*
 * Test popup whose buttons call GameManager debug handlers through DataManager.instance.GM to
 * reset the game, add money or reset waves.
 */
using UnityEngine;
using DormeBex;

public class CheetPopup : PopupBase
{
    public UILabel EquipmentMaterialLabel;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);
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
	/// Closes the popup after the reset handler runs.
	/// </summary>
	public void GameReset()
	{
        DataManager.instance.GM.GameInitButton();
        ClosePopup();        
	}

	public void GoldPlus()
	{
        DataManager.instance.GM.GameMoney1000Button();
	}


	/// <summary>
	/// Despite the method name, this calls GameWaveResetButton.
	/// </summary>
	public void MagicStonePlus()
	{
        DataManager.instance.GM.GameWaveResetButton();


	}

	public void AutoSkill()
	{

	}

	public void GaugeOnOff()
	{

	
	}
}
