using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The program as the start joins it: the start's scene table, unpaced frames, saved files in a fresh
/// folder, and the game server stand-in on a free loopback port reached through http_proxy.</summary>
static class World
{
	static Process s_server;
	static int s_member = 5000;

	/// <summary>Begins at a scene as a new device: a member number of its own and no saved files.</summary>
	public static long Begin(string scene)
	{
		StartServer();
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
		Environment.SetEnvironmentVariable("HSP_MEMBER_NO", (++s_member).ToString());
		Environment.SetEnvironmentVariable("HSP_LAUNCHING_STATE", null);
		Program.Register();
		Player.Paced = false;
		Player.Errors.Clear();
		Tools.InitTools();
		ForgetSettings(); // a fresh program: its own data path, settings and saved account
		typeof(MyInfo).GetField("m_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Player.Begin(scene);
		return s_member;
	}

	/// <summary>Begins at Splash as a new device, starts the intro, creates the nickname "nick" + member number on
	/// the on-screen keyboard and logs in, up to the Lobby's load.</summary>
	public static void ToLobby()
	{
		Begin("Splash");
		ToSelectAccount();
		CreateNick("nick" + s_member);
		Assert.True(Player.RunUntil(() => GameObject.Find("PopupHSPResult") != null, 5));
		Player.Command("click PopupHSPResult/m_btnOK");
		Assert.True(Player.RunUntil(() => Manager<LobbyMgr>() != null, 20));
		Assert.Empty(Player.Errors);
	}

	/// <summary>In the Intro: the start button, then the patch, up to the device check's account choice.</summary>
	public static void ToSelectAccount()
	{
		IntroReady();
		Player.Command("send Main Camera StartIntro");
		Assert.True(Player.RunUntil(() => GameObject.Find("PopupSelectAccount") != null, 20));
	}

	/// <summary>From the account choice: new, the warning's OK, the nickname typed, Create.</summary>
	public static void CreateNick(string nick)
	{
		Player.Command("click PopupSelectAccount/m_btnNew");
		Player.Command("click PopupTransferWarning/m_btnOK");
		Assert.True(Player.RunUntil(() => GameObject.Find("PopupCreateCharacter") != null, 1));
		Player.Frame();
		Type("PopupCreateCharacter/m_tabInputNick", nick);
		Player.Command("click PopupCreateCharacter/m_btnCreate");
	}

	/// <summary>Taps a text field, then the on-screen keyboard's keys (wired to KeyboardKey.OnClick by its prefab; @ . and \b
	/// have their own keys) and return.</summary>
	public static void Type(string field, string text)
	{
		Player.Command("click " + field);
		foreach (char c in text)
		{
			Player.Command("send KeyBoard/btnKey_" + (c == '@' ? "VK_4" : c == '.' ? "VK_5" : c == '\b' ? "VK_7" : c.ToString()) + " OnClick");
		}
		Player.Command("send KeyBoard/btnKey_VK_" + Keyboard.VK_RETURN + " OnClick");
		Player.Frame();
	}

	/// <summary>As a restarted program: Config is made again and reads the saved settings.</summary>
	public static void ForgetSettings()
	{
		typeof(Config).GetField("m_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>The Intro scene has woken its manager.</summary>
	public static void IntroReady()
	{
		Assert.True(Player.RunUntil(() => Manager<HSPIntroMgr>() != null && Manager<HSPIntroMgr>().m_bInit, 10));
	}

	/// <summary>A popup is up: its object active and not scaled to nothing.</summary>
	public static bool Shown(string path)
	{
		GameObject g = GameObject.Find(path);
		return g != null && g.transform.localScale.x != 0;
	}

	/// <summary>The scene's manager on "Main Camera", or null when another scene is loaded.</summary>
	public static T Manager<T>() where T : Component
	{
		GameObject camera = GameObject.Find("Main Camera");
		return camera == null ? null : camera.GetComponent<T>();
	}

	static void StartServer()
	{
		if (s_server != null)
		{
			return;
		}
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		string dll = Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/GameServer/bin/Debug/net10.0/GameServer.dll");
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.GetFullPath(dll) + "\" --urls http://127.0.0.1:" + port);
		info.RedirectStandardOutput = true;
		info.UseShellExecute = false;
		s_server = Process.Start(info);
		while (!s_server.StandardOutput.ReadLine().Contains("listening"))
		{
		}
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => s_server.Kill();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		Environment.SetEnvironmentVariable("no_proxy", null);
	}
}
