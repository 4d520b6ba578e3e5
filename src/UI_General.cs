using UnityEngine;

// The generals screen and its tabs; a bag expansion is asked for while the bag can still grow.
public class UI_General : UIBase
{
    public int BagPlusCount;

    public void OnSellClick(object sender, object e)
    {
        this.ShowTab();
    }

    public void OpenMixtureTab()
    {
        this.ShowTab();
    }

    public void OnBagPlusClick(object sender, object e)
    {
        if (GlobalFunction.CanExpandG_Bag())
        {
            this.BagPlusCount++;
            Debug.Log("General bag expansion asked: " + this.BagPlusCount);
        }
    }

    private void ShowTab()
    {
        if (!this.Opened)
        {
            this.Open();
        }
    }
}
