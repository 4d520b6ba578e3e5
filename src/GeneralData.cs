// A general: grade (GeneralClass), troop kind (NpcID) and three attributes at level 1 with their
// growth per level.
public struct GeneralData
{
    public ushort ID;
    public string Name;
    public string PicName;
    public string NameIcon;
    public byte GeneralClass;
    public byte NpcID;
    public int Hp, Ud, Bd;
    public int HpUp, UdUp, BdUp;
}
