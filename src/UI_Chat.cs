// The chat; VisitCityMapData is the player picked in it for a visit.
public class UI_Chat : UIBase
{
    public RVisitCityMapData VisitCityMapData = new RVisitCityMapData();

    // Shown in the player's own city only.
    public void OpenCheck()
    {
        if (Main.GameStatus == EGameStatus.Main)
        {
            if (!this.Opened)
            {
                this.Open();
            }
        }
        else if (this.Opened)
        {
            this.Close();
        }
    }
}
