using UnityEngine;

public class SkillTabScript : MonoBehaviour
{
    /// <summary>
    /// 백그라운드 위젯(아웃라인 말고 그림 있는)
    /// </summary>
    public UIWidget mBackground;

    /// <summary>
    /// 스크롤 스킬
    /// </summary>
    public Transform mScrollTrans;

    /// <summary>
    /// 스킬 스크롤 패널
    /// </summary>
    public UIPanel mScrollPanel;

    /// <summary>
    /// 스킬 스크롤 뷰
    /// </summary>
    public UIScrollView mScrollView;

    /// <summary>
    /// 스킬 스크롤 그리드
    /// </summary>
    public UIGrid mScrollGrid;

    /// <summary>
    /// 스킬 셀 스크립트
    /// </summary>
    public SkillCellObject[] vCellList;

    /// <summary>
    /// 현재 오브젝트의 배열 위칫값
    /// </summary>
    int mCellNowIndex;

    /// <summary>
    /// 스크롤이 움직인 정도(int형)
    /// </summary>
    int mScrollRevision;

    /// <summary>
    /// 셀 크기
    /// </summary>
    Vector2 mCellSize;

    /// <summary>
    /// 오브젝트 배열 인덱스의 최대값
    /// </summary>
    int mListMaxValue;

    DataManager DM;

    private void Awake()
    {
        DM = DataManager.instance;
    }

    void Start()
    {
        // Ten skills, the range NowAbilitySetting handles, scroll through the pool. With 5 cells
        // the top index stops at 5 and the pool then shows skills 5 to 9.
        mListMaxValue = 10 - vCellList.Length;
        ScrollInitialize();
    }

    /// <summary>
    /// 업데이트 시 진행
    /// </summary>
    void Update()
    {
        //아래로 스크롤 시
        if (mScrollTrans.localPosition.y > (mCellNowIndex + 2) * mCellSize.y && mListMaxValue > mCellNowIndex)
        {
            // Whole cells passed beyond the downward threshold, rounded up. 172-high cells at
            // index 0 and y 400 give ceil(56 / 172) = 1.
            mScrollRevision = Mathf.CeilToInt((mScrollTrans.localPosition.y - (mCellNowIndex + 2) * mCellSize.y) / mCellSize.y);

            for (int i = 0; i < mScrollRevision; i++)
            {
                //스킬 아이템의 마지막값일 시 탈출
                if (mListMaxValue == mCellNowIndex) break;

                //가장 상위 위치의 아이템값을 가져옴
                SkillCellObject nT = vCellList[(mCellNowIndex) % vCellList.Length];

                //가장 상위 위치의 아이템 값을 가장 하위 이템 값으로 변경함
                Vector3 localPos = nT.CellTrans.localPosition;
                localPos.y -= mCellSize.y * vCellList.Length;
                nT.CellTrans.localPosition = localPos;

                //기존 스킬 오브젝트에 인덱스를 현재 스킬 오브젝트의 다음 인덱스로 변경함
                mCellNowIndex++;
                // The recycled top cell now shows the last visible skill, index + pool size - 1
                // after the increment.
                nT.Next(mCellNowIndex + vCellList.Length - 1);

            }
            //스킬 아이템들 업데이트
            mScrollView.UpdateBounds();

            //업데이트 효과로 인해 발생하는 스킬 스크롤 바운스 없앰 '출렁'
            mScrollView.DisableSpring();
        }
        //위로 스크롤 시
        //맨 하위 셀이 최소 셀위치보다 크면 나옴
        else if (mCellNowIndex > 0)
        {
            //스크롤 좌표가 커넌인텍스의 웨이크 만큼 올라왔을 때 발동
            if (mScrollTrans.localPosition.y < (mCellNowIndex + 1) * mCellSize.y)
            {
                //스크롤 좌표 / 커넌인덱스 (셀수)
                mScrollRevision = Mathf.CeilToInt(((mCellNowIndex + 1) * mCellSize.y - mScrollTrans.localPosition.y) / mCellSize.y);

                // The upward threshold is one cell below the downward one, so positions between
                // them recycle nothing.
                for (int i = 0; i < mScrollRevision; i++)
                {
                    //스킬 리스트가 최하위 값일 시 탈출
                    if (mCellNowIndex == 0) break;

                    //위칫값 - 1 / 스킬 개수를 기준으로 스킬 오브젝트를 가져옴
                    SkillCellObject nT = vCellList[((mCellNowIndex + (vCellList.Length - 1)) % vCellList.Length)];

                    //스킬 오브젝트 위칫값에 스킬 증가 크기를 더해줌
                    Vector3 localPos = nT.CellTrans.localPosition;
                    // The cell taken is the bottom one, (index - 1) mod pool size. It moves up one
                    // pool height and shows the new top skill.
                    localPos.y += mCellSize.y * vCellList.Length;
                    nT.CellTrans.localPosition = localPos;

                    //스킬 커넌 인텍스 감소
                    mCellNowIndex--;
                    nT.Prev(mCellNowIndex);
                }
                //스킬 셀 업데이트
                mScrollView.UpdateBounds();
                //업데이트 효과로 인해 발생하는 스킬 스크롤 바운스 없앰 '출렁'
                mScrollView.DisableSpring();
            }
        }

    }
    /// <summary>
    /// 스크롤 초기화
    /// </summary>
    void ScrollInitialize()
    {
        float CellAverageScale = DM.BottomSize.x / 720f;

        // Reference size is 706 by 172 at 720 wide. At 1440 wide the scale is 2 and cells are 1412
        // by 344.
        mCellSize = new Vector2(706f*CellAverageScale, 172f* CellAverageScale);

        //그리드 크기 조정
        mScrollGrid.cellWidth = mCellSize.x;
        mScrollGrid.cellHeight = mCellSize.y;

        //셀 배열 값에 따른 값 부여(초기화)
        for (int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].GetComponent<UIWidget>().width = (int)mCellSize.x;
            vCellList[i].GetComponent<UIWidget>().height = (int)mCellSize.y;
            // Activating an inactive cell runs its Awake, which sets DM, before Init calls
            // Refresh.
            vCellList[i].gameObject.SetActive(true);
            vCellList[i].Init(i);
            vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
        }
        //그리드 업데이트
        mScrollGrid.Reposition();
        //스크롤 뷰 초기화
        mScrollView.ResetPosition();
    }

    public void Refresh()
    {
        for (int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].Refresh();
        }
    }
}
