// Namespaces that only CommModule's `using` lines name; nothing in them is used.
namespace Matchsvr { }
namespace Support { }
namespace Sm { }
