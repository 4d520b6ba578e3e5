// Mission detail; holds a struggle reward until it is handed out.
public class UI_MissionDetail : UIBase
{
    // False while StruggleRewardData waits to be handed out.
    public bool IsGetStruggleReward = true;
    public RNet_StruggleReward StruggleRewardData;

    public void RefreshStruggleReward()
    {
        this.IsGetStruggleReward = true;
        this.StruggleRewardData = default(RNet_StruggleReward);
    }
}
