/*
 * Shows ranking lists of six kinds in a scrolling list and the player's own rank, score and
 * percentile. Setting() and RightMenu() pick a ranking type. They either request fresh top rankers
 * from the server or reuse the cached list for that type. The server is only asked when the last
 * successful fetch is zero or older than CommonHeader.RankingRefreshLimitTime minutes.
 * TopRankerNetworkCallback parses the reply into vRankingDataList, stamps the fetch time on
 * DataManager and calls RefreshCellSetting, which fills the labels and calls ScrollInitialize.
 * UpdatePopup then recycles a fixed pool of RankingCell objects as the list scrolls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DormeBex;
using HDTextLanguage;
using HDModel;
using LitJson;
using LanviRex;
using HD.Patten;
using Stores;
using UnityEngine.Purchasing;

public class RankingPopup : PopupBase {

    DataManager DM;

    System.Text.StringBuilder stringBuilder;

    //랭킹이 갱신되어야 하는 부불이 있으면 true
    bool mRankingRefreshFlag = false;

    //랭킹의 종류
    public UIToggle[] RightMenuToggles;

    public HDLabel mMyRankingNumberLabel;
    public HDLabel mMyNameLabel;
    public HDLabel mMyFloorLabel;

    //닉네임 변경 팝업을 통해 변경을 했으면 true
    bool ChangeNickNamePopupFlag;

    //HDButton
    public HDButton CloseButton;

    //ScrollView
    public Transform mScrollTrans;
    public UIPanel mScrollPanel;
    public UIScrollView mScrollView;
    public UIGrid mScrollGrid;
    /// <summary>
    /// Fixed pool of cells reused for every row; its length N decides how far a cell jumps when it
    /// is recycled.
    /// </summary>
    public RankingCell[] vCellList;
    /// <summary>
    /// Data index shown by the topmost pooled cell; it runs from 0 up to mListMaxValue.
    /// </summary>
    int mCellNowIndex;
    /// <summary>
    /// How many cells must be recycled in the current frame, worked out from how far the scroll has
    /// moved.
    /// </summary>
    int mScrollRevision;
    Vector2 mCellSize;
    /// <summary>
    /// Row count minus pool size, which is the largest allowed mCellNowIndex; it is negative when
    /// there are fewer rows than cells, and then no recycling happens.
    /// </summary>
    int mListMaxValue;

    //TopRankingList
    public Dictionary<int, List<DefineStruct.RankingData>> vRankingDataList;

    protected override void InitializePopup () {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
        m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);

        DM = DataManager.instance;

        if (CloseButton != null) {
            CloseButton.NoButtonFlag = true;
        }
    }

    protected override void StartPopup () {
    }

    //ClosePopup() 이후, DeactivatePopup()되기 전에 실행됩니다.
    protected override void DisablePopup () {
    }

    protected override void EnablePopup () {
        // Puts the scroll panel one depth and ten render-queue slots above the popup, with the
        // same sorting order, so the cells draw over the popup's background.
        mScrollPanel.depth = m_Panel.depth + 1;
        mScrollPanel.startingRenderQueue = m_Panel.startingRenderQueue + 10;
        mScrollPanel.sortingOrder = m_Panel.sortingOrder;
    }

    protected override void UpdatePopup () {
        // Scrolling down past two cells beyond the current index moves cells from the top to the
        // bottom. With N=8, height 100, index 0 and y=250, ceil((250-200)/100)=1 cell is recycled.
        if(mScrollTrans.localPosition.y > (mCellNowIndex + 2) * mCellSize.y && mListMaxValue > mCellNowIndex) {
            mScrollRevision = Mathf.CeilToInt((mScrollTrans.localPosition.y - (mCellNowIndex + 2) * mCellSize.y) / mCellSize.y);
            for (int i = 0; i < mScrollRevision; i++) {
                // Stops at the last window so the pool never runs past the end of the data.
                if(mListMaxValue == mCellNowIndex) {
                    break;
                }

                RankingCell tempcell = vCellList[mCellNowIndex % vCellList.Length];
                Vector3 tempposition = tempcell.CellTrans.localPosition;

                // Moves the top cell down by the whole pool's height, to just below the last
                // pooled cell.
                tempposition.y = tempposition.y - mCellSize.y * vCellList.Length;
                tempcell.CellTrans.localPosition = tempposition;
                mCellNowIndex++;

                // After the increment, the moved cell shows row index+N-1; for example, index 1
                // with N=8 gives row 8.
                tempcell.Next(mCellNowIndex + vCellList.Length - 1);
            }

            // Bounds must be recalculated after cells move, and the spring is turned off so the
            // view does not snap back to the old bounds.
            mScrollView.UpdateBounds();
            mScrollView.DisableSpring();
        }
        else if(mCellNowIndex > 0) {
            // Scrolling up uses a threshold one cell lower than scrolling down, which leaves a
            // one-cell band where neither branch moves cells. With index 1 and y=150,
            // ceil((200-150)/100)=1 cell moves back.
            if (mScrollTrans.localPosition.y < (mCellNowIndex + 1) * mCellSize.y) {
                mScrollRevision = Mathf.CeilToInt(((mCellNowIndex + 1) * mCellSize.y - mScrollTrans.localPosition.y) / mCellSize.y);
                for (int i = 0; i < mScrollRevision; i++) {
                    if (mCellNowIndex == 0) {
                        break;
                    }

                    // Picks the pool slot for row index-1 (wrapping), which is the bottom cell of
                    // the current window.
                    RankingCell tempcell = vCellList[((mCellNowIndex + vCellList.Length) - 1) % vCellList.Length];
                    Vector3 tempposition = tempcell.CellTrans.localPosition;

                    tempposition.y = tempposition.y + mCellSize.y * vCellList.Length;
                    tempcell.CellTrans.localPosition = tempposition;
                    mCellNowIndex--;

                    tempcell.Prev(mCellNowIndex);
                }

                mScrollView.UpdateBounds();
                mScrollView.DisableSpring();
            }
        }
    }

    protected override void LateUpdatePopup () {
        //랭킹 팝업의 랭킹에 관한 세팅 
        if (ChangeNickNamePopupFlag && DormeBex.PopupManager.instance.GetTopDepthPopupType() == DefineEnum.PopupType.RankingPopup) {
            //팝업이 열리기 전에 닉네임의 변화가 있었다면 랭킹에 닉네임을 변경된 내용으로 업데이트
            //아래와 같이 return을 하지 않은 이유는 아래 3줄을 해당 프레임에 실행되도록 하기 위해서입니다.
            ChangeNickNamePopupFlag = false;
            
            //내 정보 패널에 닉네임이 변경됨을 알림
            mMyNameLabel.ForceText(DM.mNickName);

            //리스트에 있는 나의 정보 수정
            RefreshCellSetting();
        }
    }

    public void Refresh() {
    }

    public void Setting() {
        float WF = MainBackgroundSprite.width / 720.0f;

        //처음 팝업을 만들 때 딱 한번 실행되는 일반적인? Setting
        mRankingRefreshFlag = false;
        // Setting always opens on the Single ranking.
        DM.mNowRankingViewType = DefineEnum.RankingType.Single;
        // Creates the six empty per-type caches on first use.
        if (vRankingDataList == null) {
            vRankingDataList = new Dictionary<int, List<DefineStruct.RankingData>>();
            for (int i = 0; i < 6; i++) {
                vRankingDataList.Add(i, new List<DefineStruct.RankingData>());
            }

            // The stored value is the tick count of the last successful fetch for this type; zero
            // means it was never fetched.
            if (DM.vRankingRefreshLimitTime[(int)DM.mNowRankingViewType] == 0 || (HDTime.Time - new DateTime(DM.vRankingRefreshLimitTime[(int)DM.mNowRankingViewType])).TotalMinutes > CommonHeader.RankingRefreshLimitTime) {
                mRankingRefreshFlag = true;
            }
            else {
                mRankingRefreshFlag = false;
            }
        }
        else {
            if (DM.vRankingRefreshLimitTime[(int)DM.mNowRankingViewType] == 0 || (HDTime.Time - new DateTime(DM.vRankingRefreshLimitTime[(int)DM.mNowRankingViewType])).TotalMinutes > CommonHeader.RankingRefreshLimitTime) {
                mRankingRefreshFlag = true;
            }
            else {
                mRankingRefreshFlag = false;
            }
        }

        // Touch is blocked until the callback releases it with TouchBlock(false, false).
        // Formatting an enum writes its name, so the type parameter is sent as the name and not as
        // a number.
        if (mRankingRefreshFlag) {
            DM.TouchBlock(true, true);
            string sendString = string.Format("{0}?uuid={1}&locale={2}&type={3}", CommonHeader.rURL + "/rankers", DM.UniqueID, DM.mCountryCode, DM.mNowRankingViewType);
            NetworkManager.instance.DirectWeb_Request(sendString, TopRankerNetworkCallback);
        }
        else {
            // Within the time limit, the cached list is redrawn without contacting the server.
            RefreshCellSetting();
        }
    }

    //랭킹이 새로 갱신되지 않았고 갱신 가능한 리스트가 이미 존재할 때 ScrollView 세팅
    void ScrollInitialize() {
        float WF = DM.BottomSize.x / 720f;

        //ScrollView 관련 세팅
        mCellSize = new Vector2(600 * WF, 100 * WF);

        mScrollGrid.cellWidth = mCellSize.x;
        mScrollGrid.cellHeight = mCellSize.y;

        for(int i = 0 ; i < vCellList.Length ; i++) {
            vCellList[i].GetComponent<UIWidget>().width = (int)mCellSize.x;
            vCellList[i].GetComponent<UIWidget>().height = (int)mCellSize.y;
            // Only as many pooled cells as there are rows are switched on; each one is started at
            // its own row index.
            if (vRankingDataList[(int)DM.mNowRankingViewType].Count > i) {
                vCellList[i].gameObject.SetActive(true);
                vCellList[i].Init(i, vRankingDataList[(int)DM.mNowRankingViewType]);
            }
            else {
                vCellList[i].gameObject.SetActive(false);
            }

            vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
        }

        // The grid is laid out again and the scroll position reset so the pool starts at row 0,
        // matching mCellNowIndex = 0 set in RefreshCellSetting.
        mScrollGrid.Reposition();
        mScrollView.ResetPosition();
    }

    void TopRankerNetworkCallback(LanviRexCode netCode, string resultString) {
        // Touch is released first, so it comes back on every path, failures included.
        DM.TouchBlock(false, false);

        if (netCode == LanviRexCode.NetworkPoor || netCode == LanviRexCode.NotReachable) {
            PopupManager.instance.CreateToast("Network Error", false);
            return;
        }

        JsonData rawJson = JsonMapper.ToObject(resultString);

        if (!rawJson.Keys.Contains("result")) {
            PopupManager.instance.CreateToast("Network Error", false);
            return;
        }

        // A result of 0 means success; any other value shows a toast and keeps the cached list.
        int result = int.Parse(rawJson["result"].ToString());

        if (result == 0) {
            // A successful reply without "rankers" changes nothing and leaves the refresh time
            // unstamped, so the next visit asks again.
            if (rawJson.Keys.Contains("rankers")) {
                JsonData rankers = rawJson["rankers"];
                int rankerCount = rankers.Count;
                vRankingDataList[(int)DM.mNowRankingViewType].Clear();
                for (int i = 0; i < rankerCount; i++) {
                    DefineStruct.RankingData tempData = new DefineStruct.RankingData();

                    tempData.nRankingValue = int.Parse(rankers[i]["ranking"].ToString());
                    // A null nick is stored as "empty"; the other fields must be present and
                    // numeric or parsing throws.
                    tempData.strNickName = rankers[i]["nick"] != null ? rankers[i]["nick"].ToString() : "empty";
                    tempData.nScore = int.Parse(rankers[i]["score"].ToString());
                    tempData.strUUID = rankers[i]["uuid"].ToString();

                    vRankingDataList[(int)DM.mNowRankingViewType].Add(tempData);
                }

                if (vRankingDataList.Count > 1) {
                    // Rows are sorted ascending by server rank, so the best rank comes first.
                    vRankingDataList[(int)DM.mNowRankingViewType].Sort((DefineStruct.RankingData u1, DefineStruct.RankingData u2) => { return u1.nRankingValue.CompareTo(u2.nRankingValue); });
                }

                // Stamping the time here, only after a successful parse, is what starts the
                // refresh cooldown for this type.
                DM.vRankingRefreshLimitTime[(int)DM.mNowRankingViewType] = HDTime.Time.Ticks;
                RefreshCellSetting();
            }
        }

        else {
            PopupManager.instance.CreateToast("Network Error", false);
            return;
        }
    }

    //내 랭킹 셋팅에 필요한 함수
    int NetworkNowRanking() {
        // Returns the player's 1-based position in the fetched list, found by matching UUID; index
        // 2 gives 3.
        for (int i = 0; i < vRankingDataList[(int)DM.mNowRankingViewType].Count; i++) {
            if (vRankingDataList[(int)DM.mNowRankingViewType][i].strUUID.Equals(DM.UniqueID)) {
                return i + 1;
            }
        }

        // If the player is not in the top list, the rank stored in the player's ranking info is
        // used instead.
        return DM.mMyRankingInfo.vNowRankingList[DM.mNowRankingViewType];
    }

    //랭킹 라벨을 표시하는 함수에 필요한 함수
    void RefreshCellSetting () {
        float WF = MainBackgroundSprite.width / 720f;

        //갱신되어진 랭킹 내용과 씬 전환 전에 사용하던 랭킹 Toggle의 내용에 따라 달라지는 항목의 초기화
        int myRankingValue = NetworkNowRanking();

        // The scroll window restarts at the top, in step with ScrollInitialize resetting the
        // scroll view's position.
        mCellNowIndex = 0;
        RightMenuToggles[(int)DM.mNowRankingViewType].Set(true);

        switch (DM.mNowRankingViewType) {
            case DefineEnum.RankingType.Single:

                //랭킹 설정
                mMyNameLabel.ForceText(DM.mNickName);

                if (myRankingValue > 0) {
                    // The percentage uses the stored rank over the total user count, not
                    // myRankingValue; rank 50 of 1000 users gives 5.0.
                    mMyRankingNumberLabel.ForceText(string.Format(TextManager.instance.GetText("RankingText"), myRankingValue, (((float)DM.mMyRankingInfo.vNowRankingList[DM.mNowRankingViewType] / (float)DM.vRankingTotalUserList[DM.mNowRankingViewType]) * 100.0f)));
                    // Single shows its score with a thousands separator and a WAVE suffix, so
                    // 12345 becomes "12,345WAVE".
                    mMyFloorLabel.ForceText(string.Format("{0:#,##0}WAVE", DM.mMyRankingInfo.vScoreList[DM.mNowRankingViewType]));
                }
                else {
                    mMyRankingNumberLabel.ForceText(TextManager.instance.GetText("MyRankingEmptyText"));
                    mMyFloorLabel.ForceText(string.Format("{0:#,##0}WAVE", 0));
                }

                //스크롤 뷰 리스트 갯수에 필요한 변수 변경 후 ScrollInitialize()로 이동
                mListMaxValue = vRankingDataList[(int)DM.mNowRankingViewType].Count - vCellList.Length;

                ScrollInitialize();
                break;

            case DefineEnum.RankingType.Boss:
            case DefineEnum.RankingType.Infinite:
            case DefineEnum.RankingType.Gold:
            case DefineEnum.RankingType.Rebirth:
            case DefineEnum.RankingType.SingleAcc:
                //랭킹 설정
                mMyNameLabel.ForceText(DM.mNickName);

                if (myRankingValue > 0) {
                    mMyRankingNumberLabel.ForceText(string.Format(TextManager.instance.GetText("RankingText"), myRankingValue, (((float)DM.mMyRankingInfo.vNowRankingList[DM.mNowRankingViewType] / (float)DM.vRankingTotalUserList[DM.mNowRankingViewType]) * 100.0f)));
                    // These five types show the bare score with separators and no suffix.
                    mMyFloorLabel.ForceText(string.Format("{0:#,##0}", DM.mMyRankingInfo.vScoreList[DM.mNowRankingViewType]));
                }
                else {
                    mMyRankingNumberLabel.ForceText(TextManager.instance.GetText("MyRankingEmptyText"));
                    mMyFloorLabel.ForceText(string.Format("{0:#,##0}", 0));
                }

                mListMaxValue = vRankingDataList[(int)DM.mNowRankingViewType].Count - vCellList.Length;
                ScrollInitialize();
                break;
        }
    }

    //닉네임 변경 버튼 클릭
    public void ClickNameChange() {
        NicknameChangePopup tempPopup = PopupManager.instance.CreatePopup<NicknameChangePopup>(DefineEnum.PopupType.NicknameChangePopup);
        tempPopup.Setting();
        // The flag is read in LateUpdatePopup after this popup is back on top.
        ChangeNickNamePopupFlag = true;
    }

    //새로고침 버튼 클릭
    public void ClickRefresh() {
        // A manual refresh skips the time-limit check and always asks the server.
        DM.TouchBlock(true, true);
        string sendString = string.Format("{0}?uuid={1}&locale={2}&type={3}", CommonHeader.rURL + "/rankers", DM.UniqueID, DM.mCountryCode, DM.mNowRankingViewType);
        NetworkManager.instance.DirectWeb_Request(sendString, TopRankerNetworkCallback);
    }

    //랭킹 메뉴toggle 클릭
    public void ClickRightMenu1() {RightMenu(0);}
    public void ClickRightMenu2() {RightMenu(1);}
    public void ClickRightMenu3() {RightMenu(2);}
    public void ClickRightMenu4() {RightMenu(3);}
    public void ClickRightMenu5() {RightMenu(4);}
    public void ClickRightMenu6() {RightMenu(5);}

    /// <summary>
    /// Works like Setting but for the chosen type: it either fetches when the type's cache is older
    /// than the limit, or redraws the cached list.
    /// </summary>
    void RightMenu(int index) {
        mRankingRefreshFlag = false;
        DM.mNowRankingViewType = (DefineEnum.RankingType)index;
        if (vRankingDataList == null) {
            vRankingDataList = new Dictionary<int, List<DefineStruct.RankingData>>();
            for (int i = 0; i < 6; i++) {
                vRankingDataList.Add(i, new List<DefineStruct.RankingData>());
            }

            if (DM.vRankingRefreshLimitTime[(int)DM.mNowRankingViewType] == 0 || (HDTime.Time - new DateTime(DM.vRankingRefreshLimitTime[(int)DM.mNowRankingViewType])).TotalMinutes > CommonHeader.RankingRefreshLimitTime) {
                mRankingRefreshFlag = true;
            }
            else {
                mRankingRefreshFlag = false;
            }
        }
        else {
            if (DM.vRankingRefreshLimitTime[(int)DM.mNowRankingViewType] == 0 || (HDTime.Time - new DateTime(DM.vRankingRefreshLimitTime[(int)DM.mNowRankingViewType])).TotalMinutes > CommonHeader.RankingRefreshLimitTime) {
                mRankingRefreshFlag = true;
            }
            else {
                mRankingRefreshFlag = false;
            }
        }

        if (mRankingRefreshFlag) {
            DM.TouchBlock(true, true);
            string sendString = string.Format("{0}?uuid={1}&locale={2}&type={3}", CommonHeader.rURL + "/rankers", DM.UniqueID, DM.mCountryCode, DM.mNowRankingViewType);
            NetworkManager.instance.DirectWeb_Request(sendString, TopRankerNetworkCallback);
        }
        else {
            RefreshCellSetting();
        }
    }
}
