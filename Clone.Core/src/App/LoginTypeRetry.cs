/*
 * Counts login-type failures for one instance and gives a back-off pause that doubles from 3 s up
 * to a 30 s cap, asking for an alert only on the first failure.
 */
namespace Clone.Core.App
{
    public sealed class LoginTypeRetry
    {
        public const double FirstPauseSeconds = 3;

        public const double MaxPauseSeconds = 30;

        private int mFailures;

        private bool mAlerted;

        public int Failures => mFailures;

        public double OnFailure(out bool showAlert)
        {
            // The counter saturates at int.MaxValue instead of wrapping; showAlert is true only on
            // this instance's first call.
            if (mFailures < int.MaxValue)
            {
                mFailures++;
            }
            showAlert = !mAlerted;
            mAlerted = true;
            return PauseAfter(mFailures);
        }

        public static double PauseAfter(int failures)
        {
            // failures 1 gives 3, 2 gives 6, 3 gives 12, 4 gives 24, and 5 or more gives 30; zero
            // or negative gives 3. The loop stops once pause reaches the cap, so very large counts
            // stay cheap.
            double pause = FirstPauseSeconds;
            for (int i = 1; i < failures && pause < MaxPauseSeconds; i++, pause *= 2)
            {
            }
            return pause > MaxPauseSeconds ? MaxPauseSeconds : pause;
        }
    }
}
