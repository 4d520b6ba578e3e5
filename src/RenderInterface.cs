/// <summary>
/// The per-frame update and depth members that a drawn unit exposes.
/// </summary>
public interface RenderInterface
{
    void Update();
    int Depth { get; set; }
    float ViewPosition { get; }
}
