/*
 * Switches between the six store sub-tabs and keeps the black market notice in step. Each
 * ClickStore handler passes a fixed index to StoreProcess, which turns on the matching toggle,
 * records the index in SelectIndex and asks that sub-tab to rebuild. StoreRefresh later rebuilds
 * whichever tab SelectIndex names. The index order is magic stone 0, item 1, package 2, rebirth 3,
 * costume 4 and black market 5.
 */
using UnityEngine;

public class StoreTabScript : MonoBehaviour
{
    public UIPanel ScrollPanel = null;

    int width = 0;

    bool Initflag = false;
    public int SelectIndex = 0;
    public UIToggle[] StoreToggles = null;

    public SubTabMagicStone mSubTabMagicStone = null;
    public SubTabBlackMarket mSubTabBlackMarket = null;
    public SubTabItem mSubTabItem = null;
    public SubTabPackage mSubTabPackage = null;
    public SubTabCostume mSubTabCostume = null;
    public SubTabRebirth mSubTabRebirth = null;

    public GameObject NotiSprite = null;

    // Use this for initialization
	void Start ()
    {

	}

    /// <summary>
    /// Turns on the first toggle directly instead of going through StoreProcess, so no sub-tab
    /// rebuilds here; only the black market notice is updated.
    /// </summary>
    public void Setting()
    {
        StoreToggles[0].Set(true, true);
        mSubTabBlackMarket.NotiOnOffRefresh();
    }

    /// <summary>
    /// Indexes outside 0 to 5 match no case and do nothing.
    /// </summary>
    void StoreProcess(int index)
    {
        switch (index)
        { 
            case 0: 
                StoreToggles[index].Set(true, true);
                SelectIndex = index;
                mSubTabMagicStone.InfoRefresh();
                break;
            case 1:
                StoreToggles[index].Set(true, true);
                SelectIndex = index;
                mSubTabItem.InfoRefresh();
                break;
            case 2:
                StoreToggles[index].Set(true, true);
                SelectIndex = index;
                mSubTabPackage.InfoRefresh();
                break;
            case 3:
                StoreToggles[index].Set(true, true);
                SelectIndex = index;
                mSubTabRebirth.InfoRefresh();
                break;
            case 4:
                StoreToggles[index].Set(true, true);
                SelectIndex = index;
                mSubTabCostume.InfoRefresh();
                break;
            case 5:
                // The black market opens only from best wave 100. Below that, a toast appears and
                // the lock cover is shown, while the toggle and SelectIndex keep their earlier
                // values.
                if (DataManager.instance.sBestWave.Value < 100)
                {
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("WaveLockMessageText"), 100), false);
                    mSubTabBlackMarket.mLockObject.SetActive(true);
                    break;
                }
                StoreToggles[index].Set(true, true);
                SelectIndex = index;
                mSubTabBlackMarket.InfoRefresh();
                mSubTabBlackMarket.NotiOnOffRefresh();
                mSubTabBlackMarket.mLockObject.SetActive(false);
                break;
        }
    }

    public void ClickStore1()
    {
        StoreProcess(0);
    }

    public void ClickStore2()
    {
        StoreProcess(1);
    }

    public void ClickStore3()
    {
        StoreProcess(2);
    }

    public void ClickStore4()
    {
        StoreProcess(3);
    }

    public void ClickStore5()
    {
        StoreProcess(4);
    }

    public void ClickStore6()
    {
        StoreProcess(5);
    }

    /// <summary>
    /// Rebuilds the tab recorded in SelectIndex after outside changes. The black market notice is
    /// updated whichever tab is open.
    /// </summary>
    public void StoreRefresh()
    {
        switch (SelectIndex)
        { 
            case 0:
                mSubTabMagicStone.InfoRefresh();
                break;
            case 1:
                mSubTabItem.InfoRefresh();
                break;
            case 2:
                mSubTabPackage.InfoRefresh();
                break;
            case 3:
                mSubTabRebirth.InfoRefresh();
                break;
            case 4:
                mSubTabCostume.InfoRefresh();
                break;
            case 5:
                mSubTabBlackMarket.InfoRefresh();
                break;
        }
        mSubTabBlackMarket.NotiOnOffRefresh();
    }
}
