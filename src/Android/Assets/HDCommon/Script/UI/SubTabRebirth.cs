/*
 * Lists the conquerors that are not fully reborn in a recycled scroll view. A fixed pool of
 * RebirthCell objects moves from one end to the other as the view scrolls, and each cell receives
 * both its data index and the conqueror type at that index. Start and InfoRefresh rebuild the
 * filtered list, set the recycling limit and call ScrollInitialize. ScrollInitialize sizes the
 * cells to the screen width and shows only as many cells as there are conquerors. Update moves
 * mCellNowIndex, the data index of the top cell, as cells are recycled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 환생.
/// </summary>
public class SubTabRebirth : MonoBehaviour
{
	/// <summary>스크롤 트랜스폼.</summary>
	public Transform mScrollTrans;
	/// <summary>스크롤 판넬.</summary>
	public UIPanel mScrollPanel;
	/// <summary>스크롤 뷰.</summary>
	public UIScrollView mScrollView;
	/// <summary>스크롤 그리드.</summary>
	public UIGrid mScrollGrid;
	/// <summary>스크롤 영역 리스트.</summary>
	public RebirthCell[] vCellList;
	/// <summary>게임오브젝트가 초기화 되는 인덱스.</summary>
	private int mCellNowIndex;
	/// <summary>스크롤 변경 대상 숫자.</summary>
	private int mScrollRevision;
	/// <summary>셀 크기.</summary>
	private Vector2 mCellSize;
	/// <summary>정복자 총 개수.</summary>
	private int mListMaxValue;

	private DataManager DM;
	/// <summary>
	/// List of conquerors.
	/// </summary>
	private List<DefineEnum.ConquerorType> vConquerorList;
	/// <summary>
	/// Awake.
	/// </summary>
	void Awake()
	{
		DM = DataManager.instance;
		vConquerorList = new List<DefineEnum.ConquerorType>();
	}

	/// <summary>
	/// Start.
	/// </summary>
	void Start()
	{
		mCellNowIndex = 0;
		
		//환생 완료 되지 않은 정복자만 리스트에 추가.
		vConquerorList.Clear();
		// Positions 0 to Count-1 are cast to ConquerorType to index the data. A conqueror stays in
		// the list when its evolution level is below 4.
		for (int i = 0; i < DM.m_vConquerorDataList.Count; i++)
		{
			if (DM.m_vConquerorDataList [(DefineEnum.ConquerorType)i].nConquerorEvolutionLevel < 4)
			{
				vConquerorList.Add((DefineEnum.ConquerorType)i);
			}
		}

		// Example: 3 listed conquerors with 5 pool cells give -2, so forward recycling never
		// starts and cells 3 and 4 stay hidden.
		mListMaxValue = vConquerorList.Count - vCellList.Length;

		ScrollInitialize();
	}

	/// <summary>
	/// Update.
	/// </summary>
	void Update()
	{
		// The forward threshold sits one cell beyond the backward one at the branch below, so
		// small movements near a boundary do not move a cell back and forth.
		if (mScrollTrans.localPosition.y > (mCellNowIndex + 2) * mCellSize.y && mListMaxValue > mCellNowIndex)
		{
			// Example: cells 178 high, index 0 and 5 pool cells give a threshold of 356. y = 600
			// gives ceil(244/178) = 2, so cells 0 and 1 move below and get data indexes 5 and 6
			// with their conquerors.
			mScrollRevision = Mathf.CeilToInt((mScrollTrans.localPosition.y - ((mCellNowIndex + 2) * mCellSize.y)) / mCellSize.y);
			for (int i = 0; i < mScrollRevision; i++)
			{
				if (mListMaxValue == mCellNowIndex)
				{
					break;
				}

				RebirthCell tempCell = vCellList[mCellNowIndex % vCellList.Length];
				Vector3 tempVector = tempCell.CellTrans.localPosition;
				tempVector.y = tempVector.y - (mCellSize.y * vCellList.Length);
				tempCell.CellTrans.localPosition = tempVector;
				mCellNowIndex++;
				// The index is at most mListMaxValue + length - 1, the last list entry, because
				// the loop stops once mCellNowIndex reaches mListMaxValue.
				tempCell.Next(mCellNowIndex + vCellList.Length - 1, vConquerorList[mCellNowIndex + vCellList.Length - 1]);
			}
			mScrollView.UpdateBounds();
			mScrollView.DisableSpring();
		}
		else if (mCellNowIndex > 0)
		{
			if (mScrollTrans.localPosition.y < (mCellNowIndex + 1) * mCellSize.y)
			{
				mScrollRevision = Mathf.CeilToInt((((mCellNowIndex + 1) * mCellSize.y) - mScrollTrans.localPosition.y) / mCellSize.y);
				for (int i = 0; i < mScrollRevision; i++)
				{
					if (mCellNowIndex == 0)
					{
						break;
					}

					// The cell holding the highest data index moves above the top and, after the
					// decrement, takes index mCellNowIndex.
					RebirthCell tempCell = vCellList[(mCellNowIndex + (vCellList.Length - 1)) % vCellList.Length];
					Vector3 tempVector = tempCell.CellTrans.localPosition;
					tempVector.y = tempVector.y + (mCellSize.y * vCellList.Length);
					tempCell.CellTrans.localPosition = tempVector;
					mCellNowIndex--;
					tempCell.Prev(mCellNowIndex, vConquerorList[mCellNowIndex]);
				}
				mScrollView.UpdateBounds();
				mScrollView.DisableSpring();
			}
		}
	}

	/// <summary>
	/// 스크롤뷰 초기화.
	/// </summary>
	private void ScrollInitialize()
	{
		float cell_scale = DM.BottomSize.x / 720;
		// Cells are 706 by 178 at a 720-wide layout, scaled by BottomSize.x.
		mCellSize = new Vector2(706 * cell_scale, 178 * cell_scale);
		mScrollGrid.cellWidth = mCellSize.x;
		mScrollGrid.cellHeight = mCellSize.y;

		for (int i = 0; i < vCellList.Length; ++i)
		{
			vCellList[i].BackgroundWidget.width = (int)mCellSize.x;
			vCellList[i].BackgroundWidget.height = (int)mCellSize.y;

			// A pool cell with no conqueror at its index is deactivated but stays in the grid.
			if (vConquerorList.Count > i)
			{
				vCellList[i].gameObject.SetActive(true);
				vCellList[i].Init(i, vConquerorList[i]);
			}
			else
			{
				vCellList[i].gameObject.SetActive(false);
			}
			vCellList[i].BackgroundWidget.FixedUpdateAnchors();
			vCellList[i].BackgroundWidget.ResizeCollider();
		}

		mScrollGrid.Reposition();
		mScrollView.ResetPosition();
	}

	/// <summary>
	/// 변경 된 정보를 갱신.
	/// </summary>
	public void InfoRefresh()
	{
		// Reset to the top so that ScrollInitialize fills the cells from data index 0 again.
		mCellNowIndex = 0;

		//환생 완료 되지 않은 정복자만 리스트에 추가.
		vConquerorList.Clear();
		for (int i = 0; i < DM.m_vConquerorDataList.Count; i++)
		{
			if (DM.m_vConquerorDataList [(DefineEnum.ConquerorType)i].nConquerorEvolutionLevel < 4)
			{
				vConquerorList.Add((DefineEnum.ConquerorType)i);
			}
		}

		mListMaxValue = vConquerorList.Count - vCellList.Length;

		ScrollInitialize();
	}
}
