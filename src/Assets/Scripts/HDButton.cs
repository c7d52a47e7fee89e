using UnityEngine;

//버튼 누름 소리: NoButtonFlag 는 소리 없는 버튼 (닫기 버튼은 팝업이 닫힐 때 소리를 낸다), PressClickFlag 는 누르고 있으면 계속 눌리는 버튼 표시
public class HDButton : MonoBehaviour
{
	public bool NoButtonFlag;
	public bool PressClickFlag;

	void OnClick()
	{
		if (!NoButtonFlag)
			HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound((int)DefineEnum.SoundType.ButtonClick);
	}
}
