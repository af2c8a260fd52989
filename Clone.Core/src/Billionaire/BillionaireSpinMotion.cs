/*
 * Computes reel timing and motion for a 5x4 board. StopSequence sets when each column is told to
 * stop: after two or more scatters it inserts a long focus stop, and a quick click cuts the
 * sequence short. Make derives each column's settle, land and sound times from its call time.
 * RollPos, StopPos and Inertia give a reel's position while spinning, while approaching its stop
 * and while overshooting. StripId and Strip read the end and middle reel strips.
 */
using System;

namespace Clone.Core.Billionaire
{
    public static class BillionaireSpinMotion
    {
        public const double RollTime = 0.60;
        public const double FocusTime = 2.70;
        public const double ColumnTimeSpace = 0.17;
        public const double FirstWait = 0.30;

        public const double StartSpeed = 6.0;

        public const double StopApproachSeconds = 0.2;

        public const double InertiaPeakTime = 0.0524;
        public const double InertiaPeak = 0.078;
        public const double InertiaSeconds = 0.1488;
        public const double SettleSeconds = 0.3488;
        public const double ReelStopRate = 0.60;

        /// <summary>
        /// With SettleSeconds at 0.3488, landing comes 0.22672 s after a column's call and the stop
        /// sound 0.20928 s after it.
        /// </summary>
        public static double LandSeconds { get { return SettleSeconds * LandRate; } }
        public static double ReelStopSeconds { get { return ReelStopRate * SettleSeconds; } }
        public const double LandRate = 0.65;
        public const double ScatterDownSeconds = 0.667;

        public const double TempInertiaTangent = 0.0;

        public const int Cols = 5;
        public const int Rows = 4;
        public const int Scatter = 0;

        public static int IconsBeforeColumn(int[] result, int column, int icon)
        {
            int count = 0;
            // Counts the first Rows * column entries, which are the cells of the earlier columns
            // in column-major order. Column 2 counts indexes 0 to 7.
            for (int i = 0; i < Rows * column && i < result.Length; i++)
            {
                if (result[i] == icon)
                {
                    count++;
                }
            }
            return count;
        }

        public static BillionaireColumnStop[] StopSequence(int[] result, bool randomWild, double? quickClickAt, bool[] fullWildColumn)
        {
            var stops = new BillionaireColumnStop[Cols];
            double call = 0.0;
            bool already = false;

            // Moves from start by dur unless a quick click falls inside that span. Then the time
            // snaps to the click, and every later call returns its start unchanged, so all
            // remaining columns stop together.
            Func<double, double, double> step = (double start, double dur) =>
            {
                if (already) return start;
                if (quickClickAt.HasValue && quickClickAt.Value >= start && quickClickAt.Value < start + dur)
                {
                    already = true;
                    return quickClickAt.Value;
                }
                return start + dur;
            };

            // Without randomWild, the first call waits FirstWait twice, once added directly and
            // once through step. That gives 0.6 s unless a click comes earlier.
            if (!randomWild)
            {
                call += FirstWait;
                call = step(call, FirstWait);
            }
            for (int column = 0; column < Cols; column++)
            {
                bool focus = false;
                if (column > 0)
                {
                    // Focus needs at least two scatters in earlier columns and no quick click so
                    // far.
                    focus = !already && IconsBeforeColumn(result, column, Scatter) >= 2;
                }
                // With randomWild, a column flagged as full wild never focuses.
                if (focus && randomWild && fullWildColumn != null && column < fullWildColumn.Length && fullWildColumn[column])
                {
                    focus = false;
                }
                if (focus)
                {
                    // A focus stop waits until every earlier column has settled and then FocusTime
                    // more, and the next column is timed from this one's settle. If column 2
                    // settles at 1.2, focus column 3 is called at 3.9 and the next column starts
                    // from 4.2488.
                    for (int c = 0; c < column; c++)
                    {
                        call = Math.Max(call, stops[c].Settle);
                    }
                    call = step(call, FocusTime);
                    stops[column] = Make(column, true, call);
                    call = stops[column].Settle;
                }
                else
                {
                    stops[column] = Make(column, false, call);
                    // Columns that don't focus are called ColumnTimeSpace apart, for example at
                    // 0.6, 0.77 and 0.94.
                    call = step(call, ColumnTimeSpace);
                }
            }
            return stops;
        }

