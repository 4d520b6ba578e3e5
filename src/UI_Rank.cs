/*
 * Shows the global or friends' player rank a page at a time and starts a city visit when a row is
 * clicked. Tabs pick the list through the static CurrentUnitList, and Data reads whichever list
 * the city holds for it; a list not held yet is requested while an empty page is drawn.
 * Invaild_function rebuilds Rows and Lines together for the current page, so a row button's Tag
 * indexes Rows. PageRows, PageLines and Visit are static and also serve UI_EventRank.
 */
using System.Collections.Generic;
using UnityEngine;

// The global and friends' ranks, a page of 20 at a time, from the lists the city keeps. A row's
// click visits its player; the glory rank opens from here.
public class UI_Rank : UIBase
{
    public enum UnitTypes
    {
        Global,
        Facebook
    }

    public static UnitTypes CurrentUnitList;
    public UIDraggablePanel UnitListPanel_DraggablePanel;
    public int pageTotalLenth;
    public int CurrentPage;
    public List<string> Lines = new List<string>();
    private List<MainSceneManager.VisitCityPlayerDataBase> Rows = new List<MainSceneManager.VisitCityPlayerDataBase>();

    private void Awake()
    {
        this.UnitListPanel_DraggablePanel = this.transform.Find("UnitListPanel").GetComponent<UIDraggablePanel>();
        this.SetButton("Btn_Global", delegate { this.ShowTab(UnitTypes.Global); });
        this.SetButton("Btn_Friends", delegate { this.ShowTab(UnitTypes.Facebook); });
        // The Tag holds the page step each button adds, -1 or +1, which OnPageClick reads back.
        this.SetButton("Btn_PrevPage", this.OnPageClick).Tag = -1;
        this.SetButton("Btn_NextPage", this.OnPageClick).Tag = 1;
        this.SetButton("Btn_Glory", delegate { Main.UIManager.ShowGameUI(UIManager.InterfaceType.EVENTRANK.UIIndex, true); });
    }

    public override void Open()
    {
        base.Open();
        this.ShowTab(UnitTypes.Global);
    }

    // A list not held yet is asked for; its answer shows it.
    private void ShowTab(UnitTypes type)
    {
        if (type == UnitTypes.Global && Main.MainSceneManager.VisitCityPlayerData == null)
        {
            Main.NetManage.SendMsg_010_001(NetManage.RANK_POINTS);
        }
        else if (type == UnitTypes.Facebook && Main.MainSceneManager.VisitCityPlayerFacebookData == null)
        {
            KakaoManage.Instance.SendIdCacheData();
        }
        this.TabUnitTable(type);
    }

    private void OnPageClick(object sender, object e)
    {
        int page = this.CurrentPage + ((UIButtonDelegate)sender).Tag;
        // Pages outside 0 to pageTotalLenth - 1 are ignored; on page 0 the previous button gives
        // -1 and nothing changes.
        if (page >= 0 && page < this.pageTotalLenth)
        {
            this.CurrentPage = page;
            this.Invaild_function();
        }
    }

    private MainSceneManager.VisitCityPlayerDataBase[] Data
    {
        get
        {
            // Reads the static tab choice, so every instance shows the same list kind.
            return CurrentUnitList == UnitTypes.Global ? Main.MainSceneManager.VisitCityPlayerData : Main.MainSceneManager.VisitCityPlayerFacebookData;
        }
    }

    public void TabUnitTable(UnitTypes type)
    {
        CurrentUnitList = type;
        this.CurrentPage = 0;
        // A list not held yet has no pages.
        MainSceneManager.VisitCityPlayerDataBase[] data = this.Data ?? new MainSceneManager.VisitCityPlayerDataBase[0];
        MainSceneManager.RankUseFunction.Inst.setPageLength(ref data);
        // Scrolls the panel back, since the page is back to 0.
        this.UnitListPanel_DraggablePanel.ResetPosition();
        this.Invaild_function();
    }

    // Redraws the current page from the current list (empty when there is none).
    public void Invaild_function()
    {
        this.Rows = PageRows(this.Data, this.CurrentPage);
        this.Lines = PageLines(this.Rows);
        this.ShowLines("UnitListPanel", this.Lines, this.OnRowClick);
    }

    private void OnRowClick(object sender, object e)
    {
        Visit(this.Rows[((UIButtonDelegate)sender).Tag], MainSceneManager.EnumVisitByUI.Rank);
    }

    public static List<MainSceneManager.VisitCityPlayerDataBase> PageRows(MainSceneManager.VisitCityPlayerDataBase[] data, int page)
    {
        List<MainSceneManager.VisitCityPlayerDataBase> rows = new List<MainSceneManager.VisitCityPlayerDataBase>();
        // Page 2 starts at index 40 and takes at most 20 entries, stopping early at the array's
        // end; null entries are skipped, so a page may hold fewer rows.
        int start = page * MainSceneManager.ONEPAGE_20CONTENTS;
        for (int i = start; data != null && i < data.Length && i < start + MainSceneManager.ONEPAGE_20CONTENTS; i++)
        {
            if (data[i] != null)
            {
                rows.Add(data[i]);
            }
        }
        return rows;
    }

    public static List<string> PageLines(List<MainSceneManager.VisitCityPlayerDataBase> rows)
    {
        // One line per row in the same order; rank 3, LV 12 and score 450 give "3. name Lv12 450".
        return rows.ConvertAll(d => string.Format("{0}. {1} Lv{2} {3}", d.rankNumber, d.name, d.LV, d.score));
    }

    // Asks for the player's city; the answer starts the visit from the list the row was in.
    public static void Visit(MainSceneManager.VisitCityPlayerDataBase row, MainSceneManager.EnumVisitByUI from)
    {
        // visitByUI stays set after the call; UI_EventRank passes Glory here.
        Main.MainSceneManager.visitByUI = from;
        Main.NetManage.SendMsg_010_002(row.ID);
    }
}
