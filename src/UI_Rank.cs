using System.Collections.Generic;
using UnityEngine;

// The global and friends' ranks, a page of 20 at a time, from the lists the city keeps.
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

    private void Awake()
    {
        this.UnitListPanel_DraggablePanel = this.transform.Find("UnitListPanel").GetComponent<UIDraggablePanel>();
    }

    private MainSceneManager.VisitCityPlayerDataBase[] Data
    {
        get
        {
            return CurrentUnitList == UnitTypes.Global ? Main.MainSceneManager.VisitCityPlayerData : Main.MainSceneManager.VisitCityPlayerFacebookData;
        }
    }

    public void TabUnitTable(UnitTypes type)
    {
        CurrentUnitList = type;
        this.CurrentPage = 0;
        MainSceneManager.VisitCityPlayerDataBase[] data = this.Data;
        int len = data == null ? 0 : data.Length;
        this.pageTotalLenth = (len + MainSceneManager.ONEPAGE_20CONTENTS - 1) / MainSceneManager.ONEPAGE_20CONTENTS;
        this.UnitListPanel_DraggablePanel.ResetPosition();
        this.Invaild_function();
    }

    // Redraws the current page from the current list (empty when there is none).
    public void Invaild_function()
    {
        this.Lines = PageLines(this.Data, this.CurrentPage);
        this.ShowLines("UnitListPanel", this.Lines);
    }

    public static List<string> PageLines(MainSceneManager.VisitCityPlayerDataBase[] data, int page)
    {
        List<string> lines = new List<string>();
        int start = page * MainSceneManager.ONEPAGE_20CONTENTS;
        for (int i = start; data != null && i < data.Length && i < start + MainSceneManager.ONEPAGE_20CONTENTS; i++)
        {
            if (data[i] != null)
            {
                lines.Add(string.Format("{0}. {1} Lv{2} {3}", data[i].rankNumber, data[i].name, data[i].LV, data[i].score));
            }
        }
        return lines;
    }
}
