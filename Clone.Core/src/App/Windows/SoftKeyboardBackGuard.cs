/*
 * Decides whether a BACK press on Android should be ignored because the soft keyboard is up, or
 * was up within the last half second according to the times fed through Sample.
 */
namespace Clone.Core.App.Windows
{
    /// <summary>
    /// 安卓软键盘收起时误触 BACK 的容忍判定。
    /// 记录最后一次看到键盘可见的时间,在宽限期内吞掉返回键。
    /// </summary>
    public sealed class SoftKeyboardBackGuard
    {
        /// <summary>最后一次看到键盘可见的时刻,负无穷表示从未可见。</summary>
        private double mLastSeenVisible = double.NegativeInfinity;

        /// <summary>宽限期 0.5s。</summary>
        public const double GraceSeconds = 0.5;

        /// <summary>可见度采样,可见时才更新时间戳。</summary>
        public void Sample(bool keyboardVisible, double now)
        {
            if (keyboardVisible)
            {
                mLastSeenVisible = now;
            }
        }

        /// <summary>
        /// 是否吞掉当前 BACK。
        /// </summary>
        public bool SwallowsBack(bool android, bool keyboardVisible, double now)
        {
            if (!android)
            {
                return false;
            }
            if (keyboardVisible)
            {
                return true;
            }
            // Example: if the keyboard was last visible at 10.0, BACK at 10.4 is swallowed and at
            // 10.6 is not; if it was never visible the gap is infinite, so nothing is swallowed.
            return now - mLastSeenVisible <= GraceSeconds;
        }
    }
}
