/*
 * Holds shared real-name authentication state: the entered name and ID, the local validation flags
 * the dialog writes, and the flags from the server reply. It also defines the request result type
 * that the dialog reads.
 */
using System.Text;

public class TAuthentication : TSingleton<TAuthentication>
{

    public string Name { get; set; }
    public string Identification { get; set; }

    /// <summary>
    /// 是否请求过实名认证 不能作为过滤条件
    /// </summary>
    public bool isRequestHasAuthentication { get; set; }

    /// <summary>
    /// 请求返回得到是否有实名认证：
    /// Invaild:false,
    /// Valid:true
    /// </summary>
    public bool hasAuthentication { get; set; }

    /// <summary>
    /// 用于实名认证内部的姓名是否符合规则（不请求）
    /// </summary>
    public bool IsNameInputOk { get; set; }

    /// <summary>
    /// 用于实名认证内部的身份证是否符合规则（不请求）
    /// </summary>
    public bool IsIdentificationInputOk { get; set; }

    /// <summary>
    /// Submission is allowed only when both local checks passed.
    /// </summary>
    public bool IsAllInputOk
    {
        get
        {
            return IsNameInputOk && IsIdentificationInputOk;
        }
    }

    /// <summary>
    /// Multi-line debug dump with rich-text bold labels.
    /// </summary>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.AppendLine("<b>Name</b>: " + Name);
        sb.AppendLine("<b>Identification</b>: " + Identification);
        sb.AppendLine("<b>hasAuthentication</b>: " + hasAuthentication);
        sb.AppendLine("<b>IsAllInputOk</b>: " + IsAllInputOk.ToString());
        sb.AppendLine("<b>IsNameInputOk</b>: " + IsNameInputOk.ToString());
        sb.AppendLine("<b>IsIdentificationInputOk</b>: " + IsIdentificationInputOk.ToString());
        return sb.ToString();
    }
}

public class TAuthenticationReqResult : TSingleton<TAuthenticationReqResult>
{

    /// <summary>
    /// 验证成功返回值
    /// </summary>
    public bool Success;

    /// <summary>
    /// 不成功的返回文案
    /// </summary>
    public string FailInfo;

    public override string ToString()
    {
        // base.ToString is object's and gives the type name; the fail text appears only when
        // Success is false, e.g. "TAuthenticationReqResult: [X] reason.".
        return string.Format("{0}: [{1}] {2}.",
            base.ToString(),
            Success ? "V" : "X",
            Success ? string.Empty : FailInfo);
    }
}
