// The city's ground: RoadS[x, y] is 1 where the cell is open road.
public class SceneMap
{
    public byte[,] RoadS = new byte[BuildMode.GRIDCOUNT, BuildMode.GRIDCOUNT];
}
