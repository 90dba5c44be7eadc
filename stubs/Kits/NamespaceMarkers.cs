// Stand-ins for kits the scripts only import with `using` (DG.Tweening = DOTween, CielaSpike = Thread Ninja, lf):
// one type each so the namespaces exist.
namespace DG.Tweening { internal static class NamespaceMarker { } }
namespace CielaSpike { internal static class NamespaceMarker { } }
namespace lf { internal static class NamespaceMarker { } }
