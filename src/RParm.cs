// A row of the parameter table: four numbers whose meaning depends on the row.
public struct RParm
{
    public int ID;
    public int N1, N2, N3, N4;
}
