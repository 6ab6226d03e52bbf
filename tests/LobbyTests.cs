using Xunit;

public class LobbyTests
{
    [Fact]
    public void FreshSaveBootsToLobbyWithFirstHeroChoice()
    {
        string output = GameRun.Play(GameRun.NewSave(), "wait 5", "show");
        Assert.Contains("Menu_Main", output);
        Assert.Contains("Popup_SelectHero", output);
    }
}
