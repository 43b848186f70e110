using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The program as the start joins it: the start's scene table, unpaced frames, saved files in a fresh folder.</summary>
static class World
{
	public static void Begin(string scene)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
		Program.Register();
		Player.Paced = false;
		Player.Begin(scene);
	}

	/// <summary>The scene's manager on "Main Camera", or null when another scene is loaded.</summary>
	public static T Manager<T>() where T : Component
	{
		GameObject camera = GameObject.Find("Main Camera");
		return camera == null ? null : camera.GetComponent<T>();
	}
}
