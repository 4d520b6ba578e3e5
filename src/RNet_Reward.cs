// A battle reward; the amounts are the player's new totals.
public struct RNet_Reward
{
    public ushort[] ItemID;
    public byte[] ItemNum;
    public int AddPoint, Food, Stone, Money, Exp;
    public ushort LV;
    public RNet_Reward_Treasure[] TreasureS;
}
