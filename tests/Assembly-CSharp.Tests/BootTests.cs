/*
 * Boots the game and checks that the splash's Fade sprite is half faded after 20 frames and nearly
 * clear after 41, before Scene_BaseBall loads.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void SplashLoadsTheBootScene()
	{
		Player.Boot();
		tk2dSprite fade = GameObject.Find("Fade").GetComponent<tk2dSprite>();
		Run("frames 20");
		Assert.InRange(fade.color.a, 0.4f, 0.6f);
		string log = Run("frames 21");
		Assert.True(fade.color.a < 0.03f);
		Assert.DoesNotContain("Scene_BaseBall", log);
		log = Run("seconds 1");
		Assert.Contains("[Scene] loaded Scene_BaseBall", log);
		Assert.NotNull(SceneManager.Instance);
	}
}
