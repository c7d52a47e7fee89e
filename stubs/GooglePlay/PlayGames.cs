// Stands in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi, and the
// Com.Google.Android.Gms wrappers src/ names): the platform is Unity's Social with a local player.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : LocalPlatform
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		public BasicApi.PlayGamesClientConfiguration Configuration { get; private set; }

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
		{
			Instance.Configuration = configuration;
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void SignOut() { ((LocalUser)localUser).authenticated = false; }
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder RequestServerAuthCode(bool forceRefresh) { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class GoogleApiClient { }
	public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject { }
}
