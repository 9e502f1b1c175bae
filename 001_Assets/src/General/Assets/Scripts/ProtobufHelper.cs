/*
 * Turns objects into protobuf-net bytes and back, using a MemoryStream.
 */
using System.IO;
using ProtoBuf;

// protobuf 序列化 (本地缓存用); 读不了的字节返回 null
public class ProtobufHelper
{
    public static byte[] Serialize<T>(T obj)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            Serializer.Serialize(ms, obj);
            return ms.ToArray();
        }
    }

    public static T Deserialize<T>(byte[] bytes) where T : class
    {
        try
        {
            using (MemoryStream ms = new MemoryStream(bytes)) return Serializer.Deserialize<T>(ms);
        }
        catch (ProtoException)
        {
            // Only ProtoException becomes null; other exceptions, such as the one new MemoryStream
            // throws for null bytes, still propagate.
            return null;
        }
    }
}
