// A challenge to another player; targetID is the challenged player.
public class UI_Challenge : UIBase
{
    public int targetID;
}
