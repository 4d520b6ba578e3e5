/// <summary>
/// A grid block position given by its X and Y columns.
/// </summary>
public struct RBlockPos
{
    public int X;
    public int Y;

    public RBlockPos(int x, int y)
    {
        this.X = x;
        this.Y = y;
    }
}
