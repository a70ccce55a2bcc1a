// Stands in for the PlayerIO client/server's helper namespaces that the game imports but takes no type from.
namespace PlayerIO.QuickStart { internal static class NamespaceMarker { } }
namespace PlayerIOHelper { internal static class NamespaceMarker { } }
