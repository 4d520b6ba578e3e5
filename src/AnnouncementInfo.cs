// The server's announcement, shown on request.
public class AnnouncementInfo
{
    /// <summary>
    /// Created on the first read of Instance and kept from then on, with no locking.
    /// </summary>
    private static AnnouncementInfo s_Instance;

    public string Title = string.Empty;
    public string Message = string.Empty;

    public static AnnouncementInfo Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new AnnouncementInfo();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Shows nothing when Message is null or empty; an empty Title falls back to the untitled
    /// caption.
    /// </summary>
    public void ShowMeeseage()
    {
        if (string.IsNullOrEmpty(this.Message))
        {
            return;
        }
        GlobalFunction.MessageBox(string.IsNullOrEmpty(this.Title) ? CONSTSTRING.UI_MB_UNTITLED : this.Title, this.Message);
    }
}
