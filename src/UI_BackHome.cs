/*
 * Shows label lines under the Info child. They hold the player's own name, or, when there is visit
 * data and the game is outside the own city, the visited player's name, level, dragon level and
 * score. The lines are rebuilt on open, on new visit data and every frame in Update. The back-home
 * button, wired once in Awake to return to the own city, is active only in the visit state.
 */
using System.Collections.Generic;
using UnityEngine;

// The player info panel (its level labels are written by GlobalFunction.ReFreshMainUI); while
// visiting it names the visited player, with the button back home.
public class UI_BackHome : UIBase
{
    public MainSceneManager.VisitCityPlayerDataBase VisitData;
    public List<string> Lines = new List<string>();
    private GameObject BackHomeButton;

    private void Awake()
    {
        // Needs a Btn_BackHome child carrying a UIButtonDelegate, as the view file makes, before
        // Awake runs.
        this.BackHomeButton = this.SetButton("Btn_BackHome", delegate { Main.MainSceneManager.MainMode(); }).gameObject;
    }

    public void SetvisitCityData(MainSceneManager.VisitCityPlayerDataBase data)
    {
        this.VisitData = data;
        if (!this.Opened)
        {
            this.Open();
        }
        this.Refresh();
    }

    public override void Open()
    {
        base.Open();
        this.Refresh();
        GlobalFunction.ReFreshMainUI(false);
    }

    private void Update()
    {
        this.Refresh();
    }

    private void Refresh()
    {
        this.BackHomeButton.SetActive(Main.GameStatus == EGameStatus.VisitCity);
        this.Lines.Clear();
        if (this.VisitData != null && Main.GameStatus != EGameStatus.Main)
        {
            this.Lines.Add(string.Format("{0} Lv{1}", this.VisitData.name, this.VisitData.LV));
            this.Lines.Add(string.Format("Dragon Lv{0} {1}", this.VisitData.DragonLv, this.VisitData.score));
        }
        else
        {
            this.Lines.Add(Main.SaveData.PlayerName);
        }
        this.ShowLines("Info", this.Lines);
    }
}
