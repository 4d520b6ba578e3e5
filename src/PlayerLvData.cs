// The experience needed to reach a player level.
public struct PlayerLvData
{
    public ushort Lv;
    public int NeedExp;
}
