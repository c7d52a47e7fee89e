/*
 * Runs the character tab: a scrolling list of 14 stat rows drawn with a smaller pool of recycled
 * CharacterCellObject cells, plus toggle buttons that pick the global upgrade mode. Start sizes
 * and fills the pool. Update moves a cell from one end of the pool to the other whenever the
 * content scrolls past a row. The mode buttons store the mode in DataManager and refresh every
 * cell.
 */
using UnityEngine;

using DefineEnum;
using HD.Patten;
using HDTextLanguage;

public class CharacterTabScript : MonoBehaviour
{
    public UIWidget mBackground;

    public UIToggle[] CharacterStatUpButton;

    public Transform mScrollTrans;
    public UIPanel mScrollPanel;
    public UIScrollView mScrollView;
    public UIGrid mScrollGrid;

    /// <summary>
    /// Pool of cells. With n cells, cell k only ever shows rows k, k+n, k+2n and so on as it is
    /// recycled.
    /// </summary>
    public CharacterCellObject[] vCellList;

    /// <summary>
    /// Row shown by the topmost pooled cell; it ranges from 0 to mListMaxValue.
    /// </summary>
    private int mCellNowIndex;

    private int mScrollRevision;

    private Vector2 mCellSize;

    private int mListMaxValue;

    DataManager DM;

    void Awake()
    {
        DM = DataManager.instance;
    }

    // Use this for initialization
    void Start ()
    {
        // Largest top-row index. With 14 rows and a pool of 7 cells, this is 7, and at that point
        // rows 7 to 13 are shown.
        mListMaxValue = (14 - vCellList.Length);

        ScrollInitialize();
    }

    // Update is called once per frame
    void Update ()
    {
        //아래로 내리기 갱신
        if (mScrollTrans.localPosition.y > (mCellNowIndex + 2) * mCellSize.y)
        {
            // Moving down triggers two cell heights past the top row, while moving up triggers at
            // one. This leaves a one-row band where neither fires, so cells do not flip back and
            // forth every frame.
            if (mListMaxValue > mCellNowIndex)
            {
                // Number of rows scrolled past the threshold. For example, with cell height 128,
                // top row 0 and content y of 300, this is ceil((300 - 256) / 128) = 1.
                mScrollRevision = Mathf.CeilToInt((mScrollTrans.localPosition.y -
                    ((float)(mCellNowIndex + 2) * mCellSize.y)) / mCellSize.y);

                for (int i = 0; i < mScrollRevision; i++)
                {
                    if (mListMaxValue == mCellNowIndex)
                    {
                        break;
                    }

                    // The cell holding the top row drops n heights below the pool and takes the
                    // row just under the old bottom row.
                    CharacterCellObject tempCell = vCellList[mCellNowIndex % vCellList.Length];
                    Vector3 pos1 = tempCell.CellTrans.localPosition;
                    pos1.y -= mCellSize.y * (float)vCellList.Length;
                    tempCell.CellTrans.localPosition = pos1;

                    mCellNowIndex++;
                    tempCell.Next(mCellNowIndex + vCellList.Length - 1);
                }

                // Moving cells changes the content bounds. Refreshing the bounds and disabling the
                // spring keeps the scroll view from pulling the content back.
                mScrollView.UpdateBounds();
                mScrollView.DisableSpring();
            }
        }
        //위로 올리기
        else if (mCellNowIndex > 0)
        {
            if (mScrollTrans.localPosition.y < ((mCellNowIndex + 1) * mCellSize.y))
            {
                mScrollRevision = Mathf.CeilToInt(((mCellNowIndex + 1) * mCellSize.y - mScrollTrans.localPosition.y) / mCellSize.y);

                for (int i = 0; i < mScrollRevision; i++)
                {
                    if (mCellNowIndex == 0)
                    {
                        break;
                    }

                    // Reverse step: the cell holding the bottom row, at slot (top + n - 1) mod n,
                    // moves n heights up and takes the new top row.
                    CharacterCellObject tempCell = vCellList[(mCellNowIndex + vCellList.Length - 1) % vCellList.Length];
                    Vector3 pos1 = tempCell.CellTrans.localPosition;
                    pos1.y += mCellSize.y * (float)vCellList.Length;
                    tempCell.CellTrans.localPosition = pos1;

                    mCellNowIndex--;
                    tempCell.Prev(mCellNowIndex);
                }

                mScrollView.UpdateBounds();
                mScrollView.DisableSpring();
            }
        }
    }

    private void ScrollInitialize()
    {
        // Cells are designed at 706x128 for a bottom area 720 wide and scale with its real width.
        // For example, a width of 1080 gives a scale of 1.5 and cells of 1059x192. The int casts
        // when setting widget sizes truncate any fraction.
        float scaleRate = DM.BottomSize.x / 720.0f;
        mCellSize = new Vector2(706 * scaleRate, 128 * scaleRate);

        mScrollGrid.cellWidth = mCellSize.x;
        mScrollGrid.cellHeight = mCellSize.y;

        for (int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].GetComponent<UIWidget>().width = (int)mCellSize.x;
            vCellList[i].GetComponent<UIWidget>().height = (int)mCellSize.y;
            vCellList[i].gameObject.SetActive(true);

            // Each pooled cell starts on the row equal to its slot.
            vCellList[i].Init(i);
            vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
        }

        mScrollGrid.Reposition();

        mScrollView.ResetPosition();
    }

    private void SelectUpType(CharStatUpType eType)
    {
        Singleton<HDModel.HDSound>.Instance.PlaySound((int)SoundStatus.BtnClick3, 0.8f);

        DataManager.instance.mCharStatUpType = eType;
        // The toggle array must follow CharStatUpType's numeric order, because the enum value is
        // used as the index.
        CharacterStatUpButton[(int)eType].Set(true, true);

        for (int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].Refresh();
        }
    }

    /// <summary>
    /// Resets the mode to Up1 without the click sound; toggle 0 must therefore be the Up1 button.
    /// </summary>
    public void FirstSetting()
    {
        DataManager.instance.mCharStatUpType = CharStatUpType.Up1;
        CharacterStatUpButton[0].Set(true, true);

        for (int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].Refresh();
        }
    }

    public void Up1()
    {
        SelectUpType(CharStatUpType.Up1);
    }

    public void Up10()
    {
        SelectUpType(CharStatUpType.Up10);
    }

    public void Up50()
    {
        SelectUpType(CharStatUpType.Up50);
    }

    public void Up100()
    {
        SelectUpType(CharStatUpType.Up100);
    }

    public void UpMax()
    {
        SelectUpType(CharStatUpType.UpMax);
    }

    public void UpgradePossibleRefresh()
    {
        for (int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].Refresh();
        }
    }
}
