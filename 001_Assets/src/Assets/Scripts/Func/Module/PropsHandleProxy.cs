// 道具回应的界面回调
public delegate void PropsHandleProxy(PropsRepData data);
