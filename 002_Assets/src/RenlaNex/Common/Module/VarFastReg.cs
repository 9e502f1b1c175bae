/*
 * Holds a fast registration's login name, nickname, password, sex and failure text.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 快速注册任务的变量与结果.
    /// </summary>
    public class VarFastReg
    {
        public string LoginName;
        public string NickName;
        public string Password;
        public string FailInfo;
        public bool Sex;

        public VarFastReg(string loginName, string nickName, string password, string failInfo, bool sex)
        {
            LoginName = loginName;
            NickName = nickName;
            Password = password;
            FailInfo = failInfo;
            Sex = sex;
        }

        public static VarFastReg Clone(VarFastReg v)
        {
            // Builds a new object with the same values, so the copy's fields can be reassigned
            // without touching v; v must not be null.
            return new VarFastReg(v.LoginName, v.NickName, v.Password, v.FailInfo, v.Sex);
        }

        public override string ToString()
        {
            // The log form leaves out the password.
            return string.Format("VarFastReg: login={0}, nick={1}, sex={2}, info={3}", LoginName, NickName, Sex, FailInfo);
        }
    }
}
