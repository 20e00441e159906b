using UnityEngine;
using Xunit;

public class LoaderTests : GameTest
{
    [Fact]
    public void NewUserIsSentToTheTutorialGame()
    {
        Load("LevelLoader");
        Assert.Equal("LevelCommonScene", Scene);
        Assert.True(GameData.SingleInstance.TutorialMode);
    }
}
