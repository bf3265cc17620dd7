// Stand-in for the namespace Stores, which src/ names in a `using` line (GameManager.cs:7) and uses nothing of.
namespace Stores { internal class StoresNamespace { } }
