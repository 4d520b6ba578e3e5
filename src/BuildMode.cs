public static class BuildMode
{
    // Cells per side of the city's routing grid.
    public const int GRIDCOUNT = 40;
}
