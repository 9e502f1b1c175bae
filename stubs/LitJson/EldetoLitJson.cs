// Replacement for Eldeto's own copy of LitJson: the code names the namespace Eldeto.Common.LitJson in a using line only (LobbyScene), so it just has to exist.
namespace Eldeto.Common.LitJson
{
    internal static class Marker { }
}
