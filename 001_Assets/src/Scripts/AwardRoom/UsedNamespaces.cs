// Namespaces that the match, award room and shop files name in `using` lines only (nothing is used from them).
namespace Eldeto.Game.Common { }
namespace Eldeto.Game.Interface { }
namespace Eldeto.Public.ApiProxy { }
namespace Eldeto.Public.Http { }
namespace Eldeto.Public.Http.Object { }
namespace Eldeto.Public.SparrowLib.Utils { }
namespace Eldeto.UI.Core { }
