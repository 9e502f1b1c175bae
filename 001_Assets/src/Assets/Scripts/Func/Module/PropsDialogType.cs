// 道具提示框的种类
public enum PropsDialogType
{
    /// <summary>
    /// Values run 0 to 3 in declaration order; PropsDialog receives one as its type.
    /// </summary>
    BuyConfirm,
    UseConfirm,
    BuySuccess,
    ShowMsg,
}
