/*
 * Forwards the delay and callback to Timer.Wait.
 */
namespace RenbeRio.Helper
{
    // 延时回调 (tag 仅作标记)
    public static class HelperTimer
    {
        public static void Wait(float seconds, TimerHandle handle, string tag)
        {
            Timer.Wait(seconds, handle);
        }
    }
}
