using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does: the scene's root objects, Main, and frames until the city is entered.
public static class TestGame
{
    public static void Start()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
        PlayerPrefs.DeleteAll();
        EngineLoop.Reset();
        KakaoSettings.Load();
        Main.NetManage.Server = new GameServer();
        Main.GameStatus = EGameStatus.Main;
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
        mainCamera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -100f);
        GameObject uiCamera = new GameObject("Camera");
        uiCamera.transform.parent = new GameObject("UI Root").transform;
        uiCamera.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
        uiCamera.AddComponent<UICamera>();
        new GameObject("Render RootAlpha");
        new GameObject("Render Light");
        new GameObject("Render Sky");
        UICamera.fallThrough = new GameObject("Ground");
        new GameObject("Main").AddComponent<Main>();
        for (int i = 0; i < 300 && !Main.SceneManager.Loaded; i++)
        {
            EngineLoop.Step();
        }
        EngineLoop.Run(60);
    }
}
