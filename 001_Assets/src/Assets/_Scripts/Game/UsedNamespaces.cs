// Namespaces that only `using` lines of the table files name; nothing in them is used.
namespace Eldeto.Game.PublicModule.Interact { }
namespace Eldeto.Game.PublicModule.Voice { }
namespace Eldeto.Game.PublicModule.GameBag { }
namespace Eldeto.Game.PublicModule.RedPack { }
namespace Eldeto.Game.PublicModule.Privilege { }
namespace Eldeto.Game.PublicModule.Setup { }
namespace Eldeto.Game.PublicModule.Lucky { }
namespace Eldeto.Game.PublicModule.Exchange { }
namespace Eldeto.Game.PublicModule.PhoneCard { }
namespace Eldeto.Common.Config { }
namespace Eldeto.Common.Utility { }
namespace Eldeto.Common.MainHall { }
namespace Eldeto.Common.Network { }
namespace Eldeto.Proto { }
