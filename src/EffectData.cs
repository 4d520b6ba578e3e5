// A skill effect; explain is the message table row that describes it.
public struct EffectData
{
    public ushort ID;
    public ushort explain;
}
