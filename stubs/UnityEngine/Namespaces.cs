// Stand-in for UnityEngine.EventSystems and UnityEngine.Networking: src/ only names these namespaces in `using` lines.
namespace UnityEngine.EventSystems { internal class EventSystemsNamespace { } }
namespace UnityEngine.Networking { internal class NetworkingNamespace { } }
