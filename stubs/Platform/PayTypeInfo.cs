// Stand-in for the native billing bridge's pay type record: one way to pay and whether its app is installed.
public class PayTypeInfo
{
    public string type;     // alipay, alipayv2, weixin, newsky
    public string name;     // shown name
    public bool exist;      // its app is installed on the device

    public PayTypeInfo(string type, string name, bool exist)
    {
        this.type = type;
        this.name = name;
        this.exist = exist;
    }
}
