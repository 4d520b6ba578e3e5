/*
 * Starts the game and drives it each frame. Awake makes Main the instance, creates the managers
 * and routes UI touches. Start signs in through KakaoManage, with NetManage.SendMsg_001_001 as the
 * game login, and that login's answer enters the city on MainCoroutine. Update handles server
 * answers first, then the visited or own city once the scene is loaded, then rendering. GameStatus
 * picks visit or own-city handling for both touches and updates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The start: makes the game's singletons, signs in, and runs the city each frame.
public class Main : MonoBehaviour
{
    public static Main Instance;
    /// <summary>
    /// Any status other than Main or VisitCity, such as ReStartGame, stops both city updates.
    /// </summary>
    public static EGameStatus GameStatus = EGameStatus.Main;
    public static SocialInterface ISocial = KakaoManage.Instance;
    public static Dictionary<ushort, EventInfo> Event_Info = new Dictionary<ushort, EventInfo>();
    private static MonoBehaviour s_Runner;

    public static PlayerData SaveData { get { return PlayerData.Instance; } }
    public static MainSceneManager MainSceneManager { get { return global::MainSceneManager.Inst; } }
    public static RenderManage RenderManager { get { return RenderManage.Instance; } }
    public static SocialInterface NonSocialMgr { get { return NonSocialManage.Instance; } }
    public static SceneManage SceneManager { get { return SceneManage.Instance; } }
    public static FightDataManage FightDataManager { get { return FightDataManage.Instance; } }
    public static BeginerManager BeginerManager { get { return global::BeginerManager.Instance; } }
    public static NetManage NetManage { get { return global::NetManage.Instance; } }
    public static TableManager TableManager { get { return global::TableManager.Instance; } }
    public static SoundManager SoundManager { get { return global::SoundManager.Instance; } }
    public static ParticleManager ParticleManager { get { return global::ParticleManager.Instance; } }
    public static SystemFile SystemFile { get { return global::SystemFile.Instance; } }
    public static PD_Manager PD_Mgr { get { return PD_Manager.Instance; } }
    public static BuildingManager BuildingManager { get { return global::BuildingManager.Instance; } }
    public static AnnouncementInfo Announcement_Info { get { return AnnouncementInfo.Instance; } }
    public static UIManager UIManager { get { return global::UIManager.Instance; } }

    /// <summary>
    /// Reading each property creates the singletons made on demand, such as NetManage; GameReStart
    /// walks this list in order.
    /// </summary>
    private static object[] Singletons()
    {
        return new object[] { SaveData, TableManager, NetManage, UIManager, MainSceneManager, RenderManager, KakaoManage.Instance, NonSocialMgr, SceneManager, FightDataManager, BeginerManager, BeginerManage.Instance, SoundManager, ParticleManager, SystemFile, PD_Mgr, BuildingManager, Announcement_Info };
    }

    // Runs a coroutine on Main; without a Main in the scene, on a plain runner object.
    public static void MainCoroutine(IEnumerator routine)
    {
        if (Instance != null)
        {
            Instance.StartCoroutine(routine);
            return;
        }
        // Made once, on first need, then reused.
        if (s_Runner == null)
        {
            s_Runner = new GameObject("MainCoroutine").AddComponent<CoroutineRunner>();
        }
        s_Runner.StartCoroutine(routine);
    }

    // Restarts every singleton, then signs in again.
    public static void GameReStart()
    {
        // Set first; until it changes, Update runs only the network and the renderer.
        GameStatus = EGameStatus.ReStartGame;
        foreach (object singleton in Singletons())
        {
            // Singletons not implementing IGameReStart keep their state.
            IGameReStart restart = singleton as IGameReStart;
            if (restart != null)
            {
                restart.GameReStart();
            }
        }
        ISocial = KakaoManage.Instance;
        SignIn();
    }

    private static void SignIn()
    {
        // SendMsg_001_001 stamps the send time and sends 001_001; its answer writes the save and
        // enters the city.
        KakaoManage.Instance.Kakao_Run(new MobileNetBase.OnLoginGameDelegate(Main.NetManage.SendMsg_001_001));
    }

    private static bool OnTouch(GameObject go, string funcName, object obj)
    {
        // The handler's bool result is passed back to UICamera.
        if (GameStatus == EGameStatus.VisitCity)
        {
            return MainSceneManager.VisitCityTouchEvent(go, funcName, obj);
        }
        return MainSceneManager.TouchEvent(go, funcName, obj);
    }

    private void Awake()
    {
        Instance = this;
        // Result unused; reading every singleton creates those made on demand before Start signs
        // in.
        Singletons();
        UICamera.genericHandler = OnTouch;
    }

    private void Start()
    {
        SignIn();
    }

    private void Update()
    {
        // Answers come first, so what they write is seen by the city update in the same frame.
        NetManage.Update();
        // Until the scene is loaded, only the network and the renderer run.
        if (SceneManager.Loaded)
        {
            if (GameStatus == EGameStatus.VisitCity)
            {
                MainSceneManager.Visit_Update();
            }
            else if (GameStatus == EGameStatus.Main)
            {
                MainSceneManager.Update();
            }
        }
        RenderManager.Update();
    }

    /// <summary>
    /// Empty component that only hosts MainCoroutine's routines.
    /// </summary>
    private class CoroutineRunner : MonoBehaviour
    {
    }
}
