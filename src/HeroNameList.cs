// Heroes of the hero coins by ID (Hero.csv).
public enum HeroNameList
{
}
