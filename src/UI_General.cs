using UnityEngine;

// The generals screen and its tabs; a bag expansion is asked for while the bag can still grow.
public class UI_General : UIBase
{
    public const int TAB_LIST = 0;
    public const int TAB_SELL = 1;
    public const int TAB_MIXTURE = 2;
    public int Tab;
    public int BagPlusCount;

    public override void Open()
    {
        base.Open();
        this.Tab = TAB_LIST;
    }

    public void OnSellClick(object sender, object e)
    {
        this.ShowTab(TAB_SELL);
    }

    public void OpenMixtureTab()
    {
        this.ShowTab(TAB_MIXTURE);
    }

    public void OnBagPlusClick(object sender, object e)
    {
        if (GlobalFunction.CanExpandG_Bag())
        {
            this.BagPlusCount++;
            Debug.Log("General bag expansion asked: " + this.BagPlusCount);
        }
    }

    private void ShowTab(int tab)
    {
        if (!this.Opened)
        {
            this.Open();
        }
        this.Tab = tab;
    }
}
