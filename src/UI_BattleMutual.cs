using UnityEngine;

// The battle's second panel; its shop button opens the store unless the HUD's shop button has.
public class UI_BattleMutual : UIBase
{
    public UIButtonDelegate SHOP_Sprite_bbDelegate;

    private void Awake()
    {
        this.SHOP_Sprite_bbDelegate = this.transform.Find("SHOP_Sprite_bb").GetComponent<UIButtonDelegate>();
        this.SHOP_Sprite_bbDelegate.OnClick_Event = this.OnShopClick;
    }

    private void OnShopClick(object sender, object e)
    {
        UI_BattleTime hud = Main.UIManager.UIBattleTime;
        if (hud != null && hud.S02Delegate.Tag != 0)
        {
            return;
        }
        this.SHOP_Sprite_bbDelegate.Tag = 1;
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.BATTLESTORE.UIIndex, true);
    }
}
