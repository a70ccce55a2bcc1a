// Stands in for library namespaces the game imports but takes no type from; each needs one type to exist in metadata.
namespace DG.Tweening { internal static class NamespaceMarker { } }
namespace DG.Tweening.Core { internal static class NamespaceMarker { } }
namespace DG.Tweening.Plugins.Options { internal static class NamespaceMarker { } }
namespace I2.Loc { internal static class NamespaceMarker { } }
namespace Matchvs { internal static class NamespaceMarker { } }
namespace P31 { internal static class NamespaceMarker { } }
namespace Prime31 { internal static class NamespaceMarker { } }
namespace Mono.Xml { internal static class NamespaceMarker { } }
namespace Json { internal static class NamespaceMarker { } }
namespace Facebook.MiniJSON { internal static class NamespaceMarker { } }
namespace AssemblyCSharpFirstpass { internal static class NamespaceMarker { } }
namespace UnityEngine.Advertisements { internal static class NamespaceMarker { } }