        private static BillionaireColumnStop Make(int column, bool focus, double call)
        {
            return new BillionaireColumnStop
            {
                Column = column,
                Focus = focus,
                Call = call,
                Settle = call + SettleSeconds,
                Land = call + LandSeconds,
                Sound = call + ReelStopSeconds,
            };
        }

        public static double RollPos(double t)
        {
            return StartSpeed * t;
        }

        public static double StopPos(double stopT, double from, double to, out double rate)
        {
            // The rate is the fraction of the settle time that has passed, and it can go above 1.
            rate = stopT / SettleSeconds;
            // For the first 0.2 s the reel moves linearly from 'from' to 'to', so 0.1 s is
            // halfway. After that it sits at 'to' plus the overshoot. Because 0.2 + 0.1488 equals
            // SettleSeconds, the overshoot ends exactly at settle.
            if (stopT <= StopApproachSeconds)
            {
                return stopT / StopApproachSeconds * (to - from) + from;
            }
            return to + Inertia(stopT - StopApproachSeconds);
        }

        public static double Inertia(double t)
        {
            if (t <= 0.0 || t >= InertiaSeconds)
            {
                return 0.0;
            }
            double d0;
            double p0;
            double d1;
            double p1;
            if (t <= InertiaPeakTime)
            {
                p0 = 0.0; p1 = InertiaPeak; d0 = 0.0; d1 = InertiaPeakTime;
            }
            else
            {
                p0 = InertiaPeak; p1 = 0.0; d0 = InertiaPeakTime; d1 = InertiaSeconds;
            }
            // Cubic Hermite interpolation over two segments: up from 0 to InertiaPeak by
            // InertiaPeakTime, then back to 0 by InertiaSeconds. With zero tangents this reduces
            // to smoothstep, so the midpoint of the rise gives half the peak, 0.039.
            double h = d1 - d0;
            double u = (t - d0) / h;
            double u2 = u * u;
            double u3 = u2 * u;
            double m0 = TempInertiaTangent * h;
            double m1 = TempInertiaTangent * h;
            return (2.0 * u3 - 3.0 * u2 + 1.0) * p0 + (u3 - 2.0 * u2 + u) * m0 + (-2.0 * u3 + 3.0 * u2) * p1 + (u3 - u2) * m1;
        }

        public static int[] Strip(int column)
        {
            if (column < 0 || column >= Cols) throw new ArgumentOutOfRangeException("column");
            // Clone returns a new array, so editing the result leaves the shared strip unchanged.
            return (int[])(column == 0 || column == Cols - 1 ? StripEnds : StripMiddle).Clone();
        }

        public static int StripId(int column, int cursor)
        {
            int[] strip = column == 0 || column == Cols - 1 ? StripEnds : StripMiddle;
            // The C# % operator keeps the cursor's sign, so negative results are wrapped by adding
            // ReelLength. Cursor -1 reads index 84.
            int i = cursor % ReelLength;
            return strip[i < 0 ? i + ReelLength : i];
        }

        public const int ReelLength = 85;

        private static readonly int[] StripEnds = {  // 两边的滚轮
            4, 4, 4, 4, 5, 7, 10, 0, 2, 10, 5, 5, 5, 5, 3, 3, 3, 3, 7, 8, 2, 2, 2, 2, 10,
            6, 10, 4, 4, 4, 6, 10, 8, 3, 6, 6, 6, 6, 2, 2, 2, 8, 9, 9, 9, 9, 10, 5, 5, 9, 4,
            4, 5, 0, 7, 8, 2, 5, 5, 3, 10, 2, 9, 9, 9, 6, 6, 6, 3, 3, 3, 3, 9, 7, 7, 7, 5, 5,
            3, 4, 6, 5, 10, 10, 10,
        };

        private static readonly int[] StripMiddle = {  // 中间滚轮
            4, 4, 4, 4, 5, 7, 9, 0, 3, 9, 5, 5, 5, 5, 4, 4, 4, 4, 7, 10, 2, 2, 2, 2, 10,
            5, 9, 10000, 10000, 10000, 10000, 5, 2, 6, 7, 9, 3, 5, 5, 5, 5, 2, 2, 2,
            10000, 10000, 10000, 10000, 8, 8, 10, 6, 6, 7, 8, 10000, 10000, 10000,
            10000, 3, 3, 3, 5, 0, 7, 8, 2, 6, 6, 10000, 10000, 10000, 10000, 6, 6, 6,
            6, 3, 3, 3, 3, 9, 8, 8, 8,
        };
    }
}
