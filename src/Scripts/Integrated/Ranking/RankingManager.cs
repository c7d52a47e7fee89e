/*
 * Runs as a persistent singleton that sends the player's ranking scores to the server and stores
 * the replies in DataManager. RankingInfoInit queues one GET URL for each ranking type with a
 * positive score, then starts a coroutine that handles the queue one request at a time. A request
 * that runs past timeLimit is disposed and dropped. A finished request with no error passes its
 * response text to the queued callback. When the queue is empty, the game manager refreshes its
 * ranking labels.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DefineEnum;
using HDBuf;
using LanviRex;
using HDLocalPush;
using HDModel;
using HDLookAtAndInvoke;
using HD.Patten;
using HDTextLanguage;
using DormeBex;

public class RankingManager : Singleton<RankingManager>
{
    private DataManager DM;

    const long timeLimit = 10000;//10초
    /// <summary>
    /// One queued request: the URL to fetch, the callback for its reply and the ranking type that
    /// is passed back to that callback.
    /// </summary>
    private class networkPool
    {
        public string nURL;
        public RankingNetworkCallBack mCallback;
        public RankingType nGameType;
        public networkPool(string url, RankingNetworkCallBack callback, RankingType type)
        {
            this.nURL = url;
            this.mCallback = callback;
            this.nGameType = type;
        }
    };

    private List<networkPool> vNetworkPool;
    public delegate void RankingNetworkCallBack(LanviRexCode netCode, string bResult, RankingType type);

    void Awake()
    {
        DM = DataManager.instance;
        vNetworkPool = new List<networkPool>();
        // DontDestroyOnLoad keeps this manager and its queue alive across scene loads, so a
        // coroutine still running is not cut off by a scene change.
        DontDestroyOnLoad(this);
    }

    public void RankingInfoInit()
    {
        for (int i = 0; i < (int)RankingType.Max; i++)
        {
            if (DM.mMyRankingInfo.vScoreList[(RankingType)i] > 0)
            {
                // The URL is rURL + "/ranking" with uuid, locale, type and score as query
                // parameters. string.Format writes the ranking type as its enum name, not its
                // number. Types with a score of 0 or less are skipped.
                string temp = string.Format("{0}?uuid={1}&locale={2}&type={3}&score={4}", CommonHeader.rURL + "/ranking", DM.UniqueID, DM.mCountryCode, (RankingType)i, DM.mMyRankingInfo.vScoreList[(RankingType)i]);
                vNetworkPool.Add(new networkPool(temp, MyRankNetworkCallback, (RankingType)i));
            }
        }

        StartCoroutine(networkFlow());
    }



    IEnumerator networkFlow()
    {
        while (vNetworkPool.Count != 0)
        {
            long lastTimeStamp = HDUtil.GetTickCount();
            bool failed = false;
            // The request is always taken from the head of the queue. Every path below removes
            // that head, so the next entry moves up and the loop ends once all are tried.
            WWW getcurrentHandle = new WWW(vNetworkPool[0].nURL);

            while (!getcurrentHandle.isDone)
            {
                // The coroutine yields once per frame until the request finishes or the tick
                // difference reaches timeLimit.
                if (HDUtil.GetTickCount() - lastTimeStamp >= timeLimit)
                {
                    failed = true;
                    break;
                }
                yield return null;
            }

            if (failed)
            {
                getcurrentHandle.Dispose();
                vNetworkPool.Remove(vNetworkPool[0]);
            }

            else
            {
                // When error is set, the callback is skipped but the entry is still removed, so
                // failed requests are not retried.
                if (string.IsNullOrEmpty(getcurrentHandle.error))
                    vNetworkPool[0].mCallback(LanviRexCode.NetworkSuccess, getcurrentHandle.text, vNetworkPool[0].nGameType);
                vNetworkPool.Remove(vNetworkPool[0]);
            }
        }
        DM.GM.RankingLabelRefresh();
    }
    void MyRankNetworkCallback(LanviRexCode netCode, string resultString, RankingType type)
    {
        // The reply must be JSON with a numeric "result". int.Parse throws on anything else, and
        // only a result of 0 changes stored data.
        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(resultString);
        int temp = int.Parse(jsonData["result"].ToString());
        if (temp == 0)
        {
            if (jsonData.Keys.Contains("ranking"))
            {
                // The old current rank is copied to the previous slot before it is overwritten, so
                // DataManager holds both. The "total" value is also stored for this type.
                DM.mMyRankingInfo.vPrevRankingList[type] = DM.mMyRankingInfo.vNowRankingList[type];
                DM.mMyRankingInfo.vNowRankingList[type] = int.Parse(jsonData["ranking"].ToString());
                DM.vRankingTotalUserList[type] = int.Parse(jsonData["total"].ToString());
                Debug.Log("Ranking " + type + " : " + DM.vRankingTotalUserList[type]);
            }


        }

    }
    void TotalUserNetworkCallback(LanviRexCode netCode, string resultString, RankingType type)
    {
        // This callback stores the reply's "ranking" field as the total user count for the type,
        // again only when result is 0.
        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(resultString);
        int temp = int.Parse(jsonData["result"].ToString());
        if (temp == 0)
        {
            if (jsonData.Keys.Contains("ranking"))
            {
                DM.vRankingTotalUserList[type] = int.Parse(jsonData["ranking"].ToString());
            }
        }
    }
}
