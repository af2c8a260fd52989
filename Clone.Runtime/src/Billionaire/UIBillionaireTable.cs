using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Billionaire
{
    /// <summary>UIBillionaireTable.lua, the front board surface: the five
    /// reel columns, the roll and stop sequence, the quick stop and the win
    /// lighting.</summary>
    [PortOf("UIBillionaireTable.lua")]
    public sealed class UIBillionaireTable : MonoBehaviour
    {
        /// <summary>Set by the board in Awake and cleared when that board is
        /// destroyed. Null until a board is created.</summary>
        public static UIBillionaireTable Instance { get; private set; }

        /// <summary>The current board, [index] = icon id, read per cell through
        /// BillionaireBars.CellAt. Null before the first OnRecvBaseInfo.</summary>
        public int[] Board { get; private set; }

        /// <summary>How many times a board has been entered. 0 before the first.</summary>
        public int Entered { get; private set; }

        /// <summary>
        /// Starts empty so ColumnCount and the column loops see zero columns rather than null
        /// before Awake runs.
        /// </summary>
        UIBillionaireTableColumn[] mColumns = new UIBillionaireTableColumn[0];

        GameObject mask;
        GameObject goNormalBg;
        GameObject goNormalTableBg;
        GameObject bigWinEff;
        GameObject bigWinEff2;
        GameObject goNormalCenterSpin;
        GameObject goRespinCenterSpin;

        GameObject[] mainParts;
        GameObject[] freeParts;

        BillionaireM1Progress progressM1;
        BillionaireRandomWildTable randomWildTable;
        BillionaireRespinTable respinTable;

        GameObject darkMask;

        /// <summary>
        /// Reset to 0 by Roll; TakeLandedScatterNum raises it by one per landed scatter.
        /// </summary>
        int mLandedScatterNum = 0;

        bool mQuickStop = false;

        /// <summary>
        /// True only while a QuickStopYield wait window is open; a quick stop taken then skips the
        /// rest of the stop sequence.
        /// </summary>
        bool mCurKeyOpen = false;
        /// <summary>
        /// Once set, every later QuickStopYield of this stop sequence returns at once; cleared by
        /// Roll through ResetQuickStop.
        /// </summary>
        bool mAlreadyQuickStop = false;

        Coroutine mCoStop;
        /// <summary>
        /// Null whenever no win cycle runs; StopShowWin stops it and clears it.
        /// </summary>
        Coroutine mCoShowWin;

        void Awake()
        {
            // A later board replaces the instance; OnDestroy only clears it when it still points
            // at this board.
            Instance = this;

            var h = LuaHost.Of(this, null);

            // Only the column objects that carry a column component are kept.
            var cols = new List<UIBillionaireTableColumn>();
            foreach (var go in h.GoArray("columns"))
            {
                var c = go != null ? go.GetComponent<UIBillionaireTableColumn>() : null;
                if (c != null) cols.Add(c);
            }
            mColumns = cols.ToArray();

            mask = h.Go("mask");
            goNormalBg = h.Go("goNormalBg");
            goNormalTableBg = h.Go("goNormalTableBg");
            bigWinEff = h.Go("bigWinEff");
            bigWinEff2 = h.Go("bigWinEff2");
            goNormalCenterSpin = h.Go("goNormalCenterSpin");
            goRespinCenterSpin = h.Go("goRespinCenterSpin");
            mainParts = h.GoArray("mainParts").ToArray();
            freeParts = h.GoArray("freeParts").ToArray();
            progressM1 = h.Port<BillionaireM1Progress>("progressM1");
            randomWildTable = h.Port<BillionaireRandomWildTable>("randomWildTable");
            respinTable = h.Port<BillionaireRespinTable>("respinTable");
            darkMask = h.Go("darkMask");
        }

        void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        public int ColumnCount { get { return mColumns.Length; } }
        public UIBillionaireTableColumn Column(int i) { return mColumns[i]; }

        /// <summary>Enters a board: seats it, shows the main game parts, leaves
        /// the re-spin state, clears the random wild table and hides the dark
        /// mask.</summary>
        public void OnRecvBaseInfo(bool spinEnded, int[] baseResult)
        {
            // Board must be seated before RefreshRespinState, which lays it onto the columns
            // through SetTable.
            Board = Clone.Core.Billionaire.BillionaireBars.EnterBoard(spinEnded, baseResult);
            RefreshMainOrFree(true);
            RefreshRespinState(false);
            if (randomWildTable != null) randomWildTable.Clear();
            if (darkMask != null)
            {
                // Includes inactive children, so the renderer is found and hidden even if it is
                // already off.
                var mat = darkMask.GetComponentInChildren<SpriteRenderer>(true);
                if (mat != null) mat.gameObject.SetActive(false);
            }
            // Counted last, after the board and every part are set.
            ++Entered;
        }

        void RefreshMainOrFree(bool isMain)
        {
            foreach (var g in mainParts) if (g != null) g.SetActive(isMain);
            foreach (var g in freeParts) if (g != null) g.SetActive(!isMain);
        }

        /// <summary>mask, goNormalBg and goNormalTableBg are shown when not in
        /// re-spin; the normal center spin shows when not in re-spin, the
        /// re-spin center spin when in re-spin; both big win effects are
        /// hidden.</summary>
        void RefreshRespinState(bool isRespin)
        {
            if (mask != null) mask.SetActive(!isRespin);
            if (goNormalBg != null) goNormalBg.SetActive(!isRespin);
            if (goNormalTableBg != null) goNormalTableBg.SetActive(!isRespin);
            // The progress is shown and re-initialised on every refresh, re-spin or not.
            if (progressM1 != null) { progressM1.gameObject.SetActive(true); progressM1.Init(); }
            // Rebuilds every column from Board, which stops any roll and parks all cells in idle.
            SetTable(Board);
            // Always false here, whatever isRespin is.
            if (respinTable != null) respinTable.RefreshRespinState(false);
            if (goNormalCenterSpin != null) goNormalCenterSpin.SetActive(!isRespin);
            if (goRespinCenterSpin != null) goRespinCenterSpin.SetActive(isRespin);
            if (bigWinEff != null) bigWinEff.SetActive(false);
            if (bigWinEff2 != null) bigWinEff2.SetActive(false);
        }

        /// <summary>True from Roll until OnInfoNotice has seen every column
        /// stop.</summary>
        public bool Rolling { get; private set; }

        /// <summary>Whether the last round handed to OnInfoNotice was a random
        /// wild round.</summary>
        public bool IsRandomWildRound { get; private set; }

        public int LastResultColumns { get; private set; }

        /// <summary>Counts one more landed scatter for this roll and returns
        /// the new count.</summary>
        public int TakeLandedScatterNum()
        {
            // Pre-increment: the first landed scatter of a roll returns 1.
            return ++mLandedScatterNum;
        }

        /// <summary>Starts every column rolling and opens the quick stop.</summary>
        public void Roll()
        {
            mLandedScatterNum = 0;
            // The win cycle must be stopped before the columns roll, or it keeps lighting cells
            // that are being replaced.
            StopShowWin();
            // A stop sequence still running from the last roll would call Stop on the new roll's
            // columns.
            if (mCoStop != null) { StopCoroutine(mCoStop); mCoStop = null; }
            foreach (var column in mColumns) column.Roll();
            Rolling = true;
            // Clears quick stop state left from the last roll, so it cannot cut into this roll's
            // waits.
            ResetQuickStop();
            Sound.Play("billionaire_reeel_start");
            BillionaireEvents.Add("E03.roll_start");
        }

        void ResetQuickStop()
        {
            mQuickStop = false;
            mCurKeyOpen = false;
            mAlreadyQuickStop = false;
        }

        /// <summary>The player's quick stop: ends the current wait window and,
        /// if one was open, skips every later one of this stop sequence.</summary>
        public void QuickStop()
        {
            mQuickStop = true;
            var bottom = Slot_New_BottomPanel.Instance;
            if (bottom != null) bottom.SetCanQuickStop(false);
            // A quick stop outside an open window only ends the current wait; it does not skip
            // later ones.
            if (mCurKeyOpen)
            {
                mAlreadyQuickStop = true;
                mCurKeyOpen = false;
                BillionaireEvents.Add("E08.quick_stop");
            }
        }

        /// <summary>Waits up to <paramref name="t"/> seconds, cut short by a
        /// quick stop; skipped entirely once a quick stop has been taken.</summary>
        IEnumerator QuickStopYield(double t)
        {
            if (mAlreadyQuickStop) yield break;
            // Clears mQuickStop, so a press that came before this window does not cut it short.
            ResetQuickStop();
            mCurKeyOpen = true;
            var bottom = Slot_New_BottomPanel.Instance;
            if (bottom != null) bottom.SetCanQuickStop(true);
            float start = Time.time;
            while (Time.time < start + t && !mQuickStop) yield return null;
            // The bottom panel's quick stop is closed whether the wait timed out or was cut short.
            if (bottom != null) bottom.SetCanQuickStop(false);
        }

        /// <summary>
        /// Stops the reels on <paramref name="result"/>, then lights the win,
        /// adds it to the bottom panel and waits out the post win pause.
        /// </summary>
        public IEnumerator OnInfoNotice(int[] result, bool randomWild, int[] posFlags = null,
            long matchTotalWin = 0, long scatterWin = 0, bool isFreeGame = false, bool noRoll = false)
        {
            IsRandomWildRound = randomWild;
            // The result is read as a fixed 5 columns by 4 rows, independent of how many columns
            // exist.
            var result2D = new int[5][];
            for (int c = 0; c < 5; ++c)
            {
                result2D[c] = new int[4];
                for (int r = 0; r < 4; ++r) result2D[c][r] = Clone.Core.Billionaire.BillionaireBars.CellAt(result, c, r);
            }

            if (randomWild) BillionaireEvents.Add("E17.random_wild_round (role show: not ported yet)");
            // StopCo only calls Stop; the columns may still be easing in when it returns.
            yield return StartCoroutine(StopCo(result, result2D, randomWild));

            // Waits on each column in turn until all have settled, so Rolling and Board change
            // only after the last lands.
            for (int c = 0; c < mColumns.Length; ++c) yield return StartCoroutine(mColumns[c].YieldUntilStop());
            Rolling = false;
            Board = result;
            BillionaireEvents.Add("E07.board_settled");

            // Only a positive match win lights cells; a scatter win alone does not.
            bool win = matchTotalWin > 0;
            if (win)
            {
                ShowWinCell(result, posFlags, isFreeGame);
                if (Slot_New_BottomPanel.Instance != null)
                    Slot_New_BottomPanel.Instance.AddWinNum(matchTotalWin, noRoll);
                BillionaireEvents.Add("E13.win_roll_start (" + matchTotalWin + ")");
            }
            // The pause also runs for a free game scatter win even with no match win.
            if (win || (scatterWin > 0 && isFreeGame))
            {
                double wait = Clone.Core.Billionaire.BillionaireWinLoop.PostWait(noRoll);
                BillionaireEvents.Add("E15.post_win_wait (" + wait + " s)");
                yield return new WaitForSeconds((float)wait);
                BillionaireEvents.Add("E15.post_win_wait_end");
            }
        }

        /// <summary>The number of win groups the last ShowWinCell lit.</summary>
        public int WinGroupsShown { get; private set; }

        /// <summary>How many view cells are currently in a win state.</summary>
        public int WinCellsLit
        {
            get
            {
                int n = 0;
                foreach (var cell in AllViewCells())
                    if (cell != null && (cell.WinState == "animation" || cell.WinState == "wild" || cell.WinState == "wild_multiple")) ++n;
                return n;
            }
        }

        /// <summary>Every landed cell on the board, column by column.</summary>
        IEnumerable<UIBillionaireItem> AllViewCells()
        {
            foreach (var column in mColumns)
                foreach (var cell in column.Cells) yield return cell;
        }

        /// <summary>Landed cells by board index, numbered column by column.</summary>
        Dictionary<int, UIBillionaireItem> BuildViewCellMap()
        {
            // Keys run 0, 1, 2... across columns: with 4 cells per column, column 1 row 0 is index
            // 4.
            var map = new Dictionary<int, UIBillionaireItem>();
            int i = 0;
            foreach (var column in mColumns)
                foreach (var cell in column.Cells) map[i++] = cell;
            return map;
        }

        /// <summary>Hides the win on every cell, then lights the given indexes.</summary>
        void PlayWinIndexes(int[] indexes, Dictionary<int, UIBillionaireItem> cellMap)
        {
            // Hiding first means the cells of the previous group go dark when a new group is lit.
            foreach (var cell in AllViewCells()) if (cell != null) cell.HideWin();
            foreach (var index in indexes)
                if (cellMap.TryGetValue(index, out var cell) && cell != null) cell.ShowWin();
        }

        /// <summary>
        /// Collects the win groups of the result and starts cycling through them.
        /// </summary>
        public void ShowWinCell(int[] result, int[] posFlags, bool isFreeGame)
        {
            StopShowWin();
            var groups = Clone.Core.Billionaire.BillionaireWinLoop.CollectWinCells(result, posFlags);
            WinGroupsShown = groups.Count;
            // With no groups no cycle starts and WinGroupsShown stays 0.
            if (groups.Count == 0) return;
            mCoShowWin = StartCoroutine(ShowWinCo(groups, isFreeGame));
        }

        /// <summary>
        /// Plays the win sound, lights all groups together when there is more
        /// than one, then lights one group after the other forever.
        /// </summary>
        IEnumerator ShowWinCo(List<int[]> groups, bool isFreeGame)
        {
            Sound.Play(isFreeGame ? "Billionaire_free_winsound" : "Billionaire_base_winsound");
            var cellMap = BuildViewCellMap();
            BillionaireEvents.Add("E12.show_win groups:" + groups.Count);
            // A single group is not shown twice; the combined view only appears for two or more.
            if (groups.Count > 1)
            {
                var all = new HashSet<int>();
                var order = new List<int>();
                foreach (var group in groups)
                    foreach (var index in group) if (all.Add(index)) order.Add(index);
                PlayWinIndexes(order.ToArray(), cellMap);
                BillionaireEvents.Add("E12.group:all");
                yield return new WaitForSeconds(2f);
            }
            int cursor = 0;
            // Runs until StopShowWin, HideWinCell, ShowWinCell or Roll stops it.
            while (true)
            {
                PlayWinIndexes(groups[cursor], cellMap);
                BillionaireEvents.Add("E12.group:" + cursor);
                yield return new WaitForSeconds(2f);
                // Wraps around: with 3 groups the cursor goes 0, 1, 2, 0...
                cursor = (cursor + 1) % groups.Count;
            }
        }

        public void StopShowWin()
        {
            if (mCoShowWin != null) { StopCoroutine(mCoShowWin); mCoShowWin = null; }
        }

        /// <summary>
        /// Stops the win cycle and hides the win on every landed cell.
        /// </summary>
        public void HideWinCell()
        {
            StopShowWin();
            foreach (var cell in AllViewCells()) if (cell != null) cell.HideWin();
        }

        /// <summary>
        /// The stop sequence: a short wait unless it is a random wild round,
        /// then each column is stopped in turn, with a longer highlighted stop
        /// for a column that follows two or more matching icons.
        /// </summary>
        IEnumerator StopCo(int[] result, int[][] result2D, bool randomWild)
        {
            BillionaireEvents.Add("E05.stop_sequence");
            // A random wild round stops its first column with no lead in wait.
            if (!randomWild)
            {
                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine(QuickStopYield(0.3));
        }

        bool maskShown = false;
        for (int c = 0; c < mColumns.Length; ++c)
        {
            var column = mColumns[c];
            bool speedup = false;
                // Column 0 is never sped up, nor any column once a quick stop is taken; otherwise
                // the column needs at least 2 matching icons before it.
                if (c > 0) speedup = !mQuickStop && !(Clone.Core.Billionaire.BillionaireSpinMotion.IconsBeforeColumn(result, c, 0) < 2);

                if (speedup)
                {
                    // wait for the columns before it
                for (int k = 0; k < c; ++k) yield return StartCoroutine(mColumns[k].YieldUntilStop());
                if (!maskShown) { maskShown = true; BillionaireEvents.Add("E11.dark_mask_in (0.2 s to alpha 0.8: effect not drawn)"); }
                string[] spedup = { "Billionaire_speedup1", "Billionaire_speedup2", "Billionaire_speedup3" };
                // Column 1 plays the first sound, column 2 the second, columns 3 and beyond the
                // third.
                Sound.Play(spedup[Mathf.Min(spedup.Length, c) - 1]);
                BillionaireEvents.Add("E11.focus:c" + c);
    // The highlighted column keeps rolling up to 2.7 seconds before its stop is called, unless
    // quick stopped.
    yield return StartCoroutine(QuickStopYield(2.7));
                column.Stop(result2D[c]);
                BillionaireEvents.Add("E11.unfocus:c" + c);
    // The next column starts only after this one has landed.
    yield return StartCoroutine(column.YieldUntilStop());
}
else
{
    // A plain stop is called at once; the next column follows 0.17 seconds later unless quick
    // stopped.
    column.Stop(result2D[c]);
                    yield return StartCoroutine(QuickStopYield(0.17));
}
                if (c == mColumns.Length - 1 && maskShown) BillionaireEvents.Add("E11.dark_mask_out");
}
mCoStop = null;
        }

        /// <summary>
        /// Sets each column to its four cells of the board and parks every
        /// cell in idle.
        /// </summary>
        void SetTable(int[] board)
        {
            // At most 5 columns are filled, matching the board's column range.
            for (int i = 0; i < mColumns.Length && i < 5; ++i)
            {
                var column = new int[4];
                for (int j = 0; j < column.Length; ++j) column[j] = Clone.Core.Billionaire.BillionaireBars.CellAt(board, i, j);
                mColumns[i].Set(column);
            }
            foreach (var column in mColumns)
                foreach (var cell in column.Cells) cell.SetIdle();
        }
    }
}
