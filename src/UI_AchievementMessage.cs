// A newly reached achievement.
public class UI_AchievementMessage : UIBase
{
    public AchieveData Data;

    public void LoadAchieveMessageData(AchieveData data)
    {
        this.Data = data;
    }
}
