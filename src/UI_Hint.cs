// The tapped building's hint.
public class UI_Hint : UIBase
{
    public int UnitID;

    public void HintBuilding(int unitID)
    {
        this.UnitID = unitID;
        // Opens only when closed; an open hint just takes the new unit.
        if (!this.Opened)
        {
            this.Open();
        }
    }
}
