// Namespaces that the shop files name in `using` lines only (nothing is used from them).
namespace Eldeto.UI.Core { }
namespace Eldeto.Net { }
namespace Eldeto.Public.Pay { }
namespace Eldeto.Public.ApiProxy { }
namespace Eldeto.Public.SparrowLib.DownladManager { }
namespace Eldeto.Public.SparrowLib.Utils { }
