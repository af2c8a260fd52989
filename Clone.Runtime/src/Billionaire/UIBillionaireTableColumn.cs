/*
 * Drives one reel column as a strip of integer keys, where mCurPos * mSize is the key in the
 * lowest visible slot and greater keys sit at greater y. Set destroys all cells and seats the
 * landed ids at keys 0 upward. Roll starts RollCo, which advances the position each frame and
 * calls Layout to pool cells leaving the key window and fetch or create cells entering it. Stop
 * places the result keys just past the laid out window and retargets the motion so they land
 * centered. Finish then pools everything else and makes the result cells the landed Cells.
 */
#pragma warning disable CS1591
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Clone.Runtime;
using Clone.Core.Billionaire;

namespace Clone.Runtime.Billionaire
{
    /// <summary>UIBillionaireTableColumn.lua, one column of the front board.
    /// Landed cells are kept by key; cells that scroll out of view go back to
    /// a pool.</summary>
    [PortOf("UIBillionaireTableColumn.lua")]
    public sealed class UIBillionaireTableColumn : MonoBehaviour
    {
        /// <summary>
        /// Cloned under this column when the pool has no live cell; without it Set returns before
        /// laying out any cell.
        /// </summary>
        GameObject cellTemplate;
        GameObject wildAppearEff;

        /// <summary>The roll coroutine; null while the column stands still.</summary>
        Coroutine mCoRoll;

        // The roll's motion state, read frame to frame by RollCo and Layout.
        double mBasePos, mCurPos;
        /// <summary>
        /// Time.time of the Stop call, or -1 while rolling freely; a positive value switches RollCo
        /// and Layout into the stop phase.
        /// </summary>
        float mStopTime;
        /// <summary>
        /// Positions, in column heights, that the stop eases between: where Stop was called and
        /// where the result sits centered.
        /// </summary>
        double mStopFrom, mStopTo;
        /// <summary>
        /// mResult holds the result ids and mResultStart is the key of its first cell; mResultStart
        /// is -1 while no result is placed.
        /// </summary>
        int[] mResult;
        /// <summary>
        /// Random offset into the strip, so the filler ids change from roll to roll.
        /// </summary>
        int mFakeCursor;
        bool mReelSoundDone;

        public int ColumnId { get; private set; }
        public IList<UIBillionaireItem> Cells { get { return mCells; } }
        public bool IsRolling { get { return mCoRoll != null; } }
        public double CurPos { get { return mCurPos; } }
        public float StopCallTime { get; private set; }
        public float SettledTime { get; private set; }

        readonly List<UIBillionaireItem> mCells = new List<UIBillionaireItem>();
        /// <summary>
        /// Laid out cells by key; during a roll this can hold strip cells that mCells, the landed
        /// list, does not.
        /// </summary>
        readonly Dictionary<int, UIBillionaireItem> mKeyCell = new Dictionary<int, UIBillionaireItem>();
        readonly Stack<UIBillionaireItem> mPool = new Stack<UIBillionaireItem>();

        float height = 1f;
        /// <summary>
        /// mSize is the number of cells per column height; mResultStart -1 means no result is
        /// placed.
        /// </summary>
        int mSize = 4, mResultStart = -1;

        void Awake()
        {
            var h = LuaHost.Of(this, null);
            cellTemplate = h.Go("cell");
            wildAppearEff = h.Go("wildAppearEff");
            // Only a positive height replaces the default of 1.
            var hv = h.Get("height");
            if (hv != null && hv.floatVal > 0f) height = hv.floatVal;
            ColumnId = h.Int("columnId", 0);
            if (wildAppearEff != null) wildAppearEff.SetActive(false);
        }

