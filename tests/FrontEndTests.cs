using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FrontEndTests
{
    public FrontEndTests() { Host.Reset(); }

    [Fact]
    public void MainMenuAsksForEachScene()
    {
        MainMenu menu = new GameObject("Menu").AddComponent<MainMenu>();
        menu.playCampaign();
        Assert.Equal(1, Host.LoadedScene);
        menu.openOptions();
        Assert.Equal(2, Host.LoadedScene);
        menu.openCredit();
        Assert.Equal(3, Host.LoadedScene);
        Assert.False(Host.QuitRequested);
        menu.doquit();
        Assert.True(Host.QuitRequested);
    }
}
