/*
 * Keeps a stack of win notes and animates it. PlayWinNote and ReconnetWinNote take note items from
 * a pool of clones of a hidden template, and ClearWinNote sends every shown note back down.
 * SetRollData or ClearWinNote give each note a motion type and a target height. From Update,
 * TimerToDown releases one more note about every 0.04 s and RollDown moves the released ones. When
 * every shown note has settled and the timer has stopped, the callback chosen by the starting call
 * runs once, either trimming the stack back to five or emptying it.
 */
using System;
using System.Collections.Generic;
using Clone.Core.Olympus;
using UnityEngine;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// Zeus_WinNoteNode.lua: the win-note stack. Pooled note items (clones of
    /// m_preNote) slide down into place, driven from Update.
    /// </summary>
    [PortOf("Zeus_WinNoteNode.lua")]
    [DefaultExecutionOrder(-29)]
    public class Zeus_WinNoteNode : MonoBehaviour
    {
        /// <summary>
        /// Hidden template; GetOneContainer clones it under the same parent when no pooled note is
        /// free.
        /// </summary>
        private Zeus_LineWinNote m_preNote;

        // Geometry (fixed lua constants).
        private const double m_fMinY = -96.0;
        /// <summary>
        /// Slot n (counting from 1) rests at m_fMinY + m_fSpace * n, so slot 1 is at -64 and slot 5
        /// at 64; m_fMinY itself is where leaving notes are hidden.
        /// </summary>
        private const double m_fSpace = 32.0;
        /// <summary>
        /// Units per second for every motion type, scaled by Time.deltaTime in RollDown.
        /// </summary>
        private const double m_fSpeed = 600.0;

        /// <summary>
        /// DownToMin slides to m_fMinY and hides. DownToY slides to its slot and either stops or,
        /// with m_bDoDownUp, goes up 16 (DownUp) and back down (DownUpDown).
        /// </summary>
        public enum EDownType { DownToMin, DownToY, DownUp, DownUpDown }

        /// <summary>
        /// Stack capacity: SetRollData and PlayLineWinEnd push out the oldest notes beyond this
        /// count.
        /// </summary>
        private const int m_iNoteNumCall = 5; // hard-coded in lua

        /// <summary>
        /// RollDown does nothing unless set; it is cleared once every shown note is done.
        /// </summary>
        private bool m_bRoll;
        /// <summary>
        /// TimerToDown does nothing unless set; it is cleared once every shown note has been
        /// released.
        /// </summary>
        private bool m_bTimer;
        /// <summary>
        /// While set, each finished bounce increments m_iNoteNum, and CheckNoteNum reacts at five.
        /// </summary>
        private bool m_bNoteNum;
        private double m_fTimer;
        /// <summary>
        /// Shown count before the current add (ReconnetWinNote stores the last index instead);
        /// together with m_iAddNoteNum it gives how many old notes must leave.
        /// </summary>
        private int m_iLastNoteNum;
        private int m_iAddNoteNum;
        /// <summary>
        /// Only seeds m_iDownEndIndex; RollDown always scans from index 0 and skips finished notes.
        /// </summary>
        private int m_iDownBeginIndex;
        /// <summary>
        /// RollDown moves only notes below this index; TimerToDown raises it by one per tick.
        /// </summary>
        private int m_iDownEndIndex;
        private int m_iNoteNum;
        /// <summary>
        /// Runs once when the animation finishes: PlayLineWinEnd after an add, StopLineWinEnd after
        /// a clear.
        /// </summary>
        private Action m_downEndDo;

        /// <summary>
        /// Every note ever cloned, shown or hidden; GetOneContainer reuses from it and ChangeNoteDi
        /// restyles all of it.
        /// </summary>
        private readonly List<Zeus_LineWinNote> m_listNote = new List<Zeus_LineWinNote>();
        /// <summary>
        /// Notes in the stack, oldest first; list order is also the release order of the animation.
        /// </summary>
        private readonly List<Zeus_LineWinNote> m_listWinNote = new List<Zeus_LineWinNote>();

        public void Init()
        {
            m_preNote = LuaHost.Of(this).Port<Zeus_LineWinNote>("m_preNote");
            // Clones inherit this position; PlayWinNote and ReconnetWinNote then overwrite y.
            m_preNote.transform.localPosition = new Vector3(-1f, 96f, 0f);
            m_preNote.gameObject.SetActive(false);
        }

        /// <summary>
        /// TimerToDown runs first, so a note released this frame also moves this frame.
        /// </summary>
        private void Update() { TimerToDown(); RollDown(); }

        /// <summary>Restores the resting notes after a reconnect.</summary>
        public void ReconnetWinNote(IReadOnlyList<ZeusPrizeNote> notes)
        {
            int lastNum = notes.Count > 0 ? notes.Count - 1 : 0;
            m_iLastNoteNum = lastNum;
            for (int i = 0; i <= lastNum; i++)
            {
                Zeus_LineWinNote item = GetOneContainer();
                if (i >= notes.Count) continue;
                ZeusPrizeNote one = notes[i];
                item.SetInfo(one.ItemId, one.PrizeNum, one.Count);
                // Notes are put straight into their slots, note 0 at -64 and note 4 at 64, and
                // marked done, so no animation runs.
                Vector3 v = item.transform.localPosition; v.y = (float)(m_fMinY + m_fSpace * (i + 1)); item.transform.localPosition = v; // resting
                item.m_bDownDone = true;
                m_listWinNote.Add(item);
            }
        }

        public int WinNoteCount => m_listWinNote.Count;

        /// <summary>AddWinNote: add the incoming-prize notes, then animate the stack down.</summary>
        public void PlayWinNote()
        {
            ZeusGame game = ZeusGame.Current;
            ZeusPrizeResult prize = game.Prize;
            if (prize == null || prize.ItemPrizeCount <= 0) return;

            // Count before adding; SetRollData compares it with the capacity.
            m_iLastNoteNum = m_listWinNote.Count;
            for (int i = 0; i < prize.ItemPrizeCount; i++)
            {
                ZeusPrizeItem entry = prize.Items[i];
                Zeus_LineWinNote item = GetOneContainer();
                // The shown amount is the item's pay for its count multiplied by the bet scope at
                // the current bet index.
                long shown = game.Pay.ItemPrize(entry.ItemId, entry.Count) * game.Table.BetScopes[game.Info.Bet.BetIndex];
                item.SetInfo(entry.ItemId, shown, entry.Count);
                // New notes start above the stack, the first at 96 and each next one 32 higher, so
                // they fall in order.
                Vector3 v = item.transform.localPosition; v.y = (float)(m_fMinY + m_fSpace * (i + 6)); item.transform.localPosition = v; // rolling
                m_listWinNote.Add(item);
            }
            m_iAddNoteNum = m_listWinNote.Count - m_iLastNoteNum;
            SetRollData();
        }

        /// <summary>Stop card → ClearWinNote(): every existing note slides back to the bottom.</summary>
        public void ClearWinNote()
        {
            // An empty stack has nothing to animate, and RollDown's finish check needs at least
            // one note to fire.
            if (m_listWinNote.Count <= 0) return;
            foreach (Zeus_LineWinNote item in m_listWinNote)
            {
                item.m_eDownType = EDownType.DownToMin;
                item.m_bDoDownUp = false;
                item.m_bDownDone = false;
                item.m_fDownPosY = m_fMinY;
            }
            // Release restarts from the first note; every note slides to m_fMinY and hides.
            m_iDownBeginIndex = 0;
            m_iDownEndIndex = m_iDownBeginIndex + 1;
            m_fTimer = 0.0;
            m_bTimer = true;
            m_bRoll = true;
            m_downEndDo = StopLineWinEnd;
        }

        // lua GetOneContainer — reuse a free pool entry or clone m_preNote
        private Zeus_LineWinNote GetOneContainer()
        {
            // A free entry is hidden and not in the stack, so notes that slid out but are still
            // listed are not reused.
            foreach (Zeus_LineWinNote item in m_listNote)
                if (!item.gameObject.activeSelf && !m_listWinNote.Contains(item))
                {
                    item.gameObject.SetActive(true);
                    return item;
                }
            GameObject clone = Instantiate(m_preNote.gameObject, m_preNote.transform.parent);
            Zeus_LineWinNote one = clone.GetComponent<Zeus_LineWinNote>();
            m_listNote.Add(one);
            clone.SetActive(true);
            return one;
        }

        // lua SetRollData
        private void SetRollData()
        {
            int count = m_listWinNote.Count;
            // Overflow case. With 3 shown and 4 added, count is 7 and needDown = 4 - (5 - 3) = 2:
            // notes 0 and 1 leave, notes 2 to 4 settle in slots 1 to 3 without bouncing, and the
            // new notes 5 and 6 bounce into slots 4 and 5.
            if (count > m_iNoteNumCall)
            {
                int needDown = m_iAddNoteNum - (m_iNoteNumCall - m_iLastNoteNum);
                for (int i = 0; i < needDown; i++)
                {
                    Zeus_LineWinNote item = m_listWinNote[i];
                    item.m_eDownType = EDownType.DownToMin; item.m_bDoDownUp = false;
                    item.m_bDownDone = false; item.m_fDownPosY = m_fMinY;
                }
                int slot = 0;
                for (int i = needDown; i <= m_iNoteNumCall - 1; i++)
                {
                    Zeus_LineWinNote item = m_listWinNote[i];
                    item.m_eDownType = EDownType.DownToY; item.m_bDoDownUp = false; item.m_bDownDone = false;
                    slot++; item.m_fDownPosY = m_fMinY + m_fSpace * slot;
                }
                for (int i = m_iNoteNumCall; i <= count - 1; i++)
                {
                    Zeus_LineWinNote item = m_listWinNote[i];
                    item.m_eDownType = EDownType.DownToY; item.m_bDoDownUp = true; item.m_bDownDone = false;
                    slot++; item.m_fDownPosY = m_fMinY + m_fSpace * slot;
                }
                m_iDownBeginIndex = 0;
            }
            else
            {
                // Fits case: only the added notes move, into the slots after the old ones. With 2
                // shown and 2 added, notes 2 and 3 bounce into slots 3 and 4 (y 0 and 32).
                int slot = m_iLastNoteNum;
                for (int i = count - m_iAddNoteNum; i <= count - 1; i++)
                {
                    Zeus_LineWinNote item = m_listWinNote[i];
                    item.m_eDownType = EDownType.DownToY; item.m_bDoDownUp = true; item.m_bDownDone = false;
                    slot++; item.m_fDownPosY = m_fMinY + m_fSpace * slot;
                }
                // Release starts at the first new note; older notes keep their state.
                m_iDownBeginIndex = count - m_iAddNoteNum;
            }
            m_iDownEndIndex = m_iDownBeginIndex + 1;
            m_fTimer = 0.0;
            m_bTimer = true;
            m_bRoll = true;
            m_downEndDo = PlayLineWinEnd;
        }

        private void TimerToDown()
        {
            if (!m_bTimer) return;                          // lua _TimerToDown
            // All notes released: stop ticking, which also lets RollDown check for completion.
            if (m_iDownEndIndex >= m_listWinNote.Count) { m_bTimer = false; return; }
            m_fTimer += Time.deltaTime;
            // Resetting to zero drops any excess time, so at most one note is released per frame.
            if (m_fTimer > 0.04) { m_fTimer = 0.0; m_iDownEndIndex = m_iDownEndIndex + 1; }
        }

        private void RollDown()                             // lua _RollDown
        {
            if (!m_bRoll) return;
            double dt = Time.deltaTime;
            for (int i = 0; i < m_iDownEndIndex && i < m_listWinNote.Count; i++)
            {
                Zeus_LineWinNote item = m_listWinNote[i];
                if (item.m_bDownDone) continue;
                Vector3 pos = item.transform.localPosition; double y = pos.y;
                if (item.m_eDownType == EDownType.DownToMin)
                {
                    pos.y = (float)(y - m_fSpeed * dt);
                    // Hides this item once it reaches the bottom.
                    if (pos.y <= item.m_fDownPosY) { item.gameObject.SetActive(false); pos.y = (float)item.m_fDownPosY; item.m_bDownDone = true; }
                    item.transform.localPosition = pos;
                }
                else if (item.m_eDownType == EDownType.DownToY)
                {
                    pos.y = (float)(y - m_fSpeed * dt);
                    if (pos.y <= item.m_fDownPosY)
                    {
                        pos.y = (float)item.m_fDownPosY;
                        // Bounce: aim 16 above the slot; DownUp later aims back down to the slot.
                        if (item.m_bDoDownUp) { item.m_eDownType = EDownType.DownUp; item.m_fDownPosY = item.m_fDownPosY + 16; }
                        else item.m_bDownDone = true;
                    }
                    item.transform.localPosition = pos;
                }
                else if (item.m_eDownType == EDownType.DownUp)
                {
                    pos.y = (float)(y + m_fSpeed * dt);
                    if (pos.y >= item.m_fDownPosY) { pos.y = (float)item.m_fDownPosY; item.m_eDownType = EDownType.DownUpDown; item.m_fDownPosY = item.m_fDownPosY - 16; }
                    item.transform.localPosition = pos;
                    // A bouncing note stops the scan, so later notes wait and bounces play one at
                    // a time in list order.
                    break; // the lua loop breaks here
                }
                else if (item.m_eDownType == EDownType.DownUpDown)
                {
                    pos.y = (float)(y - m_fSpeed * dt);
                    if (pos.y <= item.m_fDownPosY)
                    {
                        pos.y = (float)item.m_fDownPosY; item.m_bDownDone = true;
                        // Counting happens only at the end of a bounce, so notes settled without
                        // bouncing are not counted.
                        if (m_bNoteNum) { m_iNoteNum = m_iNoteNum + 1; CheckNoteNum(); }
                    }
                    item.transform.localPosition = pos;
                    break;
                }
            }
            // Completion is checked only after every note was released; the scan stops at the
            // first unfinished note.
            if (!m_bTimer)
                for (int i = 0; i < m_listWinNote.Count; i++)
                {
                    if (!m_listWinNote[i].m_bDownDone) break;
                    // The callback is cleared before it runs, so one set by the callback itself is
                    // kept.
                    if (i == m_listWinNote.Count - 1) { m_bRoll = false; var f = m_downEndDo; m_downEndDo = null; f?.Invoke(); }
                }
        }

        // lua PlayLineWinEnd — drops the notes that slid out of the stack
        private void PlayLineWinEnd()
        {
            // With five or fewer notes, none slid out.
            if (m_listWinNote.Count <= m_iNoteNumCall) return;
            // Same count SetRollData sent to m_fMinY, for example 2 when 3 were shown and 4 added,
            // which leaves exactly five.
            int removeNum = m_iAddNoteNum - (m_iNoteNumCall - m_iLastNoteNum); // == applied needDown
            // The removed notes are already hidden; they stay in m_listNote and can be reused.
            for (int c = 1; c <= removeNum; c++) m_listWinNote.RemoveAt(0);
        }

        // lua StopLineWinEnd
        private void StopLineWinEnd()
        {
            // Hidden notes stay pooled in m_listNote for GetOneContainer.
            foreach (Zeus_LineWinNote item in m_listWinNote) item.gameObject.SetActive(false);
            m_listWinNote.Clear();
        }

        /// <summary>Zeus_LineWinNote:SetDi on every pooled note.</summary>
        public void ChangeNoteDi(int gameType) { foreach (Zeus_LineWinNote item in m_listNote) item.SetDi(gameType); }

        /// <summary>Zeus_LineWinNoteManager:SetNoteNum / SetNoteNumState.</summary>
        public void SetNoteNumState(bool state) => m_bNoteNum = state;
        /// <summary>
        /// Sets the starting count that finished bounces add to.
        /// </summary>
        public void SetNoteNum(int n)           => m_iNoteNum = n;
        private void CheckNoteNum()
        {
            // After firing, counting stops until SetNoteNumState(true) is called again, so the
            // event fires once per enabling.
            if (m_iNoteNum >= 5) { ZeusGame.Current.Invoke(ZeusEvt.PlayEagleLookDown, 0); SetNoteNumState(false); }
        }
    }
}
