// 当前登陆用户的基本信息 (GameMain.CurrentUser, GlobalData.CurrentUser and SelfUserInfo.CurrentUser are this one object)
public class CommonUserInfo
{
    public long Uid;
    public string Nickname = string.Empty;
    public string LoginName = string.Empty;
    public bool Sex;
    public int Coin;
    public int Golden;
    public string win;
    public string escape;

    // 游客账号: 快速注册出来的登录名以 "GOLD" 开头
    public bool IsVisitor()
    {
        return LoginName != null && LoginName.StartsWith("GOLD");
    }
}
