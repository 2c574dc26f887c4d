using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void SplashLoadsTheBootScene()
	{
		Player.Boot();
		string log = Run("seconds 3");
		Assert.Contains("[Scene] loaded Scene_BaseBall", log);
	}
}
