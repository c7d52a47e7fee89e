// Stands in for the game's time-server client (HDModel.NTPClient): the "real" time is this machine's clock.
using System;

namespace HDModel
{
	public static class NTPClient
	{
		public static DateTime RealTime { get; private set; }

		public static void LoadRealTime() { RealTime = DateTime.UtcNow; }
	}
}
