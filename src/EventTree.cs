// Permanent flags set by the game's own events.
public class EventTree
{
    public enum Event_Flag : ushort
    {
        Integral_ReachRank1 = 301,
        Integral_ReachRank2 = 302,
        Integral_ReachRank3 = 303,
        Integral_ReachRank4 = 304,
        Integral_ReachRank5 = 305,
        Serial1_Building_Slot = 66,
        Serial2_Building_Slot = 67,
        Serial3_Building_Slot = 68,
    }
}
