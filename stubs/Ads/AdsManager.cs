// Stands in for the game's ad network (AdsManager over Unity Ads): an ad plays for AdLength seconds of
// real time and always ends as watched, then the callback gets true.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public delegate void AdsResultCallback(bool finished);

	public const float AdLength = 15f;
	static AdsManager s_instance;
	AdsResultCallback m_callback;
	float m_endTime;

	public static AdsManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("AdsManager");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<AdsManager>();
			}
			return s_instance;
		}
	}

	public void ShowAd(AdsResultCallback callback)
	{
		m_callback = callback;
		m_endTime = Time.realtimeSinceStartup + AdLength;
	}

	void Update()
	{
		if (m_callback == null || Time.realtimeSinceStartup < m_endTime) return;
		AdsResultCallback callback = m_callback;
		m_callback = null;
		callback(true);
	}
}

namespace UnityEngine.Advertisements
{
	// Unity Ads itself: the game only names the namespace; ads are shown through AdsManager.
	internal static class NamespaceAnchor { }
}
