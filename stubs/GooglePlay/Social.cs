// Stands in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) as Google Play Games
// serves it: a local player who signs in at once; reported achievements and scores are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool, string> callback);
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
		Texture2D image { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }
		public string id { get { return "local-" + Environment.UserName; } }
		public string userName { get { return Environment.UserName; } }
		public Texture2D image { get { return null; } }

		/// <summary>
		/// Signs in at once with no prompt and always reports success with a null error; on a
		/// device, Google Play Games sign-in can fail or be cancelled and then calls back with
		/// false.
		/// </summary>
		public void Authenticate(Action<bool, string> callback)
		{
			authenticated = true;
			if (callback != null) callback(true, null);
		}
	}

	public class LocalPlatform : ISocialPlatform
	{
		public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
		public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		readonly LocalUser m_user = new LocalUser();

		public ILocalUser localUser { get { return m_user; } }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = m_user.authenticated;
			if (ok) Achievements[achievementID] = Math.Max(progress, Achievements.TryGetValue(achievementID, out double old) ? old : 0);
			if (callback != null) callback(ok);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = m_user.authenticated;
			if (ok) Scores[board] = Math.Max(score, Scores.TryGetValue(board, out long old) ? old : long.MinValue);
			if (callback != null) callback(ok);
		}

		public void ShowAchievementsUI() { Debug.Log("Social: achievements " + string.Join(", ", Achievements.Keys)); }
		public void ShowLeaderboardUI() { Debug.Log("Social: scores " + string.Join(", ", Scores)); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform s_active;
		public static ISocialPlatform Active
		{
			get { return s_active ?? (s_active = new LocalPlatform()); }
			set { s_active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
