using System;

// Troop training and upgrading; the prices to finish at once follow the time left.
public class UI_Troop : UIBase
{
    public DateTime UpgradeEndTime;
    public DateTime TrainEndTime;
    // Length of the chosen upgrade.
    public int UpgradeMinute;

    public int BoostUpgradeMoney
    {
        get { return TimeCost(this.UpgradeEndTime); }
    }

    public int BoostTrainMoney
    {
        get { return TimeCost(this.TrainEndTime); }
    }

    // Diamonds for the chosen upgrade without waiting: one per minute.
    public int NeedCostMoney()
    {
        return this.UpgradeMinute;
    }
}
