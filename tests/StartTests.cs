/*
 * Boots the game and drives it by console lines, checking that it starts in scene 0, that wait
 * advances game time and that quit returns false.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartLoadsSceneZeroAndAnswersWaitShowQuit()
	{
		Boot();
		Assert.Equal(0, Engine.activeScene);
		float before = Time.time;
		Do("wait 1");
		// The 0.001 margin allows for float rounding in the added second.
		Assert.True(Time.time >= before + 1f - 0.001f);
		Assert.NotNull(ScreenText);
		Assert.False(Commands.Execute("quit", output));
	}

	[Fact]
	public void AMistypedValueGetsAnAnswerAndTheNextLinesRun()
	{
		Boot();
		Do("call Code OnOptionsPanel", "set fscToggle maybe", "set musicSlider loud", "wait soon", "key UpArrow long", "call Code ActivatePanel x",
			"call Code ActivatePanel", "set musicSlider 1.5", "set soundSlider -1", "call Code OnReturnToMainMenu");
		// Multiline lets the anchor match each line start, so each of the first six malformed
		// lines answers once.
		Assert.Equal(6, System.Text.RegularExpressions.Regex.Matches(output.ToString(), "^bad value: ", System.Text.RegularExpressions.RegexOptions.Multiline).Count);
		// 1.5 and -1 are stored as 1 and 0, clamped rather than refused.
		Assert.Equal(1f, PlayerPrefs.GetFloat("musicVol"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("soundVol"));
	}
}
