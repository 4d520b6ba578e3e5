// Stands in for three outside namespaces the game's using lines name but take no type from.
namespace FirePanda.Newtonsoft.Json.Linq
{
    // Exists so KakaoManage.cs's using line resolves.
    internal static class JsonLinqPlaceholder
    {
    }
}

namespace CGEngine.Memory
{
    // Exists so PlayerData.cs's using line resolves.
    internal static class MemoryPlaceholder
    {
    }
}

namespace GameAssets
{
    // Exists so UI_MessageBox.3.cs's using line resolves.
    internal static class GameAssetsPlaceholder
    {
    }
}
