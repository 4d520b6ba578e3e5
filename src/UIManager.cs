/*
 * Keeps one screen object for each registered index and shows or closes it on request.
 * InterfaceType registers each index with a screen class and a name. ShowGameUI looks the screen
 * up by that name, builds it on first use (from an optional view file that lists child paths and
 * component types), moves it to the end of Screens and opens it. CloseGameUI closes a screen but
 * keeps it in the list. The typed properties search Screens by class, and AddResChgObj keeps a
 * bounded log of resource changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Makes, opens and closes the screens by index. A screen is made once, from its view file when it
// has one, and kept after closing, so its property stays usable until it is shown again.
public class UIManager
{
    public class InterfaceType
    {
        /// <summary>
        /// Declared before the instances below, because static fields start in text order and each
        /// constructor adds itself here, and Add makes a repeated index fail.
        /// </summary>
        private static readonly Dictionary<int, InterfaceType> All = new Dictionary<int, InterfaceType>();

        public static readonly InterfaceType UI_LOADING = new InterfaceType(1, typeof(UI_Loading));
        /// <summary>
        /// A null class gives a plain UIBase, which then needs the explicit name, because the name
        /// would otherwise be read from the null type.
        /// </summary>
        public static readonly InterfaceType UI_LOGO = new InterfaceType(2, null, "UI_Logo");
        public static readonly InterfaceType MAINUIHINT = new InterfaceType(3, typeof(UI_Hint));
        public static readonly InterfaceType MENULIST = new InterfaceType(4, typeof(UI_MenuList));
        public static readonly InterfaceType MAILSHOP = new InterfaceType(5, typeof(UI_MailShop));
        public static readonly InterfaceType RESOURCE = new InterfaceType(6, typeof(UI_Resource));
        public static readonly InterfaceType PLAYERINFO = new InterfaceType(7, typeof(UI_BackHome));
        public static readonly InterfaceType MAILBOX = new InterfaceType(8, typeof(UI_MailBox));
        public static readonly InterfaceType RANK = new InterfaceType(9, typeof(UI_Rank));
        public static readonly InterfaceType EXPLORE = new InterfaceType(10, typeof(UI_Explore));
        public static readonly InterfaceType EDUCATION = new InterfaceType(11, null, "UI_Education");
        public static readonly InterfaceType DRAGONHINT = new InterfaceType(12, null, "UI_DragonHint");
        public static readonly InterfaceType ONLINESTORE = new InterfaceType(13, typeof(UI_OnlineStore));
        public static readonly InterfaceType MESSAGEBOX = new InterfaceType(14, typeof(UI_MessageBox));
        public static readonly InterfaceType BATTLETIME = new InterfaceType(15, typeof(UI_BattleTime));
        public static readonly InterfaceType DAILYSIGN = new InterfaceType(16, null, "UI_DailySign");
        public static readonly InterfaceType EVENTSIGN = new InterfaceType(17, null, "UI_EventSign");
        public static readonly InterfaceType BARRACKSLIST = new InterfaceType(18, typeof(UI_Troop));
        public static readonly InterfaceType EVENTRANK = new InterfaceType(19, typeof(UI_EventRank));
        public static readonly InterfaceType MISSIONDETAIL = new InterfaceType(20, typeof(UI_MissionDetail));
        public static readonly InterfaceType BATTLEFINISHHINT = new InterfaceType(21, typeof(UI_BattleFinishHint));
        public static readonly InterfaceType ENDBUILDING = new InterfaceType(22, typeof(UI_EndBuilding));
        public static readonly InterfaceType LVUPDETAIL = new InterfaceType(23, typeof(UI_LvupDetail));
        public static readonly InterfaceType GENERALCOMMON = new InterfaceType(24, typeof(UI_GeneralCommon));
        public static readonly InterfaceType CHALLENGE = new InterfaceType(25, typeof(UI_Challenge));
        public static readonly InterfaceType PVPLOSEMESSAGE = new InterfaceType(26, typeof(UI_PvP_LoseMessage));
        public static readonly InterfaceType KAKAO = new InterfaceType(28, typeof(UI_Kakao));
        public static readonly InterfaceType RECOVERTROOP = new InterfaceType(29, typeof(UI_RecoverTroop));
        public static readonly InterfaceType BATTLEMUTUAL = new InterfaceType(30, typeof(UI_BattleMutual));
        // The store opened over a battle is the same store screen.
        public static readonly InterfaceType BATTLESTORE = new InterfaceType(31, typeof(UI_OnlineStore));
        public static readonly InterfaceType NEWACHIEVE = new InterfaceType(32, typeof(UI_AchievementMessage));
        public static readonly InterfaceType CHAT = new InterfaceType(62, typeof(UI_Chat));
        public static readonly InterfaceType GENERAL = new InterfaceType(74, typeof(UI_General));

        public readonly int UIIndex;
        // The screen's class (plain UIBase for screens without their own), and its name (root and view file).
        public readonly Type ScreenType;
        public readonly string Name;

        private InterfaceType(int index, Type screenType, string name = null)
        {
            this.UIIndex = index;
            this.ScreenType = screenType ?? typeof(UIBase);
            // Without a given name the class name is used, and it must then match both the view
            // file and the root object's name.
            this.Name = name ?? screenType.Name;
            All.Add(index, this);
        }

        public static InterfaceType Get(int index)
        {
            InterfaceType type;
            // An unknown index gives null, which ShowGameUI logs and CloseGameUI ignores.
            return All.TryGetValue(index, out type) ? type : null;
        }
    }

    public struct ResChg
    {
        public string IconName;
        public int Delta;
    }

    private const int MAX_RESCHG = 20;
    private static UIManager _Instance;

    public static UIManager Instance
    {
        get { return _Instance ?? (_Instance = new UIManager()); }
    }

    // Screens that exist now, the last shown last.
    public List<UIBase> Screens = new List<UIBase>();
    // Recent resource changes, oldest first.
    public readonly List<ResChg> ResChgList = new List<ResChg>();

    /// <summary>
    /// Each typed property returns the first screen in Screens of that class, closed ones included,
    /// or null if it was never built.
    /// </summary>
    public UI_MessageBox UIMessageBox { get { return this.Get<UI_MessageBox>(); } }
    public UI_BattleTime UIBattleTime { get { return this.Get<UI_BattleTime>(); } }
    public UI_Rank UIRank { get { return this.Get<UI_Rank>(); } }
    public UI_EventRank UIEventRank { get { return this.Get<UI_EventRank>(); } }
    public UI_MenuList UIMenuList { get { return this.Get<UI_MenuList>(); } }
    public UI_MailBox UIMailBox { get { return this.Get<UI_MailBox>(); } }
    public UI_BattleFinishHint UIBattleFinishHint { get { return this.Get<UI_BattleFinishHint>(); } }
    public UI_Hint UIHint { get { return this.Get<UI_Hint>(); } }
    public UI_MailShop UIMailShop { get { return this.Get<UI_MailShop>(); } }
    public UI_EndBuilding UIEndBuilding { get { return this.Get<UI_EndBuilding>(); } }
    public UI_Chat UIChat { get { return this.Get<UI_Chat>(); } }
    public UI_Loading UILoading { get { return this.Get<UI_Loading>(); } }
    public UI_BackHome UIBackHome { get { return this.Get<UI_BackHome>(); } }
    public UI_AchievementMessage UIAchievementMessage { get { return this.Get<UI_AchievementMessage>(); } }
    public UI_MissionDetail UIMissionDetail { get { return this.Get<UI_MissionDetail>(); } }
    public UI_Challenge UIChallenge { get { return this.Get<UI_Challenge>(); } }
    public UI_Troop UITroop { get { return this.Get<UI_Troop>(); } }
    public UI_LvupDetail UILvupDetail { get { return this.Get<UI_LvupDetail>(); } }
    public UI_Explore UIExplore { get { return this.Get<UI_Explore>(); } }
    public UI_OnlineStore UIOnlineStore { get { return this.Get<UI_OnlineStore>(); } }
    public UI_GeneralCommon UIGeneralCommon { get { return this.Get<UI_GeneralCommon>(); } }
    public UI_General UIGeneral { get { return this.Get<UI_General>(); } }
    public UI_Kakao UIKakao { get { return this.Get<UI_Kakao>(); } }
    public UI_RecoverTroop UIRecoverTroop { get { return this.Get<UI_RecoverTroop>(); } }
    public UI_BattleMutual UIBattleMutual { get { return this.Get<UI_BattleMutual>(); } }

    private T Get<T>() where T : UIBase
    {
        foreach (UIBase screen in this.Screens)
        {
            T found = screen as T;
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public UIBase Find(InterfaceType type)
    {
        // Unity's == null is also true for destroyed objects, so destroyed screens leave the list
        // before the lookup.
        this.Screens.RemoveAll(s => s == null);
        // Screens are matched by object name, which Build set from type.Name, so a root renamed
        // later would no longer be found and a second copy would be built.
        return this.Screens.Find(s => s.name == type.Name);
    }

    // show false makes the screen (if missing) and leaves it closed; reopen runs Open again on an open one.
    public void ShowGameUI(int uiIndex, bool show, bool reopen = false)
    {
        InterfaceType type = InterfaceType.Get(uiIndex);
        if (type == null)
        {
            Debug.LogWarning("No screen with index " + uiIndex);
            return;
        }
        UIBase screen = this.Find(type);
        if (screen == null)
        {
            // Build adds the component to an active object, so the screen's Awake runs even when
            // show is false, and only after that is the screen hidden.
            screen = this.Build(type);
            if (!show)
            {
                screen.gameObject.SetActive(false);
            }
        }
        // Moving the screen to the end keeps Screens ordered by last request, hidden requests
        // included.
        this.Screens.Remove(screen);
        this.Screens.Add(screen);
        // A screen made with show false stays closed, with Opened false, until a later show, and
        // an open screen is opened again only with reopen.
        if (show && (reopen || !screen.Opened))
        {
            screen.Open();
        }
    }

    public void CloseGameUI(int uiIndex)
    {
        InterfaceType type = InterfaceType.Get(uiIndex);
        UIBase screen = type == null ? null : this.Find(type);
        // Also closes a screen that is still active with Opened false, as during a closing
        // animation, and hides it at once.
        if (screen != null && (screen.Opened || screen.gameObject.activeSelf))
        {
            screen.Close();
        }
    }

    private UIBase Build(InterfaceType type)
    {
        GameObject root = new GameObject(type.Name);
        // Without a UI Root object, the screen sits at the top of the scene.
        GameObject uiRoot = GameObject.Find("UI Root");
        if (uiRoot != null)
        {
            root.transform.parent = uiRoot.transform;
        }
        string path = Path.Combine(AppContext.BaseDirectory, "data", "views", type.Name + ".txt");
        if (File.Exists(path))
        {
            foreach (string line in File.ReadAllLines(path))
            {
                // Each view line names a child path followed by component types, separated by
                // spaces or tabs, such as Btn_BackHome UIButtonDelegate. Blank lines and lines
                // starting with # are skipped, and . means the root itself.
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0 || parts[0].StartsWith("#"))
                {
                    continue;
                }
                GameObject go = parts[0] == "." ? root : MakePath(root.transform, parts[0]);
                for (int i = 1; i < parts.Length; i++)
                {
                    // Type names are looked up in UIManager's own assembly, first as written and
                    // then with UnityEngine. in front.
                    Type t = typeof(UIManager).Assembly.GetType(parts[i]) ?? typeof(UIManager).Assembly.GetType("UnityEngine." + parts[i]);
                    if (t == null)
                    {
                        Debug.LogError(type.Name + ": no component type " + parts[i]);
                        // An unknown type is logged and skipped, and the other types on the line
                        // are still added.
                        continue;
                    }
                    go.AddComponent(t);
                }
            }
        }
        // The screen component comes last, so its Awake already finds the children and components
        // the view file made.
        UIBase screen = (UIBase)root.AddComponent(type.ScreenType);
        this.Screens.Add(screen);
        return screen;
    }

    /// <summary>
    /// Follows the slash-separated path from the root, reusing children that exist and making
    /// missing ones, so A/B makes A under the root and B under A if they are absent.
    /// </summary>
    private static GameObject MakePath(Transform root, string path)
    {
        Transform t = root;
        foreach (string name in path.Split('/'))
        {
            Transform child = t.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.parent = t;
            }
            t = child;
        }
        return t.gameObject;
    }

    // A resource-change popup: logged and kept among the recent changes.
    public void AddResChgObj(string iconName, int delta, int kind)
    {
        // A zero change makes no entry.
        if (delta == 0)
        {
            return;
        }
        // The format shows the sign either way, so 5 prints as +5 and -3 as -3.
        Debug.Log(string.Format("Resource {0} {1:+0;-0}", iconName, delta));
        this.ResChgList.Add(new ResChg { IconName = iconName, Delta = delta });
        // Keeps at most MAX_RESCHG entries, so the 21st addition drops the oldest.
        if (this.ResChgList.Count > MAX_RESCHG)
        {
            this.ResChgList.RemoveAt(0);
        }
    }

    public bool CheckAnimationUiOpened()
    {
        // True while any screen plays an open or close animation; null entries are skipped.
        return this.Screens.Exists(s => s != null && s.Animating);
    }
}
