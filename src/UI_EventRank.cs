using System.Collections.Generic;

// The event (glory) rank, a page of 20 at a time.
public class UI_EventRank : UIBase
{
    public enum EventUnitTypes
    {
        Glory
    }

    public static EventUnitTypes CurrentUnitTypes;
    public int pageTotalLenth;
    public int CurrentPage;
    public List<string> Lines = new List<string>();

    public void TabUnitTable(EventUnitTypes type)
    {
        CurrentUnitTypes = type;
        this.CurrentPage = 0;
        MainSceneManager.VisitCityPlayerDataBase[] data = Main.MainSceneManager.VisitCityPlayerGloriousBattleData;
        // A missing list still shows one page.
        this.pageTotalLenth = data == null ? 1 : (data.Length + MainSceneManager.ONEPAGE_20CONTENTS - 1) / MainSceneManager.ONEPAGE_20CONTENTS;
        this.Invaild_function();
    }

    public void Invaild_function()
    {
        this.Lines = UI_Rank.PageLines(Main.MainSceneManager.VisitCityPlayerGloriousBattleData, this.CurrentPage);
        this.ShowLines("UnitList", this.Lines);
    }
}
