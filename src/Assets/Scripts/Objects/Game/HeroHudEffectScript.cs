using UnityEngine;

/// 영웅 위의 데미지/회피 텍스트: 풀에서 다시 쓸 때 트윈을 처음부터 재생한다.
public class HeroHudEffectScript : MonoBehaviour
{
    public void Reset()
    {
        TweenAlpha ta = GetComponentInChildren<TweenAlpha>();
        ta.ResetToBeginning();
        ta.Play(true);

        TweenPosition tp = GetComponentInChildren<TweenPosition>();
        tp.ResetToBeginning();
        tp.Play(true);
    }
}
