// A unit (troop kind or picture of a unit such as a chest).
public struct NpcData
{
    public byte ID;
    public byte ArmyType;
    public string PicName;
}
