using System;

//서버 시간 (TimeInitialize 로 받은 유닉스 초) 을 기준으로 실제 흐른 시간만큼 더해 가는 시계
public static class HDTime
{
	public static bool mInitFlag = false;
	private static DateTime mBaseTime = DateTime.Now;
	private static float mBaseRealTime = UnityEngine.Time.realtimeSinceStartup;

	public static void TimeInitialize(long serverTime)
	{
		mBaseTime = DateTimeOffset.FromUnixTimeSeconds(serverTime).LocalDateTime;
		mBaseRealTime = UnityEngine.Time.realtimeSinceStartup;
		mInitFlag = true;
	}

	public static bool IsLoaded()
	{
		return mInitFlag;
	}

	public static DateTime Time
	{
		get { return mBaseTime.AddSeconds(UnityEngine.Time.realtimeSinceStartup - mBaseRealTime); }
	}
}
