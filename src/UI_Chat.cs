// The chat; VisitCityMapData is the player picked in it for a visit.
public class UI_Chat : UIBase
{
    public RVisitCityMapData VisitCityMapData = new RVisitCityMapData();
}
