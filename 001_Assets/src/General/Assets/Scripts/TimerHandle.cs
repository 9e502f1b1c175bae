// Timer.Wait 到时后的回调
public delegate void TimerHandle();
