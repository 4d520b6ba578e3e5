// The store (also opened over a battle). Closing it frees the battle shop buttons that opened it.
public class UI_OnlineStore : UIBase
{
    public const int ZONE_TOP = 0;
    public const int ZONE_DIAMOND = 1;
    public int Zone;
    private bool MoveAfterOpen;

    public override void Open()
    {
        base.Open();
        this.Zone = ZONE_TOP;
    }

    public override void Close()
    {
        base.Close();
        if (Main.UIManager.UIBattleTime != null)
        {
            Main.UIManager.UIBattleTime.S02Delegate.Tag = 0;
        }
        if (Main.UIManager.UIBattleMutual != null)
        {
            Main.UIManager.UIBattleMutual.SHOP_Sprite_bbDelegate.Tag = 0;
        }
    }

    public void MoveToDiamondZone()
    {
        this.Zone = ZONE_DIAMOND;
    }

    // Moves once the opening animation has ended.
    public void MoveToDiamondZone_After_Animetion()
    {
        this.MoveAfterOpen = true;
        this.Update();
    }

    private void Update()
    {
        if (this.MoveAfterOpen && !this.Animating)
        {
            this.MoveAfterOpen = false;
            this.MoveToDiamondZone();
        }
    }
}
