// A light effect. Kind 0: sprite frames PicName_dir_n (n = 1..LightNumber, FrameTime render frames
// each); other kinds: the particle PicName. Locus: 0 none, 1 straight, 2 parabola, 3 locate.
public struct LightData
{
    // The idle hint shown on the menu when an upgrade is possible.
    public const ushort UPGRADE_TIP_KEY = 90;

    public ushort ID;
    public byte Kind;
    public string PicName;
    public byte LightNumber;
    public byte FrameTime;
    public byte Locus;
}