        public void Set(int[] ids)
        {
            // Cancelling the roll here also releases anyone waiting in YieldUntilStop.
            if (mCoRoll != null) { StopCoroutine(mCoRoll); mCoRoll = null; }
            // Every live and pooled cell is destroyed.
            foreach (var cell in mCells) if (cell != null) Destroy(cell.gameObject);
            foreach (var kv in mKeyCell) if (kv.Value != null) Destroy(kv.Value.gameObject);
            while (mPool.Count > 0)
            {
                var cell = mPool.Pop();
                if (cell != null) Destroy(cell.gameObject);
            }
            mKeyCell.Clear();
            mCells.Clear();
            mBasePos = 0; mCurPos = 0; mResultStart = -1; mResult = null;
            if (cellTemplate == null) return;
            mSize = ids.Length;
            for (int i = 0; i < ids.Length; ++i)
            {
                var cell = NewCell();
                if (cell == null) continue;
                cell.Set(ids[i]);
                cell.SetPos(new Vector3(0f, (float)BillionaireBars.CellY(i, ids.Length) * height, 0f), i);
                mCells.Add(cell);
                mKeyCell[i] = cell;
            }
        }

        UIBillionaireItem NewCell()
        {
            // Destroyed cells left in the pool are skipped.
            while (mPool.Count > 0)
            {
                var cell = mPool.Pop();
                if (cell == null) continue;
                cell.gameObject.SetActive(true);
                return cell;
            }
            // The clone may lack an item component and then comes back null; callers skip null
            // cells.
            var go = Instantiate(cellTemplate, transform, false);
            go.name = "BillionaireCell";
            var item = go.GetComponent<UIBillionaireItem>();
            go.SetActive(true);
            return item;
        }

        int FakeId(int key) { return BillionaireSpinMotion.StripId(ColumnId, mFakeCursor + key); }
        /// <summary>
        /// A key inside the result window gives its result id, and any other key gives a filler id
        /// from the strip.
        /// </summary>
        int IdOf(int key) { return (mResultStart >= 0 && key >= mResultStart && key < mResultStart + mResult.Length)
            ? mResult[key - mResultStart] : FakeId(key); }
        bool IsView(int key) { return mResultStart >= 0 && key >= mResultStart && key < mResultStart + mResult.Length; }

        public void Roll()
        {
            // A second Roll while already rolling is ignored.
            if (mCoRoll != null) return;
            mStopTime = -1f; mResultStart = -1; mResult = null;
            mFakeCursor = UnityEngine.Random.Range(0, 85);  // [0,84]
            mReelSoundDone = false;
            foreach (var cell in mCells) if (cell != null) cell.OnRollStart();
            mCoRoll = StartCoroutine(RollCo());
        }

        IEnumerator RollCo()
        {
            float startTime = Time.time;
            while (true)
            {
                float now = Time.time;
                double pos;
                if (mStopTime > 0f)
                {
                    // After Stop, the position eases from mStopFrom to mStopTo over the time since
                    // the call; r is the stop's progress.
                    pos = BillionaireSpinMotion.StopPos(now - mStopTime, mStopFrom, mStopTo, out double r);
                    mCurPos = pos;
                    Layout(r);
                    // Snaps exactly onto mStopTo so the result keys land centered, then leaves the
                    // loop so Finish runs.
                    if (r >= 1.0) { mCurPos = mStopTo; Layout(1.0); break; }
                }
                else
                {
                    // A free roll continues from the last landed position, mBasePos.
                    mCurPos = mBasePos + BillionaireSpinMotion.RollPos(now - startTime);
                    Layout(0.0);
                }
                yield return null;
            }
            Finish();
        }

