// Another player's city, for a visit.
public class RNet_Friend
{
    public int UserID;
    public RDBMap Map = new RDBMap();
}
