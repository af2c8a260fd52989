/*
 * Tracks a free-game round as an immutable value. Trigger opens a round from a scatter count. Each
 * Spin returns a new instance with one spin used, retrigger spins added and that spin's total pay
 * added to TotalWin. Callers must keep the returned instance and stop spinning once IsOver is
 * true.
 */
using System;

namespace Clone.Core.Billionaire
{
    public sealed class BillionaireFreeGame
    {
        public const int SpinsForThreeScatters = 8;
        public const int TempFreeSpins4 = 15;
        public const int TempFreeSpins5 = 20;
        public const int TempRetriggerSpins = 5;

        public int SpinsLeft { get; private set; }
        public int TotalRounds { get; private set; }

        public long TotalWin { get; private set; }

        private BillionaireFreeGame(int spinsLeft, int totalRounds, long totalWin)
        {
            SpinsLeft = spinsLeft;
            TotalRounds = totalRounds;
            TotalWin = totalWin;
        }

        public bool IsOver { get { return SpinsLeft <= 0; } }

        public static int SpinsAwarded(int scatterCount)
        {
            if (scatterCount < 3) return 0;
            if (scatterCount == 3) return SpinsForThreeScatters;
            // Five or more scatters all award TempFreeSpins5, so 6 scatters also give 20 spins.
            return scatterCount == 4 ? TempFreeSpins4 : TempFreeSpins5;
        }

        public static BillionaireFreeGame Trigger(int scatterCount)
        {
            int spins = SpinsAwarded(scatterCount);
            // Fewer than three scatters return null, not a game with zero spins.
            return spins == 0 ? null : new BillionaireFreeGame(spins, spins, 0);
        }

        public BillionaireFreeGame Spin(BillionaireMainResult spin)
        {
            if (IsOver) throw new InvalidOperationException("the free game is over");
            int left = SpinsLeft - 1;
            int total = TotalRounds;
            // A retrigger adds to both counters. With 8 spins left and three scatters, 7 + 5 = 12
            // spins remain, and TotalRounds grows by 5.
            if (spin.ScatterCount >= 3)
            {
                left += TempRetriggerSpins;
                total += TempRetriggerSpins;
            }
            return new BillionaireFreeGame(left, total, TotalWin + spin.TotalPay);
        }
    }
}
