/*
 * Sends HTTP requests from coroutines with Unity's WWW class and reports each outcome through a
 * callback. A lazily found or created singleton hosts the coroutines and survives scene loads.
 * DirectWeb_Request fetches a URL in up to three timed attempts and hands a LanviRexCode and the
 * body to a DirectNetworkCallBack. Web_Request asks a NetworkBase packet for its URL and JSON
 * body, posts it, and passes 0 or -1 with the response to the packet's Receive. Web_DirectRequest
 * sends a GET and ignores the response.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using HDModel;

namespace LanviRex
{
    public class NetworkManager : MonoBehaviour
    {
        private static NetworkManager _instance;
        public string DefaultURL = CommonHeader.commonURL;
        static long lastTimeStamp;
        const long timeLimit = 5000;

        /// <summary>
        /// Uses the cached instance, otherwise one found in the scene, otherwise a new GameObject
        /// marked DontDestroyOnLoad, so running coroutines outlive scene changes.
        /// </summary>
        public static NetworkManager instance {
            get {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<NetworkManager>();
                    if (_instance == null)
                    {
                        GameObject container = new GameObject("NetworkManager");
                        DontDestroyOnLoad(container);
                        _instance = container.AddComponent<NetworkManager>();
                    }
                }
                return _instance;
            }
        }

        public void DirectWeb_Request(string getURL, DirectNetworkCallBack del)
        {
            // When offline, the callback runs at once with NotReachable and an empty body, and no
            // coroutine starts.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                del(LanviRexCode.NotReachable, string.Empty);
                return;
            }

            StartCoroutine(getNetworkProcess(getURL, del));
        }

        System.Collections.IEnumerator getNetworkProcess(string getURL, DirectNetworkCallBack del)
        {
            lastTimeStamp = HDUtil.GetTickCount();
            bool failed = false;
            // Each attempt gets a fresh WWW and its own timeLimit window, because lastTimeStamp is
            // reset at the start of each pass.
            for (int i = 0; i < 3; ++i)
            {
                failed = false;
                lastTimeStamp = HDUtil.GetTickCount();
                WWW getcurrentHandle = new WWW(getURL);
                while (getcurrentHandle.isDone == false)
                {
                    // A timeout counts as a failed attempt, like a WWW error: the handle is
                    // disposed and the loop tries again.
                    if (HDUtil.GetTickCount() - lastTimeStamp >= timeLimit)
                    {
                        failed = true;
                        break;
                    }
                    yield return null;
                }

                // The first attempt that finishes in time without an error ends the coroutine, so
                // the callback runs exactly once per call.
                if (failed == false && string.IsNullOrEmpty(getcurrentHandle.error))
                {
                    del(LanviRexCode.NetworkSuccess, getcurrentHandle.text);
                    yield break;
                }

                getcurrentHandle.Dispose();
            }

            // Reached only after all three attempts timed out or returned an error.
            del(LanviRexCode.NetworkPoor, string.Empty);
        }

        public void Web_Request(NetworkBase requestPacket, bool isForced = false)
        {
            // 인터넷 연결 체크
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Offline packets are marked finished and unsuccessful and get -1 immediately.
                // Only this path sets those flags in this class.
                requestPacket.m_bIsFinished = true;
                requestPacket.m_bIsSuccess = false;
                if (requestPacket != null) requestPacket.Receive(-1, string.Empty, string.Empty);
                return;
            }

            StartCoroutine(SendPacket(requestPacket.GetURL(), requestPacket));
        }

        System.Collections.IEnumerator SendPacket(string URL, NetworkBase baseData)
        {
            // Request builds the body and can also change client state, as Web_RegistRanking does,
            // so it runs exactly once, when the coroutine starts.
            string data = baseData.Request();

            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            byte[] body = encoding.GetBytes(data);

            Dictionary<string, string> header = new Dictionary<string, string>();

            header.Add("Content-Type", "text/json");
            // The length is the UTF-8 byte count, not the character count. For example, two Korean
            // characters give 6.
            header.Add("Content-Length", body.Length.ToString());

            WWW sendWWW = new WWW(URL, body, header);

            // The timer sums Time.deltaTime, which is scaled by Time.timeScale and checked once
            // per frame, so the 5-second limit is approximate.
            float timer = 0;
            bool failed = false;
            while (!sendWWW.isDone)
            {
                if (timer > 5.0f)
                {
                    failed = true;
                    break;
                }
                timer += Time.deltaTime;
                yield return null;
            }

            if (failed)
            {
                if (sendWWW != null)
                {
                    sendWWW.Dispose();
                    baseData.Receive(-1, string.Empty, string.Empty);
                    yield break;
                }
                else
                {
                    baseData.Receive(-1, string.Empty, string.Empty);
                    yield break;
                }
            }

            // Only the WWW error string decides the result: 0 with the body when it is empty,
            // otherwise -1 with both the body and the error.
            if (string.IsNullOrEmpty(sendWWW.error))
            {
                // 성공
                if (baseData != null) baseData.Receive(0, sendWWW.text, sendWWW.error);
            }
            else
            {
                // Error
                if (baseData != null) baseData.Receive(-1, sendWWW.text, sendWWW.error);
            }
        }

        public void Web_DirectRequest(string URL)
        {
            StartCoroutine(SendDirectPacket(URL));
        }

        /// <summary>
        /// The response is never read. On timeout the handle is disposed and a log line is written.
        /// </summary>
        System.Collections.IEnumerator SendDirectPacket(string URL)
        {

            WWW sendWWW = new WWW(URL);

            float timer = 0;
            bool failed = false;
            while (!sendWWW.isDone)
            {
                if (timer > 5.0f)
                {
                    failed = true;
                    break;
                }
                timer += Time.deltaTime;
                yield return null;
            }

            if (failed)
            {
                Debug.Log("MaplewoodStudio Error");

                if (sendWWW != null)
                {
                    sendWWW.Dispose();
                } 
            }
        }
    }
}
