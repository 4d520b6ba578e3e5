using System.Collections.Generic;

// The event (glory) rank, a page of 20 at a time, asked for on opening. A row's click visits its player.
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
    private List<MainSceneManager.VisitCityPlayerDataBase> Rows = new List<MainSceneManager.VisitCityPlayerDataBase>();

    public override void Open()
    {
        base.Open();
        Main.NetManage.SendMsg_010_001(NetManage.RANK_GLORY);
    }

    public void TabUnitTable(EventUnitTypes type)
    {
        CurrentUnitTypes = type;
        this.CurrentPage = 0;
        MainSceneManager.VisitCityPlayerDataBase[] data = Main.MainSceneManager.VisitCityPlayerGloriousBattleData;
        MainSceneManager.RankUseFunction.Inst.setEventPageLength(ref data);
        this.Invaild_function();
    }

    public void Invaild_function()
    {
        this.Rows = UI_Rank.PageRows(Main.MainSceneManager.VisitCityPlayerGloriousBattleData, this.CurrentPage);
        this.Lines = UI_Rank.PageLines(this.Rows);
        this.ShowLines("UnitList", this.Lines, this.OnRowClick);
    }

    // The visit leaves the city, and this screen with it.
    private void OnRowClick(object sender, object e)
    {
        UI_Rank.Visit(this.Rows[((UIButtonDelegate)sender).Tag], MainSceneManager.EnumVisitByUI.Glory);
        this.Close();
    }
}
