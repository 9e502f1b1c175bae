/*
 * Holds a registration's user id, names, password and its MD5, sex, failure text and a
 * password-changed flag; Clone copies every field into a new object.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 注册任务的变量与结果.
    /// </summary>
    public class VarRegisterQuickly
    {
        public uint UserId;
        public string LoginName;
        public string NickName;
        public string Password;
        public string PswMD5;
        public string FailInfo;
        public bool Sex;
        public bool PswChanged;

        public VarRegisterQuickly(uint userId, string loginName, string nickName, string password, string pswMD5, string failInfo, bool sex, bool pswChanged)
        {
            UserId = userId;
            LoginName = loginName;
            NickName = nickName;
            Password = password;
            PswMD5 = pswMD5;
            FailInfo = failInfo;
            Sex = sex;
            PswChanged = pswChanged;
        }

        public static VarRegisterQuickly Clone(VarRegisterQuickly v)
        {
            // Clone always builds the base type, so cloning a VarRegisterNewGame yields a plain
            // VarRegisterQuickly.
            return new VarRegisterQuickly(v.UserId, v.LoginName, v.NickName, v.Password, v.PswMD5, v.FailInfo, v.Sex, v.PswChanged);
        }

        public override string ToString()
        {
            // GetType().Name makes subclasses print their own name. Password, MD5 and sex are left
            // out.
            return string.Format("{0}: userId={1}, login={2}, nick={3}, pswChanged={4}, info={5}", GetType().Name, UserId, LoginName, NickName, PswChanged, FailInfo);
        }
    }
}
