/*
 * Shows four consecutive artifacts in a scrolling list cell. Init, Next and Prev each store the
 * cell index and refresh every child ArtifactObject.
 */
using UnityEngine;

public class ArtifactCell : MonoBehaviour
{
    public ArtifactObject[] ArtifactObjects;
    public Transform CellTrans;

    public int mCellIndex;

    public void Init(int CellIndex)
    {
        mCellIndex = CellIndex;
        Refresh();
    }

    // 다음 Cell setting
    public void Next(int cellIndex)
    {
        mCellIndex = cellIndex;
        Refresh();
    }

    // 이전 Cell setting
    public void Prev(int cellIndex)
    {
        mCellIndex = cellIndex;
        Refresh();
    }

    // cell 내정보 refresh
    void Refresh()
    {
        for (int i = 0; i < ArtifactObjects.Length; i++)
        {
            // Child i gets index cellIndex * 4 + i, so cell 2 shows indexes 8 to 11.
            ArtifactObjects[i].Init((mCellIndex * 4) + i);
        }
    }
}
