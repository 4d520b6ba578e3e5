// A building kind: SubObjKind 3 = troop building, ArmyType = ARMSTYPE of resource buildings,
// BuildSize = blocks per side.
public struct BuildTableData
{
    public ushort ID;
    public ushort SubObjKind;
    public ushort ArmyType;
    public byte BuildSize;
}
