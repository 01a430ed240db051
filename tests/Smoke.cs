using UnityEngine;
using Xunit;

public class SmokeTests
{
	[Fact]
	public void MenuStarts()
	{
		Game.Start("meny");
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("English")), 600));
	}
}
