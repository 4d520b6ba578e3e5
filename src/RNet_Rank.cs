/// <summary>
/// One ranking row: the player, score, place and levels.
/// </summary>
public struct RNet_Rank
{
    public int UserID;
    public string GameName;
    public int PointS;
    public int Rank;
    public ushort Lv;
    public ushort DragonLv;
    public byte NPC_ID;
}
