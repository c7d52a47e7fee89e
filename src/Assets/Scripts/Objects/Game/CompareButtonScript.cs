using UnityEngine;

/// 장비 비교 버튼: 누르고 있는 동안 장비 탭의 목록이 착용 장비와 비교된 능력치를 보인다.
public class CompareButtonScript : MonoBehaviour
{
    public EquipCharacterScript mEquip;

    void OnPress(bool flag)
    {
        mEquip.Compare(flag);
    }
}
