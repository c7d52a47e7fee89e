/*
 * Moves the text each frame by the parent's x movement since the previous frame, converted with
 * Util.UbpToUsp; y movement is ignored.
 */
using UnityEngine;

/// 몬스터 위의 데미지 텍스트: 대상 몬스터가 밀려나는 만큼 따라 움직인다.
public class HudEffectScript : MonoBehaviour
{
    public TweenAlpha TA;
    public TweenPosition TP;

    Transform mParent;
    Vector3 mParentBackupPos;

    void Awake()
    {
        TA = GetComponentInChildren<TweenAlpha>();
        TP = GetComponentInChildren<TweenPosition>();
    }

    public void SetParentObject(GameObject parent)
    {
        mParent = parent.transform;
        // Baseline for the first frame's movement; SetParentObject must run before following
        // starts.
        mParentBackupPos = mParent.position;
    }

    void Update()
    {
        if (mParent == null || !mParent.gameObject.activeSelf)
            return;

        transform.localPosition += Util.instance.UbpToUsp(new Vector3(mParent.position.x - mParentBackupPos.x, 0, 0));
        mParentBackupPos = mParent.position;
    }
}
