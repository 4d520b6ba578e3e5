// A newly reached achievement.
public class UI_AchievementMessage : UIBase
{
    public AchieveData Data;

    public void LoadAchieveMessageData(AchieveData data)
    {
        this.Data = data;
    }

    // The next new achievement may show once this one closes.
    public override void Close()
    {
        base.Close();
        MainSceneManager.onShow = true;
    }
}
