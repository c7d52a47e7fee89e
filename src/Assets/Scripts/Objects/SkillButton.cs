using UnityEngine;

/// <summary>
///     <para>특정 스킬 버튼에대한 정보를 갖기위해 사용 하는 클래스 입니다. </para>
///     <para>MonoBehavier 를 상속 받았습니다.</para>
/// </summary>
public class SkillButton : MonoBehaviour
{
}
