// A building's level-up (or a tech unlock) detail.
public class UI_LvupDetail : UIBase
{
    public ushort BuildID;
    public byte Lv;

    // Diamonds to level up at once: one per minute the level-up takes.
    public int NeedCostMoney()
    {
        return GlobalFunction.GetLvUpMinute(this.BuildID, this.Lv);
    }
}
