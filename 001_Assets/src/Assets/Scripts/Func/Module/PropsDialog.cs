// 道具模块的提示框 (确认时回调 call)
public delegate void PropsDialog(PropsDialogType type, string msg, System.Action<bool> call);