        void Layout(double rate)
        {
            // Window of keys, one below the view and two above it. Example: mCurPos 2.5 and mSize
            // 4 give low 9 and high 15, with keys 10 to 13 in view.
            int low = Mathf.FloorToInt((float)(mCurPos * mSize)) - 1;
            int high = low + mSize + 2;
            // Once a result is placed, the window grows to cover all of it, so its cells exist
            // before they scroll in.
            if (mResultStart >= 0 && high < mResultStart + mResult.Length) high = mResultStart + mResult.Length;

            // Cells outside [low, high] go back to the pool.
            List<int> drop = null;
            foreach (var kv in mKeyCell)
                if (kv.Key < low || kv.Key > high) { if (drop == null) drop = new List<int>(); drop.Add(kv.Key); }
            if (drop != null) foreach (var key in drop)
            {
                var cell = mKeyCell[key];
                mKeyCell.Remove(key);
                if (cell != null) { cell.gameObject.SetActive(false); mPool.Push(cell); }
            }

            for (int key = low; key <= high; ++key)
            {
                UIBillionaireItem cell;
                if (!mKeyCell.TryGetValue(key, out cell) || cell == null)
                {
                    cell = NewCell();
                    if (cell == null) continue;
                    cell.SetRolling(IdOf(key));
                    mKeyCell[key] = cell;
                }
                else if (mResultStart >= 0 && IsView(key))
                {
                    // A strip cell that has become part of the result takes the result id.
                    if (cell.Id != IdOf(key)) cell.SetRolling(IdOf(key));
                }
                // Example: key 10 with mCurPos 2.5 and mSize 4 gives (2.625 - 3) * height = -0.375
                // * height, so keys 10 to 13 span the column centered on 0.
                double centeredY  = ((key + 0.5) / mSize - 0.5 - mCurPos) * height;
                cell.SetPos(new Vector3(0f, (float)centeredY, 0f), key - low);
            }

            // The column's reel stop sound, once per roll, when the stop reaches 0.6.
            if (mStopTime > 0f && !mReelSoundDone && rate >= 0.6)
            {
                mReelSoundDone = true;
                Sound.Play("billionaire_base_reeel_stop");
                BillionaireEvents.Add("E07.reel_stop_sound:c" + ColumnId);
            }

            // In the stop phase each cell gets the stop rate, whether it is a result cell, and its
            // offset from the result start, negative for cells below it.
            if (mStopTime > 0f)
                foreach (var kv in mKeyCell)
                    if (kv.Value != null) kv.Value.Moving(rate, IsView(kv.Key), ColumnId, kv.Key - mResultStart);
        }

        public bool Stop(int[] ids)
        {
            // On a column that is not rolling, Stop just seats the ids and returns false.
            if (mCoRoll == null) { Set(ids); return false; }
            // A second Stop during the same roll is ignored.
            if (mStopTime > 0f) return false;
            mStopTime = Time.time;
            StopCallTime = mStopTime;
            mStopFrom = mCurPos;
            // The result is placed just past the last key currently laid out.
            int firstKey = Mathf.FloorToInt((float)(mCurPos * mSize)) - 1 + mSize + 2;
            // mSize changes only after firstKey has been computed with the old size.
            mSize = ids.Length;
            mResult = ids;
            mResultStart = firstKey + 1;
            // Example: mCurPos 2.5 and mSize 4 give firstKey 15, result keys 16 to 19 and mStopTo
            // 4.0, at which key 16 fills the lowest slot.
            mStopTo = (double)mResultStart / (double)mSize;
            BillionaireEvents.Add("E07.column_stop_call:c" + ColumnId);
            return true;
        }

        void Finish()
        {
            // Every cell outside the result goes back to the pool; the result
            // cells become the column's landed cells.
            SettledTime = Time.time;
            mCells.Clear();
            var drop = new List<int>();
            foreach (var kv in mKeyCell) if (!IsView(kv.Key)) drop.Add(kv.Key);
            foreach (var key in drop)
            {
                var cell = mKeyCell[key];
                mKeyCell.Remove(key);
                if (cell != null) { cell.gameObject.SetActive(false); mPool.Push(cell); }
            }
            for (int i = 0; i < mResult.Length; ++i)
            {
                UIBillionaireItem cell;
                // Result keys with no cell are skipped, so Cells can be shorter than the result.
                if (mKeyCell.TryGetValue(mResultStart + i, out cell) && cell != null) mCells.Add(cell);
            }
            // The landed keys stay in mKeyCell, so the next roll starts from these same cells at
            // mBasePos without a jump.
            mBasePos = mStopTo;
            mCoRoll = null;
            BillionaireEvents.Add("E07.column_settled:c" + ColumnId);
        }

        /// <summary>
        /// Ends when the roll coroutine finishes or Set cancels it.
        /// </summary>
        public System.Collections.IEnumerator YieldUntilStop()
        {
            while (mCoRoll != null) yield return null;
        }

        public float CellLocalY(int row)
        {
            // Returns NaN for a row out of range or a destroyed cell.
            if (row < 0 || row >= mCells.Count || mCells[row] == null) return float.NaN;
            return mCells[row].transform.localPosition.y;
        }
    }
}
