// Namespaces that the props files name in `using` lines only (nothing is used from them).
namespace CSslCliNetWork { }
namespace PB { }
namespace PB.Hall { }
namespace PB.Union { }
