/*
 * Tracks the running tutorial type and, when one ends, marks its slot in
 * DataManager.m_bTutorialProgress. The instance is found in the scene or created on first use.
 */
using UnityEngine;

/// 튜토리얼 진행: 시작한 튜토리얼을 기억하고, 끝나면 DataManager.m_bTutorialProgress 에 완료를 남긴다.
public class TutorialManager : MonoBehaviour
{
    static TutorialManager _instance;

    public static TutorialManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TutorialManager>();
                if (_instance == null)
                    _instance = new GameObject("TutorialManager").AddComponent<TutorialManager>();
            }
            return _instance;
        }
    }

    // m_bTutorialProgress 의 칸 (Part2_1~2_3 은 한 칸, 웨이브 레벨업 안내는 8칸부터)
    static readonly int[] ProgressIndex = { 0, 1, 2, 2, 3, 4, 5, 6, 8, 9, 10, 11, 12 };

    public DefineEnum.TutorialType NowTutorialType = DefineEnum.TutorialType.NextStage;
    public DefineEnum.TutorialType CharacterUpgradeType = DefineEnum.TutorialType.NextStage;

    public void TutorialStart(DefineEnum.TutorialType type)
    {
        NowTutorialType = type;
    }

    public void TutorialEnd(DefineEnum.TutorialType type, bool bNextFlag)
    {
        // Maps the type value to a slot: type 3 writes slot 2 like type 2, slot 7 is never
        // written, and types past the table record nothing.
        if ((int)type < ProgressIndex.Length)
            DataManager.instance.m_bTutorialProgress[ProgressIndex[(int)type]] = true;

        // Ending a type that is not the current one leaves NowTutorialType as it is.
        if (NowTutorialType == type)
            NowTutorialType = DefineEnum.TutorialType.NextStage;
    }
}
