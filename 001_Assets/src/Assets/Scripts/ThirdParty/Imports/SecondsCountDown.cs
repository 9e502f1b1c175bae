/*
 * Begin stores the start time and the seconds left; LeftSeconds recomputes from DateTime.Now on
 * each read, so it needs no per-frame update.
 */
namespace Eldeto.Game.Utility.Common
{
    //倒计时: 剩余秒数按开始时间点计算, 到期后为负数
    public class SecondsCountDown
    {
        private System.DateTime m_BeginTime; //开始倒计时的时间点
        private bool m_IsCount; //是否已经开始倒计时
        private int m_BeginLeftSeconds; //开始倒计时的时间点的剩余秒数

        public bool IsCount
        {
            get { return this.m_IsCount; }
        }

        //剩余秒数
        public int LeftSeconds
        {
            get
            {
                System.TimeSpan ts = System.DateTime.Now - this.m_BeginTime;
                // The cast truncates toward zero: after Begin(10), 10.5 s still reads 0, and -1
                // first appears after 11 s.
                int left = (int)(this.m_BeginLeftSeconds - ts.TotalSeconds);
                return left;
            }
        }

        //left Seconds to begin count
        public void Begin(int leftSeconds)
        {
            this.m_IsCount = true;
            this.m_BeginTime = System.DateTime.Now;
            this.m_BeginLeftSeconds = leftSeconds;
        }

        public void End()
        {
            // Only IsCount is cleared; LeftSeconds keeps falling from the last Begin.
            this.m_IsCount = false;
        }
    }
}
