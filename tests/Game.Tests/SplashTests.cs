using UnityEngine;
using Xunit;

public class SplashTests
{
	[Fact]
	public void TheLogoPhasesRunThenTheIntroLoads()
	{
		World.Begin("Splash");

		// Two seconds of waiting, two of the first logo, one of pause and two of the second logo.
		Player.Wait(5.5f);
		Assert.NotNull(GameObject.Find("Main Camera/m_goLogoMOMO"));
		Player.Wait(1.4f);
		Assert.NotNull(World.Manager<SplashMgr>());
		Assert.Null(World.Manager<HSPIntroMgr>());

		Assert.True(Player.RunUntil(() => World.Manager<HSPIntroMgr>() != null, 0.5f));
		Assert.Null(World.Manager<SplashMgr>());
	}
}
