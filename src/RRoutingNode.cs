// One cell of the city's routing grid; BlockBuildID is the UnitID of the building on it, 0 if free.
public struct RRoutingNode
{
    public ushort DepthWeight;
    public ushort KnightWeight;
    public ushort BlockBuildID;
}
