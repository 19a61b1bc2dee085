// Stand-in for namespaces that the plugin names in its using lines but calls nothing from: BepInEx's
// IL2CPP utilities and log interpolation, the Il2Cpp interop and base library, Unity's bindings and
// Localization's smart-format variables. Each holds one empty marker so that the namespace exists.
namespace BepInEx.Unity.IL2CPP.Utils { internal static class NamespaceMarker { } }
namespace BepInEx.Core.Logging.Interpolation { internal static class NamespaceMarker { } }
namespace Il2CppInterop.Runtime.Injection { internal static class NamespaceMarker { } }
namespace Il2CppInterop.Runtime.Attributes { internal static class NamespaceMarker { } }
namespace Il2CppInterop.Runtime.Runtime { internal static class NamespaceMarker { } }
namespace Il2CppSystem.Collections { internal static class NamespaceMarker { } }
namespace UnityEngine.Bindings { internal static class NamespaceMarker { } }
namespace UnityEngine.Localization.SmartFormat.PersistentVariables { internal static class NamespaceMarker { } }
