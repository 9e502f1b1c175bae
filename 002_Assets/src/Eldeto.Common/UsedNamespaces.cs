// Namespaces that only `using` lines of the protocol files name; nothing in them is used.
namespace Data { }
namespace Protocol { }
namespace GDGame { }
namespace Eldeto.MsgData { }
namespace Common { }
namespace DnD { }
namespace Utility { }
