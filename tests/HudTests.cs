/*
 * Checks the HUD after player 0 wins Game0: scores show as eight zero-padded digits, a score hides
 * only when its player is neither playing nor has lives left, and life icons match the lives
 * remaining.
 */
using Xunit;

public class HudTests : SceneTest
{
	[Fact]
	public void ScoresShowEightDigitsWhilePlayingOrWithLivesLeftAndIconsFollowLives()
	{
		ToGame1();
		Frames(1);
		Assert.Equal("00000500", Scenes.texts[0].text);
		Assert.True(Scenes.texts[2].enabled);
		PlayerInfo.instances[0].lives = 0;
		PlayerInfo.instances[2].lives = 0;
		PlayerInfo.instances[3].lives = 1;
		Frames(1);
		Assert.True(Scenes.texts[0].enabled);
		Assert.False(Scenes.texts[2].enabled);
		bool[] shown = Scenes.lifeIcons.FindAll(icon => icon.playerID == 3).ConvertAll(icon => icon.GetComponent<UnityEngine.UI.Image>().enabled).ToArray();
		Assert.Equal(new[] { true, false, false }, shown);
	}
}
