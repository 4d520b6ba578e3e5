using System;
using UnityEngine;

// Shared helpers of the game: message boxes, sprites from the tables, number and time conversions,
// cameras and render roots, light-flight math and the main HUD.
public static class GlobalFunction
{
    public const int ONEMIN = 60;
    public const int ONEHR = 3600;
    // Side of a city grid block in world units; block (0,0) starts at the world origin.
    public const float BLOCK_SIZE = 32f;
    private const int FRAME_RATE = 30;
    private const float CLICK_TIME = 0.3f;
    private const float CLICK_MOVE = 10f;
    private const ushort LIGHT_NEW_OPEN = 35;

    private static DateTime s_Send001;
    private static float s_MapCameraSize;
    private static GameObject s_RenderLight, s_RenderSky, s_UICamera;

    #region Message box
    public static void MessageBox(string title, string message)
    {
        MessageBox(title, message, null, 0);
    }

    // A question: OK runs ok, Cancel only closes.
    public static void MessageBox(string title, string message, Action ok)
    {
        MessageBox(title, message, ok, 1);
    }

    // kind 0: an OK button; 1: OK and Cancel; 2: no button, a tap closes it.
    public static void MessageBox(string title, string message, Action ok, int kind)
    {
        UI_MessageBox box = OpenMessageBox();
        if (box == null)
        {
            return;
        }
        switch (kind)
        {
        case 1:
            box.Setup(title, message, ok, (Action)null);
            break;
        case 2:
            box.Setup(title, message, true);
            break;
        default:
            box.Setup(title, message, ok);
            break;
        }
    }

    // The reward reveal; with refreshMainUI the HUD is refreshed when the reveal ends.
    public static void MessageBox(RNet_Reward_Treasure[] treasureS, bool valkyria, bool canClose, bool refreshMainUI)
    {
        if (treasureS == null)
        {
            return;
        }
        UI_MessageBox box = OpenMessageBox();
        if (box == null)
        {
            return;
        }
        Action finish = null;
        if (refreshMainUI)
        {
            finish = () => ReFreshMainUI(false);
        }
        if (valkyria)
        {
            box.SetupValkyria(treasureS, canClose, finish);
        }
        else
        {
            box.Setup(treasureS, canClose, finish);
        }
    }

    private static UI_MessageBox OpenMessageBox()
    {
        UIManager ui = Main.UIManager;
        if (ui == null)
        {
            return null;
        }
        ui.ShowGameUI(UIManager.InterfaceType.MESSAGEBOX.UIIndex, true);
        return ui.UIMessageBox;
    }
    #endregion

