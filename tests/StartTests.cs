using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainSignsInAndEntersTheCity()
    {
        TestGame.Start();

        Assert.Equal(EGameStatus.Main, Main.GameStatus);
        Assert.Equal("Jiwoo", Main.ISocial.ISelf_Info.Name);
        Assert.Equal(10001, Main.SaveData.PlayerID);
        string[] open = Main.UIManager.Screens.Where(s => s != null && s.Opened).Select(s => s.name).ToArray();
        Assert.Contains("UI_MenuList", open);
        Assert.Contains("UI_Resource", open);
        Assert.Empty(EngineLoop.Errors);
    }
}
