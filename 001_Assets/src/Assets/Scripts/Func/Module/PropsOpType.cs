// 道具操作的种类 (请求/回应)
public enum PropsOpType
{
    /// <summary>
    /// Values run 0 to 11 in declaration order; PropsRepData.type and PropsReqData.type return one
    /// of them.
    /// </summary>
    FacePackReq,
    FacePackRep,
    PaiSpark,
    KickuserReq,
    KickUserRep,
    Trumpet,
    SayActionReq,
    SayActionRep,
    UseItemReq,
    UseItemRep,
    UpdateBag,
    UserLeftRomm,
}
