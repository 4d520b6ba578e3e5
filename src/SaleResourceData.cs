// One item on sale in the store.
public struct SaleResourceData
{
    public int ID;
    public int Price;
}
