/// <summary>
/// 麻将牌动画完成的回调
/// </summary>
public delegate void MJPUIDelegate();
