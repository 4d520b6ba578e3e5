// The city named in a chat line, for visiting it.
public class RVisitCityMapData
{
    public ushort DLV;
    public int Points;
    public ushort LV;
    public string Name = string.Empty;
}
