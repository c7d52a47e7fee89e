// Starts the game as the host does: a save folder of its own, the scene built by the host's setup,
// and the server stand-in on this machine; lines are the host's input (tap, wait, show).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static readonly string ServerUrl = "http://127.0.0.1:" + FreePort() + "/";
	static GameServer.Server server;

	static Game()
	{
		Environment.SetEnvironmentVariable("GAMESERVER_URL", ServerUrl);
	}

	public static GameServer.Server Server
	{
		// Started on first use and kept running for later tests.
		get { return server ?? (server = GameServer.Server.Start(ServerUrl)); }
	}

	/// A new player (or, given its folder, a returning one) at the title screen.
	public static string Start(bool serverUp = true, string saveDir = null)
	{
		if (serverUp)
			_ = Server;
		else
			StopServer();
		// A fresh folder makes a new player. A given folder brings a returning one.
		saveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "hdgame-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_DATA_DIR", saveDir);
		SceneSetup.Build();
		return saveDir;
	}

	public static void StopServer()
	{
		if (server != null)
			server.Stop();
		server = null;
	}

	/// Plays from the start to the game scene: the title signs in, then the player taps it.
	public static string EnterGame()
	{
		string saveDir = Start();
		Run("wait 3", "tap TitleScript.TouchNextScene", "wait 3");
		return saveDir;
	}

	/// The player turns auto play off and the running wave ends: no monster comes and no coin lands until a start.
	public static void Idle()
	{
		Run("tap GameMain.AutoPlayOnOff False");
		// Up to 300 steps of 0.1 s, about 30 seconds, for the wave to end.
		for (int i = 0; i < 300 && DataManager.instance.m_eGameState != DefineEnum.GameState.WAIT; i++)
			Run("wait 0.1");
		Run("wait 3");
	}

	public static string Run(params string[] lines)
	{
		return string.Concat(lines.Select(Program.Command));
	}

	public static T Find<T>() where T : UnityEngine.Component
	{
		return SceneSetup.ActiveObjects().SelectMany(go => go.GetComponents<T>()).FirstOrDefault();
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		// Port 0 lets the system choose. The listener closes at once so the server can take the
		// port.
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}
}
