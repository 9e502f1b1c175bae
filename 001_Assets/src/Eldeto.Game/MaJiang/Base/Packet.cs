// MsgFactory.cs 的 using 所指的命名空间, 其中无类被用到
namespace Eldeto.Common.Packet { }
