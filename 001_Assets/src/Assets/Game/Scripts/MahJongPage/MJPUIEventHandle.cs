/// <summary>
/// 手牌操作事件的处理者 (MJPUIOp.Handle)
/// </summary>
public delegate void MJPUIEventHandle(MJPUIEvent ev);
