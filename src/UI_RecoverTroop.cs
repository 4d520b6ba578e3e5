// Recovering lost troops for gold.
public class UI_RecoverTroop : UIBase
{
    public int RecoverTroopNum;
    public int GoldPerTroop;

    public int RecoverTroopNeedGold()
    {
        return this.RecoverTroopNum * this.GoldPerTroop;
    }
}
