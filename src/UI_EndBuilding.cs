// Finished buildings; IsFirstRecycleAll marks the first collect-all since entering the city.
public class UI_EndBuilding : UIBase
{
    public bool IsFirstRecycleAll;
}
