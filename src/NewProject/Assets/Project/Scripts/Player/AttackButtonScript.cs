/*
 * Records the attack button's press state in DataManager and picks the touch state. Pressing
 * selects Attack unless heal is held. Releasing falls back to Heal while heal is held, otherwise
 * None.
 */
using UnityEngine;

public class AttackButtonScript : MonoBehaviour
{

	void OnPress(bool flag)
	{
        DataManager.instance.m_bAttackButtonFlag = flag;
		if (flag && !DataManager.instance.m_bHealButtonFlag)
		{
			DataManager.instance.m_bAttackButtonFlag = flag;
			DataManager.instance.m_eGameTouchState = DefineEnum.GameTouchState.Attack;
		}
		else if (flag == false)
		{
			DataManager.instance.m_bAttackButtonFlag = flag;

			if (DataManager.instance.m_bHealButtonFlag)
			{
				DataManager.instance.m_eGameTouchState = DefineEnum.GameTouchState.Heal;
			}
			else
			{
				DataManager.instance.m_eGameTouchState = DefineEnum.GameTouchState.None;
			}
		}
	}
}