    #region Sprites and widgets
    public static void SetActiveCarefully(GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    // atlasName, when given, names the object holding the UIAtlas to use.
    public static void SetSprite(UISprite sprite, string spriteName, string atlasName = "")
    {
        if (sprite == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(atlasName))
        {
            GameObject atlas = GameObject.Find(atlasName);
            if (atlas != null)
            {
                sprite.atlas = atlas.GetComponent<UIAtlas>();
            }
        }
        sprite.spriteName = spriteName ?? string.Empty;
    }

    public static void SetupSprite(UISprite sprite, int id, Func<int, string> getName)
    {
        if (getName != null)
        {
            SetSprite(sprite, getName(id));
        }
    }

    public static string GetUnitPicName(int id)
    {
        return id < 0 || id > byte.MaxValue ? string.Empty : Main.TableManager.GetDataInfo((byte)id).PicName;
    }

    public static string GetSaleIconName(int id)
    {
        return string.Format("SALE{0:000}", id);
    }

    public static string GetGeneralClassNameByLevel(byte classLevel)
    {
        return string.Format("GCLASS_{0:00}", classLevel);
    }

    // With showMax the level cap of the class follows (parameter 84: N1 + N2 per class level);
    // color is an NGUI colour code.
    public static void SetGeneralLv(UILabel label, byte classLevel, byte lv, bool showMax = false, string color = "")
    {
        if (label == null)
        {
            return;
        }
        RParm cap = Main.TableManager.GetParm(84);
        string text = showMax ? string.Format("Lv.{0}/{1}", lv, cap.N1 + cap.N2 * classLevel) : string.Format("Lv.{0}", lv);
        label.text = string.IsNullOrEmpty(color) ? text : string.Format("[{0}]{1}[-]", color, text);
    }

    // One flower per grade, the grade's class icon and background, the picture and the name.
    public static void SetGeneralStyle(ushort generalID, UISprite flower1, UISprite flower2, UISprite flower3, UISprite flower4,
                                       UISprite nameIcon, UISprite classIcon, UISprite icon, UISprite bg, UILabel name)
    {
        GeneralData data = Main.TableManager.GetGeneralData(generalID);
        UISprite[] flowers = { flower1, flower2, flower3, flower4 };
        for (int i = 0; i < flowers.Length; i++)
        {
            if (flowers[i] != null)
            {
                SetActiveCarefully(flowers[i].gameObject, i < data.GeneralClass);
            }
        }
        SetSprite(nameIcon, data.NameIcon);
        SetSprite(classIcon, GetGeneralClassNameByLevel(data.GeneralClass));
        SetSprite(icon, data.PicName);
        SetSprite(bg, string.Format("GBG_{0:00}", data.GeneralClass));
        if (name != null)
        {
            name.text = data.Name;
        }
    }

    // Level 1 values plus growth per level, plus awakening points × parameter 83 × parameter 38.
    public static void CalcGeneralThreeAttr_ForUI(RDBGeneralSpace general, ref int hp, ref int ud, ref int bd)
    {
        if (general == null)
        {
            return;
        }
        GeneralData data = Main.TableManager.GetGeneralData(general.GeneralID);
        RParm plus = Main.TableManager.GetParm((int)ePARM.KAKUSE_PALSPER);
        RParm ex = Main.TableManager.GetParm((int)ePARM.EXPOWERUP);
        int lv = Math.Max(general.Lv - 1, 0);
        hp = data.Hp + data.HpUp * lv + general.HpPlus * plus.N1 * ex.N1;
        ud = data.Ud + data.UdUp * lv + general.HumanPlus * plus.N2 * ex.N2;
        bd = data.Bd + data.BdUp * lv + general.BuildingPlus * plus.N3 * ex.N3;
    }

    // Parameter 85: N1 the most generals a bag may hold, N4 the gold one expansion costs.
    public static bool CanExpandG_Bag()
    {
        RParm p = Main.TableManager.GetParm(85);
        RDBGeneralSpace[] slots = Main.SaveData.GeneralBag.GeneralS;
        int used = 0;
        for (int i = 1; i < slots.Length; i++)
        {
            if (slots[i] != null && slots[i].GeneralID != 0)
            {
                used++;
            }
        }
        return used < Math.Min(p.N1, slots.Length - 1) && Main.SaveData.Gold >= p.N4;
    }

    // Stars by the item's Parm1, background by its grade (Parm2).
    public static void SetEqiStarAndBG(ushort itemID, bool showStars, UISprite star1, UISprite star2, UISprite star3, UILabel name, UISprite bg, UISprite icon)
    {
        ItemData data = Main.TableManager.GetItemData(itemID);
        UISprite[] stars = { star1, star2, star3 };
        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i] != null)
            {
                SetActiveCarefully(stars[i].gameObject, showStars && i < data.Parm1);
            }
        }
        SetSprite(bg, GetGradeBG(data.Parm2));
        SetSprite(icon, data.IconName);
        if (name != null)
        {
            name.text = data.Name;
        }
    }

    // A debris item: its mark and grade background, and "owned/needed" (needed = Parm3).
    public static void SetSprite_and_Value_For_Debris(ItemData data, UISprite icon, UILabel name, UISprite mark, UISprite bg, UILabel value, UILabel need)
    {
        SetSprite(icon, data.IconName);
        SetSprite(mark, "DEBRIS_MARK");
        SetSprite(bg, GetGradeBG(data.Parm2));
        if (name != null)
        {
            name.text = data.Name;
        }
        if (value != null)
        {
            value.text = string.Format("{0}/{1}", Main.SaveData.ItemS.Quant[data.ID], data.Parm3);
        }
        if (need != null)
        {
            need.text = data.Parm3.ToString();
        }
    }

    // Tints the icon by the item's grade (Parm3); byGrade false gives it back its own colours.
    public static void ItemIconChgColor(ushort itemID, UISprite sprite, bool byGrade)
    {
        if (sprite == null)
        {
            return;
        }
        if (!byGrade)
        {
            sprite.color = Color.white;
            return;
        }
        switch (Main.TableManager.GetItemData(itemID).Parm3)
        {
        case 2:
            sprite.color = new Color(0.4f, 1f, 0.4f, 1f);
            break;
        case 3:
            sprite.color = new Color(0.4f, 0.6f, 1f, 1f);
            break;
        case 4:
            sprite.color = new Color(0.8f, 0.4f, 1f, 1f);
            break;
        case 5:
            sprite.color = new Color(1f, 0.6f, 0.2f, 1f);
            break;
        default:
            sprite.color = Color.white;
            break;
        }
    }

    private static string GetGradeBG(int grade)
    {
        return string.Format("EQBG_{0:00}", grade);
    }

    // Sets up (adding it if missing) an idle alpha tween on the object.
    public static void SetTweenAlpha(GameObject go, UITweener.Style style, UITweener.Method method, float duration, float from, float to)
    {
        if (go == null)
        {
            return;
        }
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenAlpha>();
        }
        tween.style = style;
        tween.method = method;
        tween.duration = duration;
        tween.from = from;
        tween.to = to;
        tween.enabled = false;
    }

    // Plays the object's tweens forward (showing it first) or back.
    public static void TweenTargetEvent(GameObject go, bool forward)
    {
        if (go == null)
        {
            return;
        }
        if (forward)
        {
            SetActiveCarefully(go, true);
        }
        foreach (UITweener tween in go.GetComponents<UITweener>())
        {
            tween.Play(forward);
        }
    }

    // A layout offset in UI pixels to world units under the UI root's scale.
    public static Vector3 WorldLocalPostion_To_CameraLocalPostion(Vector3 v)
    {
        GameObject root = GameObject.Find("UI Root");
        return root == null ? v : Vector3.Scale(v, root.transform.lossyScale);
    }

    public static string FormatString(string s)
    {
        return s == null ? string.Empty : s.Replace("\\n", "\n");
    }
    #endregion

    #region Main HUD
    // Writes the resource bar and player info labels; all also refreshes the mail/shop marks.
    public static void ReFreshMainUI(bool all)
    {
        PlayerData save = Main.SaveData;
        UIBase res = Main.UIManager.Find(UIManager.InterfaceType.RESOURCE);
        SetLabel(res, "Lbl_Food", string.Format("{0}/{1}", save.Food, save.MaxFood));
        SetLabel(res, "Lbl_Stone", string.Format("{0}/{1}", save.Stone, save.MaxStone));
        SetLabel(res, "Lbl_Gold", save.Gold.ToString());
        UIBase info = Main.UIManager.Find(UIManager.InterfaceType.PLAYERINFO);
        SetLabel(info, "Lbl_Lv", string.Format("Lv.{0}", save.Lv));
        SetLabel(info, "Lbl_Exp", string.Format("{0}/{1}", save.Exp, save.MaxExp));
        if (all)
        {
            RefreshMenulistNewMail();
        }
    }

    public static void RefreshMenulistNewMail()
    {
        UI_MailShop mailShop = Main.UIManager.UIMailShop;
        if (mailShop != null)
        {
            mailShop.UpdateShopRedMark();
            mailShop.UpdateEventMark();
        }
    }

    // kind 1 food, 2 stone, 3 gold: replays the tweens of that icon of the resource bar.
    public static void Play_UIMain_Animation(int kind)
    {
        Transform icon = GetUIMainIcon(kind);
        if (icon == null)
        {
            return;
        }
        foreach (UITweener tween in icon.gameObject.GetComponents<UITweener>())
        {
            tween.Reset();
            tween.Play(true);
        }
    }

    // World position of that icon (the bar itself without it; the origin without a bar).
    public static Vector3 Get_UIMain_Position(int kind)
    {
        Transform icon = GetUIMainIcon(kind);
        if (icon != null)
        {
            return icon.position;
        }
        UIBase res = Main.UIManager.Find(UIManager.InterfaceType.RESOURCE);
        return res == null ? Vector3.zero : res.transform.position;
    }

    private static Transform GetUIMainIcon(int kind)
    {
        UIBase res = Main.UIManager.Find(UIManager.InterfaceType.RESOURCE);
        if (res == null)
        {
            return null;
        }
        switch (kind)
        {
        case 1:
            return res.transform.FindChild("Sprite_Food");
        case 2:
            return res.transform.FindChild("Sprite_Stone");
        case 3:
            return res.transform.FindChild("Sprite_Gold");
        }
        return null;
    }

    private static void SetLabel(UIBase screen, string child, string text)
    {
        Transform t = screen == null ? null : screen.transform.FindChild(child);
        UILabel label = t == null ? null : t.GetComponent<UILabel>();
        if (label != null)
        {
            label.text = text;
        }
    }

    // The castle's level-up opens new content: a light flies from it to the menu bar, and the HUD
    // is refreshed when it lands. False when there is nowhere to fly to.
    public static bool CheckShowLight_BuildLvUp(BuildEditUnit unit)
    {
        return unit != null && unit.TableData.ID == 101;
    }

    public static bool SetShowLight(BuildEditUnit unit, GameObject parent)
    {
        UI_MenuList menu = Main.UIManager.UIMenuList;
        Component item = menu == null ? null : menu.GetItem(1, 0);
        Camera cam = MainCamera;
        if (unit == null || item == null || cam == null)
        {
            return false;
        }
        Vector3 start = unit.Position + cam.transform.forward * -100;
        return Main.RenderManager.ShowLightObject(LIGHT_NEW_OPEN, 1, item.transform.position, start, () => ReFreshMainUI(true), parent) != null;
    }

    public static ushort GetUpgradeAndHPPlusLightID_BySize(byte buildSize)
    {
        if (buildSize <= 2)
        {
            return 31;
        }
        return buildSize == 3 ? (ushort)32 : (ushort)33;
    }
    #endregion

    #region Items and numbers
    public static bool CheckTechEducationMission(int missionID)
    {
        RParm p = Main.TableManager.GetParm(121);
        return p.N1 > 0 && missionID >= p.N1 && missionID <= p.N2;
    }

    public static void AddCommItem(ushort id, int num)
    {
        byte[] quant = Main.SaveData.ItemS.Quant;
        if (id > 0 && id < quant.Length)
        {
            quant[id] = Int_To_Byte(quant[id] + num);
        }
    }

    // The server's new counts of the listed items.
    public static void SetupItemNums(ushort[] itemID, byte[] itemNum)
    {
        if (itemID == null || itemNum == null)
        {
            return;
        }
        byte[] quant = Main.SaveData.ItemS.Quant;
        for (int i = 0; i < itemID.Length && i < itemNum.Length; i++)
        {
            if (itemID[i] > 0 && itemID[i] < quant.Length)
            {
                quant[itemID[i]] = itemNum[i];
            }
        }
    }

    public static byte Int_To_Byte(int v)
    {
        return (byte)Mathf.Clamp(v, byte.MinValue, byte.MaxValue);
    }

    public static uint Int_To_Uint(int v)
    {
        return v < 0 ? 0u : (uint)v;
    }

    public static ushort Int_To_Ushort(int v)
    {
        return (ushort)Mathf.Clamp(v, ushort.MinValue, ushort.MaxValue);
    }

    public static byte Ushort_To_Byte(ushort v)
    {
        return v > byte.MaxValue ? byte.MaxValue : (byte)v;
    }

    public static byte GetMarket()
    {
        return GameSet.MARKET;
    }
    #endregion

    #region Time
    public static DateTime ServerDateTime
    {
        get { return Main.SaveData == null ? DateTime.Now : DateTime.Now + Main.SaveData.TimeDiff; }
    }

    // When the login request went out; until it is set, now.
    public static DateTime Send_001_Timestamp
    {
        get { return s_Send001 == default(DateTime) ? DateTime.Now : s_Send001; }
        set { s_Send001 = value; }
    }

    public static int DateTimeToTimeGapSecond(DateTime from, DateTime to)
    {
        double s = (to - from).TotalSeconds;
        return s >= int.MaxValue ? int.MaxValue : s <= int.MinValue ? int.MinValue : (int)s;
    }

    public static string FrameToTimeString(int frame)
    {
        int sec = Math.Max(frame, 0) / FRAME_RATE;
        return string.Format("{0}:{1:00}", sec / 60, sec % 60);
    }

    // index: the event's first entry with a discount in force.
    public static bool CheckHaveEvent(ushort eventID, out ushort index)
    {
        index = 0;
        EventInfo info;
        if (Main.Event_Info == null || !Main.Event_Info.TryGetValue(eventID, out info) || info == null || info.Discount == null)
        {
            return false;
        }
        for (int i = 0; i < info.Discount.Length; i++)
        {
            if (info.Discount[i] > 0f && info.Discount[i] != 1f)
            {
                index = (ushort)i;
                return true;
            }
        }
        return false;
    }

    public static int GetLvUpMinute(ushort id, byte lv)
    {
        return Main.TableManager.GetBuildData(id, lv).Minute;
    }
    #endregion

    #region Cameras, touch and render roots
    public static Camera MainCamera
    {
        get { return Camera.main; }
    }

    public static Camera UICamera
    {
        get
        {
            if (s_UICamera == null)
            {
                s_UICamera = GameObject.Find("UI Root/Camera");
            }
            return s_UICamera == null ? null : s_UICamera.GetComponent<Camera>();
        }
    }

    public static GameObject RenderLight
    {
        get { return s_RenderLight != null ? s_RenderLight : (s_RenderLight = GameObject.Find("Render Light")); }
    }

    public static GameObject RenderSky
    {
        get { return s_RenderSky != null ? s_RenderSky : (s_RenderSky = GameObject.Find("Render Sky")); }
    }

    // The render frame, advanced by RenderManage.Update.
    public static int RenderFrameCount
    {
        get { return RenderManage.Instance.RenderFrameCount; }
        set { RenderManage.Instance.RenderFrameCount = value; }
    }

    // Parameter 2 N1: the city camera's orthographic size on entering.
    public static float GetCameraBeginZoom()
    {
        return Main.TableManager.GetParm(2).N1;
    }

    public static float MapCameraSize
    {
        get { return s_MapCameraSize; }
        set
        {
            s_MapCameraSize = value;
            Camera cam = MainCamera;
            if (cam != null && value > 0f)
            {
                cam.orthographicSize = value;
            }
        }
    }

    // A tap: released within CLICK_TIME seconds and CLICK_MOVE pixels of the press.
    public static bool CheckClickMode(float touchTime, Vector2 startPos, Vector2 endPos)
    {
        return Time.time - touchTime < CLICK_TIME && Vector2.Distance(startPos, endPos) < CLICK_MOVE;
    }

    // The grid block under a world point; (-1,-1) off the grid.
    public static RBlockPos GetDataBlockPosition(Vector3 point)
    {
        int x = Mathf.FloorToInt(point.x / BLOCK_SIZE);
        int y = Mathf.FloorToInt(point.y / BLOCK_SIZE);
        if (x < 0 || y < 0 || x >= BuildMode.GRIDCOUNT || y >= BuildMode.GRIDCOUNT)
        {
            return new RBlockPos(-1, -1);
        }
        return new RBlockPos(x, y);
    }

    public static void SetCameraRotate(GameObject go)
    {
        Camera cam = MainCamera;
        if (go != null && cam != null)
        {
            go.transform.rotation = cam.transform.rotation;
        }
    }
    #endregion

    #region Light flight
    // 0 left-up, 1 left-down, 2 right-up, 3 right-down of the start.
    public static byte GetTargetDir(Vector3 target, Vector3 start)
    {
        bool up = target.y >= start.y;
        if (target.x < start.x)
        {
            return up ? (byte)0 : (byte)1;
        }
        return up ? (byte)2 : (byte)3;
    }

    // Tangents of an arc bulging upward by the flight's length.
    public static Vector3 GetHermiteStartVector(Vector3 target, Vector3 start)
    {
        Vector3 d = target - start;
        return new Vector3(d.x, d.y + d.magnitude, d.z);
    }

    public static Vector3 GetHermiteTargetVector(Vector3 target, Vector3 start)
    {
        Vector3 d = target - start;
        return new Vector3(d.x, d.y - d.magnitude, d.z);
    }

    // Cubic Hermite point at s (0..1) from p0 with tangent t0 to p1 with tangent t1.
    public static Vector3 Vector3Hermite(Vector3 p0, Vector3 t0, Vector3 p1, Vector3 t1, float s)
    {
        float s2 = s * s, s3 = s2 * s;
        return p0 * (2 * s3 - 3 * s2 + 1) + t0 * (s3 - 2 * s2 + s) + p1 * (3 * s2 - 2 * s3) + t1 * (s3 - s2);
    }
    #endregion
}
