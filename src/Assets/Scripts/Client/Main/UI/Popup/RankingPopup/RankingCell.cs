/*
 * Displays one row of a scrollable ranking list and, on request, fetches and shows details about
 * the player in that row. Init, Next and Prev set a row index into a shared list of RankingData,
 * and Refresh redraws the rank badge, name and score using the view type held by DataManager.
 * ClickViewInfo opens a RankingInfoPopup at once when DataManager already holds the ranker.
 * Otherwise it blocks touches and sends a web request; the callback unblocks, parses a flat
 * integer array into a RankerPool, stores it and opens the same popup. The parse uses the jData
 * and PasingCount fields as a shared read cursor, which the callback resets before reading.
 */
using System.Collections.Generic;
using UnityEngine;
using DefineStruct;
using DefineEnum;
using LitJson;

public class RankingCell : MonoBehaviour {
    public UISprite mBackgroundSprite;
    public HDLabel mTitleLabel;
    public HDLabel mScoreLabel;

    public UISprite mRankSprite;
    public HDLabel mRankerScoreLabel;

    public GameObject mViewButtonObject;
    /// <summary>
    /// Read position into jData for GetIntData; the network callback sets it back to 0 before each
    /// parse.
    /// </summary>
    int PasingCount = 0;
    JsonData jData;
    
    public int mCellIndex;
	public Transform CellTrans;

    List<RankingData> mList;
    DataManager DM;
    /// <summary>
    /// Refresh reads DM, so Awake must run before Init, Next or Prev.
    /// </summary>
    void Awake() {
        DM = DataManager.instance;
    }

    /// <summary>
    /// The list is kept by reference, and CellIndex must be a valid index into it, or Refresh
    /// throws when indexing.
    /// </summary>
    public void Init(int CellIndex, List<RankingData> list) {
        mCellIndex = CellIndex;
        mList = list;
        Refresh();
    }
	
	/// <summary>
	/// Next and Prev behave the same: the caller supplies the new index, and both work only after
	/// Init has stored the list.
	/// </summary>
	public void Next(int cellIndex) {
		mCellIndex = cellIndex;
		Refresh();
	}
	
	public void Prev(int cellIndex) {
		mCellIndex = cellIndex;
		Refresh();
	}

