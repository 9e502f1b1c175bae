/*
 * Base for DataCache entries: subclasses choose their own byte layout, and SetBytes returns false
 * to make DataCache use the default.
 */
using System.Text;

// 可放入 DataCache 的数据: 自己决定字节格式
public abstract class DataCacheSerialize
{
    public abstract byte[] GetBytes();
    public abstract bool SetBytes(byte[] bytes);

    protected byte[] ToBytes(string str) { return Encoding.UTF8.GetBytes(str); }
    protected string ToString(byte[] bytes) { return Encoding.UTF8.GetString(bytes); }
}
