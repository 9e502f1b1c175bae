//动画播放指定次数后停止的回调
public delegate void AnimStopOnPlayTimes();
