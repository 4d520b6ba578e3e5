/*
 * Each kind's cost comes from passing its EndTime entry to TimeCost.
 */
using System;

// Food (0) and stone (1) exploring.
public class UI_Explore : UIBase
{
    public DateTime[] EndTime = new DateTime[2];

    public int NeedCostMoney(int kind)
    {
        return TimeCost(this.EndTime[kind]);
    }
}
