/*
 * Boots the game and checks that it lands in scene 1, the main menu, with its settings and ready
 * buttons shown.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void GameBootsFromSceneZeroIntoTheMainMenu()
	{
		Host.Boot();
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("OverController"));
		Assert.True(Host.Shows("Button: icon_settings"));
		Assert.True(Host.Shows("Button: [ReadyToFlyButton]"));
	}
}
