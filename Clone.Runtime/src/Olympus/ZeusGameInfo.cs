using System.Collections.Generic;
using Clone.Core.Olympus;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// <para>Live run-state the machine keeps across a spin: bet, auto-spin and free-game counters,
    /// multipliers, wins, and the per-cell result, item and flag arrays with the last round's
    /// snapshot.</para>
    /// </summary>
    public sealed class ZeusGameInfo
    {
        /// <summary>Number of board cells.</summary>
        public const int Cells = 30;

        /// <summary>Applied bet state.</summary>
        public ZeusBetState Bet;
        /// <summary>Total stake of the round being settled.</summary>
        public long TotalBet;

        // auto-spin counter
        /// <summary>Remaining auto-spins (Lua runtime_info.iAutoSpinTimes).</summary>
        public int iAutoSpinTimes;

        // active round request
        /// <summary>Selected request type.</summary>
        public int ReqType;
        /// <summary>Hand stop (true = the player stopped the reels by hand).</summary>
        public bool HandStop;

        // free-game run state
        /// <summary>The session's free-spin total.</summary>
        public int iFreeTotalRound;
        /// <summary>Free spins of the current free-spin bank.</summary>
        public int iFreeTimes;
        /// <summary>Cumulative free-play win of the session.</summary>
        public long iFreeTotalWin;
        /// <summary>Round index inside the free session.</summary>
        public int roundNum;

        /// <summary>Current round's multiplier.</summary>
        public int roundMultiple;

        // per-round win fields
        /// <summary>This spin's multiplier.</summary>
        public int spinMultiple;
        /// <summary>This free spin's multiplier.</summary>
        public int freeGameMultiple;
        /// <summary>The settled round's win.</summary>
        public long roundWin;
        /// <summary>This spin's payline win.</summary>
        public long spinWin;
        /// <summary>This spin's scatter win.</summary>
        public long scatterWin;

        /// <summary>Per-cell result icon.</summary>
        public readonly Zeus_Icon[] resultIcon = new Zeus_Icon[30];

        /// <summary>Settlement cells — Lua's runtime_info.result.</summary>
        public int[] result = new int[30];

        /// <summary>Per-cell item ids.</summary>
        public int[] posItems = new int[30];

        /// <summary>Per-cell flag bits.</summary>
        public readonly int[] posFlags = new int[30];

        /// <summary>The last settled round's result copy.</summary>
        public readonly int[] lastRoundResult = new int[30];

        /// <summary>The last settled round's flag copy.</summary>
        public readonly int[] lastRoundPosFlags = new int[30];

        /// <summary>Prize notes of the last result.</summary>
        public IReadOnlyList<ZeusPrizeNote> listPrizeNote = new ZeusPrizeNote[0];

        /// <summary>
        /// Copies the round's result and flags into lastRoundResult / lastRoundPosFlags — called
        /// after result is fully rebuilt.
        /// </summary>
        public void NoteLastRound()
        {
            // Values are copied, not references, so later writes into result or posFlags leave the
            // snapshot unchanged. Because result is not readonly, the copy reads whichever array
            // it holds at this moment.
            for (int i = 0; i < Cells; i++)
            {
                lastRoundResult[i] = result[i];
                lastRoundPosFlags[i] = posFlags[i];
            }
        }

        /// <summary>The spin win times the spin multiplier, or the plain spin win when there is no multiplier.</summary>
        public long GetWinJQ()
        {
            // A multiplier of zero or below means there is none. For example, spinWin 500 with
            // spinMultiple 3 gives 1500, and with 0 it gives 500.
            return spinMultiple <= 0 ? spinWin : spinWin * spinMultiple;
        }

        /// <summary>The current settlement as the pure mechanics' board type.</summary>
        public ZeusBoard Board()
        {
            // The board is built from the live result and posItems arrays.
            return new ZeusBoard(result, posItems);
        }
    }
}
