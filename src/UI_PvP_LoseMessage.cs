// The PvP defeat message; GetPvPMessagefirst marks it shown once since entering the city.
public class UI_PvP_LoseMessage : UIBase
{
    public static bool GetPvPMessagefirst;
}