	void Refresh() {
        // Ranks 1, 2 and 3 pick icons 0, 1 and 2 and show the nickname in the ranker label instead
        // of the title. For example, rank 2 uses ui_ranking_icon_1.
        switch(mList[mCellIndex].nRankingValue){
            case 1:
                    mRankSprite.gameObject.SetActive(true);
                    mRankSprite.spriteName = "ui_ranking_icon_0";
                    mRankerScoreLabel.gameObject.SetActive(true);
                    mTitleLabel.gameObject.SetActive(false);
                    mRankerScoreLabel.ForceText(string.Format("[c55830]{0}[-]", mList[mCellIndex].strNickName));
                break;
            case 2:
                    mRankSprite.gameObject.SetActive(true);
                    mRankSprite.spriteName = "ui_ranking_icon_1";
                    mRankerScoreLabel.gameObject.SetActive(true);
                    mTitleLabel.gameObject.SetActive(false);
                    mRankerScoreLabel.ForceText(string.Format("[c55830]{0}[-]", mList[mCellIndex].strNickName));
                break;
            case 3:
                    mRankSprite.gameObject.SetActive(true);
                    mRankSprite.spriteName = "ui_ranking_icon_2";
                    mRankerScoreLabel.gameObject.SetActive(true);
                    mTitleLabel.gameObject.SetActive(false);
                    mRankerScoreLabel.ForceText(string.Format("[c55830]{0}[-]", mList[mCellIndex].strNickName));
                break;
            default:
                    mRankSprite.gameObject.SetActive(false);
                    mRankerScoreLabel.gameObject.SetActive(false);
                    mTitleLabel.gameObject.SetActive(true);
                    // Every other rank value, including 0 or negatives, hides the icon and fills
                    // the localized template with the rank as {0} and the nickname as {1}.
                    mTitleLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RankingCellText"), mList[mCellIndex].nRankingValue, mList[mCellIndex].strNickName));
                break;
        }

        // Only Single appends WAVE, so 12345 becomes "12,345WAVE" in a comma-grouping culture. A
        // type matching no case leaves the label's previous text.
        switch (DM.mNowRankingViewType)
        {
            case RankingType.Single:
                mScoreLabel.ForceText(string.Format("{0:#,##0}WAVE", mList[mCellIndex].nScore));
                break;
            case RankingType.Boss:
                mScoreLabel.ForceText(string.Format("{0:#,##0}", mList[mCellIndex].nScore));
                break;
            case RankingType.Infinite:
                mScoreLabel.ForceText(string.Format("{0:#,##0}", mList[mCellIndex].nScore));
                break;
            case RankingType.Gold:
                mScoreLabel.ForceText(string.Format("{0:#,##0}", mList[mCellIndex].nScore));
                break;
            case RankingType.Rebirth:
                mScoreLabel.ForceText(string.Format("{0:#,##0}", mList[mCellIndex].nScore));
                break;
            case RankingType.SingleAcc:
                mScoreLabel.ForceText(string.Format("{0:#,##0}", mList[mCellIndex].nScore));
                break;
        }
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ClickViewInfo() 
    {
        // Looks up the ranker by this row's UUID before going to the network.
        DefineStruct.RankerPool findData = DataManager.instance.GetRanker(mList[mCellIndex].strUUID);
        if(findData != null){
            RankingInfoPopup popup = DormeBex.PopupManager.instance.CreatePopup<RankingInfoPopup>(PopupType.RankingInfoPopup);
            popup.Setting(findData, mList[mCellIndex].nRankingValue);
        } 
        else 
        {
            // Touches stay blocked until UserInfoNetworkCallback runs.
            DataManager.instance.TouchBlock(true, true);
            // uuid carries the local player's id, locale the country code, and target the UUID of
            // the ranker in this row.
            string INFO_URI =  string.Format("{0}?&uuid={1}&locale={2}&target={3}",CommonHeader.rURL + "/dinfo", DataManager.instance.UniqueID, DataManager.instance.mCountryCode, mList[mCellIndex].strUUID);
            LanviRex.NetworkManager.instance.DirectWeb_Request(INFO_URI, UserInfoNetworkCallback);
        }
    }

    /// <summary>
    /// Returns the integer at the cursor and advances it, so values are read strictly in call order
    /// and must match the order the server sends them in.
    /// </summary>
    private int GetIntData() {
            int returnValue = int.Parse(jData[PasingCount].ToString());
            PasingCount++;

            return returnValue;
    }

    private void UserInfoNetworkCallback(LanviRex.LanviRexCode netCode, string strResult)
    {
        // Unblocking comes first so that every early return below still releases the touch block.
        DataManager.instance.TouchBlock(false, false);

        if(netCode == LanviRex.LanviRexCode.NetworkPoor || netCode == LanviRex.LanviRexCode.NotReachable)
        {
            DormeBex.PopupManager.instance.CreateToast("Network Error", false);
            return;
        }

        JsonData jsonData = LitJson.JsonMapper.ToObject(strResult);
        
        // A reply without a result key is reported with the same toast as a connection failure.
        if (!jsonData.Keys.Contains("result"))
        {
            DormeBex.PopupManager.instance.CreateToast("Network Error", false);
            return;
        }
        
        int infoResult = int.Parse(jsonData["result"].ToString());

        PasingCount = 0;
        // A non-zero result, a missing info key, or a first value other than 1 all return without
        // a toast or popup.
        if (infoResult == 0)
        {
            if (jsonData.Keys.Contains("info") == true)
            {
                JsonData info = jsonData["info"];
                DefineStruct.RankerPool newRankerPool = new DefineStruct.RankerPool();
                newRankerPool.mRankingData = new DefineStruct.RankingSendData();
                newRankerPool.strUUID = mList[mCellIndex].strUUID;
                newRankerPool.strNickName = mList[mCellIndex].strNickName;

                // An empty info array is the only case in this branch that produces a message.
                if (info.Count == 0)
                {
                    DormeBex.PopupManager.instance.CreateToast("Not User Infomation", false);
                    return;
                }
                else
                {
                    jData = info;

                    // The first integer is a flag. When it is 1, the order that follows is:
                    // costume, equipment, pets, artifacts, then conquerors.
                    int infoResult2 = GetIntData();
                    if (infoResult2 == 1)
                    {
                        // 코스튬
                        newRankerPool.mRankingData.nCostumeNumber = GetIntData();

                        // 장비데이터
                        for (int i = 0; i < (int)DefineEnum.EquipType.Max; ++i)
                        {
                            // Each equipment slot takes three integers in the order grade, level,
                            // tier, so this loop reads 3 × EquipType.Max values.
                            newRankerPool.mRankingData.vEquipList.Add((DefineEnum.EquipType)i, new DefineStruct.EquipmentInfo());

                            newRankerPool.mRankingData.vEquipList[(DefineEnum.EquipType)i].Grade = GetIntData();
                            newRankerPool.mRankingData.vEquipList[(DefineEnum.EquipType)i].sLevel.Value = GetIntData();
                            newRankerPool.mRankingData.vEquipList[(DefineEnum.EquipType)i].Tier = GetIntData();
                        }

                        // 펫데이터
                        for (int i = 0; i < (int)DefineEnum.PetType.Max; ++i)
                        {
                            newRankerPool.mRankingData.vPetList.Add((DefineEnum.PetType)i, new DefineStruct.PetInfo());

                            // Pets also take three integers each, but in the order grade, sprite
                            // index, level, which differs from equipment.
                            newRankerPool.mRankingData.vPetList[(DefineEnum.PetType)i].Grade = GetIntData();
                            newRankerPool.mRankingData.vPetList[(DefineEnum.PetType)i].nSpriteIndex = GetIntData();
                            newRankerPool.mRankingData.vPetList[(DefineEnum.PetType)i].sLevel.Value = GetIntData();
                        }

                        int nArtCountLimit = GetIntData();
                        for (int i = 0; i < nArtCountLimit; ++i)
                        {
                            // C# evaluates the arguments left to right, so the first value read is
                            // x. For example, a count of 2 followed by 5, 3, 7, 1 gives (5,3) and
                            // (7,1).
                            newRankerPool.mRankingData.vArtifactList.Add(new Vector2(GetIntData(), GetIntData()));
                        }

                        int nConquerorCountLimit = GetIntData();
                        for (int i = 0; i < nConquerorCountLimit; ++i)
                        {
                            // Each conqueror reads three integers in the order type, evolution
                            // level, current level.
                            DefineStruct.ConquerorData temp = new DefineStruct.ConquerorData();
                            temp.eConquerorType = (DefineEnum.ConquerorType)GetIntData();
                            temp.nConquerorEvolutionLevel = GetIntData();
                            temp.nConquerorNowLevel = GetIntData();
                            newRankerPool.mRankingData.vConquerorList.Add(temp);
                        }

                        // The pool is stored before the popup opens, so a later GetRanker call in
                        // ClickViewInfo can find it.
                        DataManager.instance.addRanker(newRankerPool);
                        RankingInfoPopup popup = DormeBex.PopupManager.instance.CreatePopup<RankingInfoPopup>(PopupType.RankingInfoPopup);

                        popup.Setting(newRankerPool, mList[mCellIndex].nRankingValue);
                        return;
                    }
                }
            }
        }
    }
}
