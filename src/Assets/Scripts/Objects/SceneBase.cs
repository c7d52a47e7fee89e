using UnityEngine;

/// <summary>
///  <para>SceneObject 의 기반이 되는 base클래스 MonoBehavier 를 상속 받았으며 특정 Scene에 대한 이벤트 로직을 처리하기 위한 클래스 입니다. </para>
/// </summary>
public class SceneBase : MonoBehaviour
{
    /// <summary>
    /// Set only after Initialize() returns. Update() skips Process() until then.
    /// </summary>
    public bool mInitFlag = false;

    /// <summary>
    /// <para>Initialize() 함수를 호출 이후의 로직을 처리하기 위한 함수 입니다.</para>
    /// </summary>
    protected virtual void Process()
    {

    }

    /// <summary>
    /// <para>마무리 로직을 처리하기 위한 함수 입니다.</para>
    /// </summary>
    protected virtual void LateProcess()
    {

    }

    /// <summary>
    /// <para>초기화 로직 전에 호출 됩니다.</para>
    /// </summary>
    protected virtual void AwakeInitialize()
    {

    }

    /// <summary>
    /// <para>오브젝트가 활성화 될때 호출 됩니다.</para>
    /// </summary>
    protected virtual void EnableProcess()
    {

    }

    /// <summary>
    /// <para>오브젝트가 비활성화 될때 호출 됩니다.</para>
    /// </summary>
    protected virtual void DisableProcess()
    {

    }

    /// <summary>
    /// <para>초기화 하기 위한 함수 입니다.</para>
    /// </summary>
    protected virtual void Initialize()
    {

    }


    void Awake()
    {
        // Awake runs before OnEnable and Start, so AwakeInitialize() comes first. EnableProcess()
        // therefore runs before Initialize() on the first activation.
        AwakeInitialize();
    }

    void Start()
    {
        // 자식 클래스에서 초기화 함수 구축
        Initialize();

        mInitFlag = true;

    }

    /// <summary>
    /// <para>프레임의 마지막에서 호출 되는 로직, 마무리 로직 처리함수 LateProcess() 호출</para>
    /// </summary>
    void LateUpdate()
    {
        // Not gated by mInitFlag. This relies on Unity calling Start before the first LateUpdate.
        LateProcess();
    }

    /// <summary>
    /// <para>매 프레임 호출 되는 로직, Start()함수 호출이 한 이 후 호출 됩니다.</para>
    /// </summary>
    void Update()
    {
        if (!mInitFlag)
        {
            return;
        }

        Process();
    }

    /// <summary>
    /// <para>게임오브젝트가 활성화 될때 호출되는 로직, EnableProcess() 함수 호출</para>
    /// </summary>
    void OnEnable()
    {
        EnableProcess();
    }

    /// <summary>
    /// <para>게임오브젝트가 비활성화 될때 호출되는 로직, DisableProcess() 함수 호출</para>
    /// </summary>
    void OnDisable()
    {
        DisableProcess();
    }

}
