using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Player;

// The game as ./start runs it: the web-service stand-in in-process on loopback, the console player
// with HTTP_PROXY pointing at it and PlayerPrefs kept in a file of its own.
sealed class GameSession : IDisposable
{
	static readonly string[] settings = { "ANDROID_ACCOUNT", "FB_USER_ID", "PHOTON_PEERS", "PHOTON_PING", "SERVER_ANDROID_VERSION", "SERVER_BILLING", "SERVER_STATE" };
	public readonly int Port = FreePort();
	public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid());
	public WebApplication Server;
	public PlayerConsole Console;

	// settings: "NAME=value"; the Android account is set unless a setting clears it ("ANDROID_ACCOUNT=")
	public GameSession(bool server = true, params string[] set)
	{
		foreach (string name in settings)
			Environment.SetEnvironmentVariable(name, null);
		Environment.SetEnvironmentVariable("ANDROID_ACCOUNT", "pilot@example.com");
		foreach (string s in set)
			Environment.SetEnvironmentVariable(s.Split('=')[0], s.Substring(s.IndexOf('=') + 1) == "" ? null : s.Substring(s.IndexOf('=') + 1));
		Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + Port);
		Environment.SetEnvironmentVariable("PLAYER_PREFS", Prefs);
		if (server)
			StartServer();
		Restart();
	}

	public GameServer.Store Store => Server.Services.GetRequiredService<GameServer.Store>();

	public void StartServer() => Server = GameServer.GameServerHost.Start("http://127.0.0.1:" + Port);

	public void StopServer()
	{
		Server.DisposeAsync().AsTask().Wait();
		Server = null;
	}

	// Another run of the player, as a second ./start.
	public void Restart()
	{
		ResetStatics();
		Console = new PlayerConsole();
		Console.Start();
	}

	// The scripts' statics start over as in a new process.
	public static void ResetStatics()
	{
		foreach (Type t in typeof(MenuManager).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters)
				continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			// the static field initializers run again (reflection would not re-run a type initializer)
			if (t.TypeInitializer != null)
				unsafe { ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
		}
	}

	public string Run(string commands) => Console.Run(commands);

	// J2's steps: the name typed on screen 4, then GO!
	public string Login(string name) => Run("until Login 10\nclick Login\nclick textfield\ntype " + name + "\nclick GO!\nuntil EXIT 10");

	public void Dispose()
	{
		Server?.DisposeAsync().AsTask().Wait();
		File.Delete(Prefs);
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}
}
