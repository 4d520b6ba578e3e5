using UnityEngine;

// A hero coin shown in a reward slot: which hero, its grade, and whether it is the copper kind.
public class UI_CoinPrefab : MonoBehaviour
{
    public HeroNameList Hero;
    public int Grade;
    public bool IsCopper;

    public void SetHero(HeroNameList hero, int grade)
    {
        this.Hero = hero;
        this.Grade = grade;
    }
}
