// A collection reported to the server: building serial, map index and the food and stone gained.
public struct RNet_BuildGetRes
{
    public int Serial;
    public int Index;
    public int addfood;
    public int addstone;
}
