/*
 * Shows magic stone store offers from DataManager.vMagicStoneStoreBuyCountList in a scroll view
 * that reuses a fixed pool of MagicStoneCell objects, scrolling the same way as the other store
 * tabs. ScrollInitialize sizes every cell and hides any of the first three offers whose buy count
 * is not zero by moving that cell out of the grid. It binds the remaining cells to their own index
 * and then lays out the grid again.
 */
using UnityEngine;

public class SubTabMagicStone : MonoBehaviour
{
    public Transform BackupCellParent = null;
    public Transform mScrollTrans = null;
    public UIPanel mScrollPanel = null;
    public UIScrollView mScrollView = null;
    public UIGrid mScrollGrid = null;
    public MagicStoneCell[] vCellList = null;

    int mCellNowIndex = 0;
    int mScrollRevision = 0;
    Vector2 mCellSize;

    int mListMaxValue = 0; 

    DataManager DM = null;

    void Awake()
    {
        DM = DataManager.instance;
    }

    // Use this for initialization
    void Start()
    {
        mCellNowIndex = 0;
        // Highest top index: offer count minus pool size.
        mListMaxValue = DataManager.instance.vMagicStoneStoreBuyCountList.Count - vCellList.Length;
        ScrollInitialize();
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Shifts forward past two cells of scroll beyond the top cell. Each moved cell drops by
        // pool size times cell height and loads the next unseen offer.
        if (mScrollTrans.localPosition.y > (mCellNowIndex + 2) * mCellSize.y && mListMaxValue > mCellNowIndex)
        {
            mScrollRevision = Mathf.CeilToInt((mScrollTrans.localPosition.y - (mCellNowIndex + 2) * mCellSize.y) / mCellSize.y);
            for (int i = 0; i < mScrollRevision; ++i)
            {
                if (mListMaxValue == mCellNowIndex) break;

                MagicStoneCell target = vCellList[mCellNowIndex % vCellList.Length];
                Vector3 pos = target.CellTrans.localPosition;
                pos.y -= (mCellSize.y * vCellList.Length);
                target.CellTrans.localPosition = pos;

                mCellNowIndex++;

                target.Next(mCellNowIndex + vCellList.Length - 1);
            }

            mScrollView.UpdateBounds();
            mScrollView.DisableSpring();

        }
        else if (mCellNowIndex > 0)
        {
            if (mScrollTrans.localPosition.y < (mCellNowIndex + 1) * mCellSize.y)
            {
                // Shifts back below one cell beyond the top cell. The bottom pooled cell moves
                // above and shows the offer just above the previous top.
                mScrollRevision = Mathf.CeilToInt(((mCellNowIndex + 1) * mCellSize.y - mScrollTrans.localPosition.y) / mCellSize.y);
                for (int i = 0; i < mScrollRevision; ++i)
                {
                    if (mCellNowIndex == 0) break;

                    MagicStoneCell target = vCellList[(mCellNowIndex + vCellList.Length - 1) % vCellList.Length];
                    Vector3 pos = target.CellTrans.localPosition;
                    pos.y += (mCellSize.y * vCellList.Length);
                    target.CellTrans.localPosition = pos;

                    mCellNowIndex--;

                    target.Prev(mCellNowIndex);
                }

                mScrollView.UpdateBounds();
                mScrollView.DisableSpring();
            }
        }
	}

    void ScrollInitialize()
    {
        float scale = DM.BottomSize.x / 720.0f;
        mCellSize = new Vector2(706 * scale, 158 * scale);
        mScrollGrid.cellWidth = mCellSize.x;
        mScrollGrid.cellHeight = mCellSize.y;

        for (int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].BackgroundWidget.width = (int)mCellSize.x;
            vCellList[i].BackgroundWidget.height = (int)mCellSize.y;

            // Only the first three cells can be hidden. A buy count of 0 shows the offer; any
            // other count hides the cell.
            if (i < 3)
            {
                if (DM.vMagicStoneStoreBuyCountList[i] == 0)
                {
                    vCellList[i].gameObject.SetActive(true);
                    vCellList[i].Init(i);
                }
                else
                {
                    vCellList[i].gameObject.SetActive(false);
                    // Moving the cell under BackupCellParent removes it from the grid's children,
                    // so Reposition closes the gap it leaves.
                    vCellList[i].gameObject.transform.parent = BackupCellParent;
                }
            }
            else
            {
                vCellList[i].gameObject.SetActive(true);
                vCellList[i].Init(i);
            }

            // Anchors and collider are updated for hidden cells too, so every cell carries the
            // current size.
            vCellList[i].BackgroundWidget.FixedUpdateAnchors();
            vCellList[i].BackgroundWidget.ResizeCollider();
        }
        mScrollGrid.Reposition();
        mScrollView.ResetPosition();
    }

    /// <summary>
    /// Rebuilds from the top and rechecks the buy counts of the first three offers.
    /// </summary>
    public void InfoRefresh()
    {
        mCellNowIndex = 0;
        ScrollInitialize();
    }
}
