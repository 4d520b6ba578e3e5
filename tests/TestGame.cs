using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, with the state a new run of the program has: the host's scene,
// Main, and frames until the city is entered.
public static class TestGame
{
    // The announcement shown after sign-in is closed, as a player does, unless it is to be read.
    public static void Start(bool closeAnnouncement = true)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
        PlayerPrefs.DeleteAll();
        Main.RenderManager.ClearLightObject();
        EngineLoop.Reset();
        EngineLoop.FrameTime = 1f / 30;
        typeof(KakaoManage).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(MainSceneManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        MainSceneManager.SkillLaunchData = MainSceneManager.OldSkillLaunchData = null;
        MainSceneManager.onShow = true;
        MainSceneManager.SetNewAchieveOpen(false);
        Main.TableManager.GameReStart();
        KakaoSettings.Load();
        Main.ISocial = KakaoManage.Instance;
        Main.NetManage.Server = new GameServer();
        Main.GameStatus = EGameStatus.Main;
        HostScene.Build();
        for (int i = 0; i < 300 && !Main.SceneManager.Loaded; i++)
        {
            EngineLoop.Step();
        }
        EngineLoop.Run(60);
        if (closeAnnouncement)
        {
            UICamera.Click(GameObject.Find("UI_MessageBox/Pnl_MB/Btn_OK"));
        }
    }

    // A player's click on the named object, then the frames in which the answers come.
    public static void Click(string path)
    {
        UICamera.Click(GameObject.Find(path));
        EngineLoop.Run(3);
    }

    // The server stand-in's record of a player.
    public static GamePlayer Player(int id)
    {
        return ((GameServer)Main.NetManage.Server).Data.Players.First(p => p.UserID == id);
    }
}
