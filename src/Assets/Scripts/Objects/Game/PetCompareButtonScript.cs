using UnityEngine;

/// 펫 비교 버튼: 누르고 있는 동안 펫 탭의 목록이 착용 펫과 비교된 능력치를 보인다.
public class PetCompareButtonScript : MonoBehaviour
{
    public PetTabScript mPet;

    void OnPress(bool flag)
    {
        mPet.Compare(flag);
    }
}
