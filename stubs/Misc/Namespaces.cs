// Outside libraries that src/ only names in `using` lines (nothing of them is used): each namespace only has to exist.
namespace MiniJSON { internal static class NamespaceAnchor { } }
namespace MT.UnityScript.Json { internal static class NamespaceAnchor { } }
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class NamespaceAnchor { } }
namespace UnityEngine.UI { internal static class NamespaceAnchor { } }
namespace UnityEngine.UI.Extensions { internal static class NamespaceAnchor { } }
namespace Firebase.Invites { internal static class NamespaceAnchor { } }
namespace InapptBilling { internal static class NamespaceAnchor { } }
namespace Stores { internal static class NamespaceAnchor { } }
namespace SAFE_PREFS { internal static class NamespaceAnchor { } }
namespace MarketData { internal static class NamespaceAnchor { } }
