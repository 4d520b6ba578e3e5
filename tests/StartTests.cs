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
        UILabel food = GameObject.Find("UI_Resource/Lbl_Food").GetComponent<UILabel>();
        Assert.Equal("8000/25000", food.text);
        Assert.Empty(EngineLoop.Errors);
    }
}
