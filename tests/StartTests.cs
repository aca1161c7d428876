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
		Assert.True(Time.time >= before + 1f - 0.001f);
		Assert.NotNull(ScreenText);
		Assert.False(Commands.Execute("quit", output));
	}
}
