using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void OkStoresTheNameAndStartsTheIntro()
	{
		Battle battle = new Battle();
		Play.Frame();
		battle.startScreen.PlayButton();
		battle.startScreen.nameText.text = "Morgana";
		battle.startScreen.nameEnteredOKButton();
		Play.Frame();

		Assert.Equal("Morgana", PlayerPrefs.GetString("Name"));
		Assert.True(battle.startScreen.cinematicAnims.IsPlaying("Take00"));
	}
}
