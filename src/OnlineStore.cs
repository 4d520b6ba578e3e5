using System.Collections.Generic;

// The store's sale list (filled from the market answer) and its prices.
public class OnlineStore
{
    private static OnlineStore _Inst;

    public static OnlineStore Inst
    {
        get { return _Inst ?? (_Inst = new OnlineStore()); }
    }

    public readonly Dictionary<int, SaleResourceData> Sales = new Dictionary<int, SaleResourceData>();

    // The given entry's price when it is the asked item, else the listed one; 0 for an item not on sale.
    public int GetPriceByID(SaleResourceData data, int id)
    {
        if (data.ID == id && id != 0)
        {
            return data.Price;
        }
        SaleResourceData sale;
        return this.Sales.TryGetValue(id, out sale) ? sale.Price : 0;
    }
}
