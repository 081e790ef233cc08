using UnityEngine;
using Xunit;

public class LoadingTests : World
{
    [Fact]
    public void SwitchesArriveAndTheMenuLoadsTheGame()
    {
        LoadingSceneWithSwitches();
        Assert.False(InterfaceManager.IsFakeGame);
        Assert.True(Host.RunUntil(() => Host.LoadedScenes.Contains("GameMenu")));
        Assert.True(PublicCanvas.Instance.popUpTwoButtonPanel.gameObject.activeSelf);
    }
}
