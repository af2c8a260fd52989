/*
 * Simulates the reel icons' heights one step (a sixtieth of a second) at a time and reports what
 * happens through optional event lists. A start method sets the phase and launches the first
 * column. Each Step adds gravity to per-slot speeds, moves the active columns, and starts the next
 * column once the newest column's gating icon has dropped far enough, so the columns start one
 * after another. Fall-down drops icons to the floor. Fill-down flies new icons in to a bounce
 * point below their rest heights and lifts them back. Fill-offset respawns flagged icons above a
 * column and lets everything from the lowest respawned slot up fall. Advance turns frame time into
 * steps through the frame clock; a phase ends with an all-stop event and Rolling going false.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.Olympus
{
    /// <summary>
    /// Step-level state machine of the reels: fall-down, fill-down and fill-offset (refill after a
    /// win), column by column, raising landing, stop, thunder, scatter and bonus events.
    /// </summary>
    public sealed class ZeusReelStepper
    {
        /// <summary>
        /// Tolerance for deciding that an icon reached its target, needed because heights are
        /// stored as float while the targets are double.
        /// </summary>
        const double Eps = 0.001;   // settle test

        readonly ZeusReelGeometry _geo;
        /// <summary>
        /// Six columns of five slots, matching the 30 board positions that MarkReconnectLanded and
        /// StartFillOffset check.
        /// </summary>
        readonly Column[] _cols = new Column[6];
        readonly ZeusFrameClock _clock = new();

        ZeusBoard _board;
        /// <summary>
        /// In fall-down and fill-down, _minR and _maxR bound the columns that have started and not
        /// finished; in fill-offset, _minR is the newest started column and _maxR is one past it,
        /// or 6 once no more columns will start. _step counts Step calls since the last start.
        /// </summary>
        int _minR, _maxR, _step;
        /// <summary>
        /// Columns still moving in fill-offset; they need not be adjacent, so a list stands in for
        /// the window.
        /// </summary>
        readonly List<int> _fillOffsetCols = new();

        // The fill-offset source: the last board and its win flags.
        ZeusBoard _lastBoard;
        /// <summary>
        /// Copied in StartFillOffset, so later changes to the caller's array do not alter which
        /// positions respawn.
        /// </summary>
        int[] _lastFlags;

        public ZeusReelPhase Phase { get; private set; }
        public bool Rolling { get; private set; }

        /// <summary>Number of completed Step() calls.</summary>
        public int StepIndex => _step;

        /// <summary>
        /// Icons start at rest with the board's symbols and multipliers, so a fall-down can begin
        /// at once; without a geometry, the Zeus layout is used.
        /// </summary>
        public ZeusReelStepper(ZeusBoard board, ZeusReelGeometry? geometry = null)
        {
            _board = board ?? throw new ArgumentNullException(nameof(board));
            _geo = geometry ?? ZeusReelGeometry.Zeus;
            for (int c = 0; c < 6; c++)
            {
                var col = new Column(c);
                for (int s = 0; s < 5; s++)
                {
                    // Id records the slot the icon was created in; SortByY later moves icon
                    // objects between slots, and the Id moves with them.
                    var icon = new Icon { Id = s, Y = (float)_geo.RestY(s) };
                    int i = ZeusBoard.IndexOfReelSlot(c, s);
                    icon.SetInfo(board.Symbol(i), board.Multiplier(i));
                    col.Slots[s] = icon;
                }
                _cols[c] = col;
            }
            Phase = ZeusReelPhase.Idle;
        }

        // --- icon state ------------------------------------------------------------------------------

        public float IconY(int col, int slot) => _cols[col].Slots[slot].Y;
        public int IconId(int col, int slot) => _cols[col].Slots[slot].Id;
        /// <summary>
        /// Active goes false when an icon reaches the floor in fall-down and true when it is
        /// respawned; the stepper itself never reads it.
        /// </summary>
        public bool IconActive(int col, int slot) => _cols[col].Slots[slot].Active;

        /// <summary>The symbol the icon currently holds.</summary>
        public int IconSymbol(int col, int slot) => _cols[col].Slots[slot].Symbol;
        public int IconMultiplier(int col, int slot) => _cols[col].Slots[slot].Multiplier;

        // --- control -------------------------------------------------------------------------------

        /// <summary>
        /// Marks a board position as already shown (after a reconnect), so its scatter or bonus
        /// cue is not played again. Returns whether the position carried such a cue.
        /// </summary>
        public bool MarkReconnectLanded(int boardIndex)
        {
            // Positions run 0 to 29, six columns of five.
            if (boardIndex < 0 || boardIndex >= 30)
                throw new ArgumentOutOfRangeException(nameof(boardIndex));
            int col = ZeusBoard.ColOf(boardIndex);
            // Slot numbers run opposite to board rows: row 4 maps to slot 0 and row 0 maps to slot
            // 4.
            int slot = 4 - ZeusBoard.RowOf(boardIndex);
            var icon = _cols[col].Slots[slot];
            // Reads the current board. StartFallDown clears these marks again, so they only hold
            // when they are set after it.
            if (_board.Symbol(boardIndex) == 0) { icon.ScatterShown = true; return true; }
            // A bonus also sets both thunder flags, so CheckPlayThunder raises no ThunderEarly,
            // Thunder or Shock for that icon.
            if (_board.Multiplier(boardIndex) != 0) { icon.BonusShown = true; icon.PlayedThunder = true; icon.HoldThunder = true; return true; }
            return false;
        }

        /// <summary>
        /// Starts the fall-down of the current board, column by column.
        /// </summary>
        public void StartFallDown(List<ZeusReelEvent>? sink = null)
        {
            // Every icon forgets its shown cues and its info; with InfoSet false, the next
            // fill-down loads symbols from its own board instead of keeping the old ones.
            foreach (var col in _cols)
                foreach (var icon in col.Slots)
                {
                    icon.BonusShown = false;
                    icon.ScatterShown = false;
                    icon.ClearInfo();
                }
            Rolling = true;
            _clock.Reset();
            _step = 0;
            _minR = 0;
            // Only column 0 starts now; Step opens the others one per step as each gate passes.
            _maxR = 1;
            FallDownStartColumn(_cols[0], sink);
            Phase = ZeusReelPhase.FallDown;
        }

        /// <summary>Starts the fill-down of <paramref name="board"/>; with <paramref name="handStop"/>
        /// all columns start at once.</summary>
        public void StartFillDown(ZeusBoard board, bool handStop = false, List<ZeusReelEvent>? sink = null)
        {
            // Icons keep any info still set, so this must follow StartFallDown, which clears it,
            // for the new board's symbols to load.
            _board = board ?? throw new ArgumentNullException(nameof(board));
            Rolling = true;
            _clock.Reset();
            _step = 0;
            _minR = 0;
            if (!handStop)
            {
                _maxR = 1;
                FillDownStartColumn(_cols[0], sink);
            }
            else
            {
                // All six columns start at step 0, so none waits on AllowNext.
                for (int c = 0; c < 6; c++) FillDownStartColumn(_cols[c], sink);
                _maxR = 6;
            }
            Phase = ZeusReelPhase.FillDown;
        }

        /// <summary>Starts refilling the positions flagged on the last board with the new board's
        /// symbols. Returns false when no column refills.</summary>
        public bool StartFillOffset(ZeusBoard newBoard, ZeusBoard lastBoard, int[] lastPosFlags,
                                    List<ZeusReelEvent>? sink = null)
        {
            // Either null board throws, and both are reported under newBoard's name.
            if (newBoard is null || lastBoard is null)
                throw new ArgumentNullException(nameof(newBoard));
            if (lastPosFlags == null || lastPosFlags.Length != 30)
                throw new ArgumentException("30 flags expected", nameof(lastPosFlags));

            _board = newBoard;
            _lastBoard = lastBoard;
            _lastFlags = (int[])lastPosFlags.Clone();
            // _minR becomes the first column from 0 that refills according to the last board's
            // flags; 6 means none.
            _minR = FindNextFillOffsetColumn(0);
            // When no column refills, nothing starts and Rolling and Phase stay as they were,
            // though the boards and flags are already replaced.
            if (_minR >= 6) return false;

            Rolling = true;
            _clock.Reset();
            _step = 0;
            _fillOffsetCols.Clear();
            Phase = ZeusReelPhase.FillOffset;
            _maxR = _minR + 1;
            _fillOffsetCols.Add(_minR);
            FillOffsetStartColumn(_cols[_minR], sink);
            return true;
        }

        /// <summary>
        /// Starts every column that has not started yet (fall-down and fill-down only).
        /// </summary>
        public void HandStop(List<ZeusReelEvent>? sink = null)
        {
            // Starts the columns not yet started, from _maxR to 5, all at the current step;
            // fill-offset and idle are left alone.
            if (Phase == ZeusReelPhase.FallDown)
            {
                for (int c = _maxR; c < 6; c++) FallDownStartColumn(_cols[c], sink);
                _maxR = 6;
            }
            else if (Phase == ZeusReelPhase.FillDown)
            {
                for (int c = _maxR; c < 6; c++) FillDownStartColumn(_cols[c], sink);
                _maxR = 6;
            }
        }

        // --- time ----------------------------------------------------------------------------------

        /// <summary>Advance one frame: runs the steps the frame clock grants for it.</summary>
        public List<ZeusReelEvent> Advance(double scaledDeltaTime)
        {
            var events = new List<ZeusReelEvent>();
            Advance(scaledDeltaTime, events);
            return events;
        }

        public int Advance(double scaledDeltaTime, List<ZeusReelEvent>? sink)
        {
            if (!Rolling) return 0;
            // The clock grants at least one step plus one per whole sixtieth of carried surplus. A
            // 0.04 s frame carries 0.0233, floor(0.0233 / 0.0167) = 1, so two steps run and about
            // 0.0067 s stays carried.
            int n = _clock.StepsForFrame(scaledDeltaTime);
            int done = 0;
            // Stops mid-frame once the phase ends, so the count returned can be below the clock's.
            for (int i = 0; i < n && Rolling; i++) { Step(sink); done++; }
            return done;
        }

        // --- the state machine ----------------------------------------------------------------------

        public void Step(List<ZeusReelEvent>? sink)
        {
            // _step rises before anything moves, so events from the first Step carry step 1.
            if (!Rolling) return;
            _step++;
            if (Phase == ZeusReelPhase.FallDown)
            {
                // The low edge rises once per finished column, so this relies on columns finishing
                // in the order they started.
                int lo = _minR, hi = _maxR;
                for (int c = lo; c < hi; c++)
                {
                    _cols[c].AddSpeed();
                    FallDown(_cols[c]);
                    if (CheckFallDownStop(_cols[c]))
                    {
                        _minR++;
                        Emit(sink, ZeusReelEventKind.ColumnDone, c);
                    }
                }
                if (_maxR < 6)
                {
                    // Fall-down gates on slot 0 reaching the floor. With a floor of -303.5 and
                    // spacing 101, slot 0 rests at -202.5, moves 50.4 and then 52.8, and is
                    // clamped to the floor on step 2, so column 1 starts then. At most one column
                    // starts per step.
                    if (_cols[_maxR - 1].AllowNext())
                    {
                        FallDownStartColumn(_cols[_maxR], sink);
                        _maxR++;
                        return;
                    }
                }
                else if (_minR == 6)
                {
                    // Ends only when all six columns have started and finished.
                    Rolling = false;
                    Phase = ZeusReelPhase.Idle;
                    Emit(sink, ZeusReelEventKind.AllFallDownStop, -1);
                    return;
                }
            }
            else if (Phase == ZeusReelPhase.FillDown)
            {
                int lo = _minR, hi = _maxR;
                for (int c = lo; c < hi; c++)
                {
                    _cols[c].AddSpeed();
                    FillStep(_cols[c], sink, false);
                    // A fill-down column is finished only when all five icons have bounced back to
                    // rest.
                    if (_cols[c].Bounded == 5)
                    {
                        _minR++;
                        Emit(sink, ZeusReelEventKind.ColumnDone, c);
                    }
                }
                if (_maxR < 6)
                {
                    // Fill-down gates on the newest column's slot 0 dropping three spaces below
                    // its spawn height.
                    if (_cols[_maxR - 1].AllowNext())
                    {
                        FillDownStartColumn(_cols[_maxR], sink);
                        _maxR++;
                        return;
                    }
                }
                else if (_minR == 6)
                {
                    Rolling = false;
                    Phase = ZeusReelPhase.Idle;
                    Emit(sink, ZeusReelEventKind.AllRollStop, -1);
                    return;
                }
            }
            else if (Phase == ZeusReelPhase.FillOffset)
            {
                // Finished columns are removed in place; the index advances only when nothing was
                // removed.
                for (int i = 0; i < _fillOffsetCols.Count; )
                {
                    int c = _fillOffsetCols[i];
                    _cols[c].AddSpeed();
                    FillStep(_cols[c], sink, true);
                    if (_cols[c].Bounded == 5)
                    {
                        _fillOffsetCols.RemoveAt(i);
                        Emit(sink, ZeusReelEventKind.ColumnDone, c);
                    }
                    else i++;
                }
                if (_maxR < 6)
                {
                    // Here _minR is the newest started column, so the gate is its lowest moving
                    // icon dropping one space.
                    if (_cols[_minR].AllowNext())
                    {
                        // Searches from one past the newest column, so columns with nothing to
                        // refill never start.
                        _minR = FindNextFillOffsetColumn(_maxR);
                        if (_minR < 6)
                        {
                            FillOffsetStartColumn(_cols[_minR], sink);
                            _fillOffsetCols.Add(_minR);
                            _maxR = _minR + 1;
                            return;
                        }
                        // no further column refills: only what is still moving is left to drain
                        _maxR = 6;
                        return;
                    }
                }
                else if (_fillOffsetCols.Count == 0)
                {
                    // Reached only once no column is left to start and every started column has
                    // finished, which can be a step after the last column finishes.
                    Rolling = false;
                    Phase = ZeusReelPhase.Idle;
                    Emit(sink, ZeusReelEventKind.AllRollStop, -1);
                }
            }
        }

        // --- column starts ---------------------------------------------------------------------------

        void FallDownStartColumn(Column col, List<ZeusReelEvent>? sink)
        {
            col.InitSpeed();
            col.Min = 0;
            col.Max = 5;
            // Fall-down moves all five slots and gates the next column on slot 0 reaching the
            // floor.
            col.CallIndex = 0;
            col.CallPos = _geo.IconMinY;
            Emit(sink, ZeusReelEventKind.ColumnStart, col.Col);
        }

        // moving icons accelerate downward and stop at the floor

        void FallDown(Column col)
        {
            // Min rises as icons reach the floor, so later steps skip them; speeds fall with slot
            // number, from 48 for slot 0 to 16 for slot 4, plus 2.4 per step.
            for (int i = col.Min; i < col.Max; i++)
            {
                if (col.Speed[i] <= 0) continue;
                var icon = col.Slots[i];
                float y = (float)(icon.Y - col.Speed[i]);
                // Clamping makes the floor height exact, which the equality test in
                // CheckFallDownStop depends on.
                if (y < _geo.IconMinY) y = (float)_geo.IconMinY;
                icon.Y = y;
                if (Math.Abs(y - _geo.IconMinY) < Eps)
                {
                    col.Min++;
                    icon.Active = false;
                }
            }
        }

        /// <summary>
        /// A column is done when slot 4, the slot with the lowest speed, is at the floor.
        /// </summary>
        bool CheckFallDownStop(Column col) => col.Slots[4].Y == _geo.IconMinY;

        void FillDownStartColumn(Column col, List<ZeusReelEvent>? sink)
        {
            col.InitSpeed();
            col.ReelStopPlayed = false;
            for (int s = 0; s < 5; s++)     // every icon flies in from above the column
            {
                var icon = col.Slots[s];
                // Under ZeusReelPhysics' formulas, the spawn height is five spaces above the
                // slot's rest height.
                icon.Y = (float)_geo.FillDownSpawnY(s);
                icon.Active = true;
                int i = ZeusBoard.IndexOfReelSlot(col.Col, s);
                // Loads the board only into icons whose info was cleared, which StartFallDown does
                // for all of them.
                if (!icon.InfoSet) icon.SetInfo(_board.Symbol(i), _board.Multiplier(i));
            }
            col.Min = 0;
            col.Max = 5;
            // Bounded starts at 0, so every slot must bounce back before the column counts as
            // done.
            col.Bounded = 0;
            col.CallIndex = col.Min;
            // the next column starts once the first icon has fallen three spaces
            col.CallPos = col.Slots[col.Min].Y - _geo.IconSpace * 3;
            Emit(sink, ZeusReelEventKind.ColumnStart, col.Col);
        }

        void FillOffsetStartColumn(Column col, List<ZeusReelEvent>? sink)
        {
            // flagged icons that held a symbol on the last board respawn above the column,
            // one space apart from the bottom up; the others keep their place
            col.InitSpeed();
            col.ReelStopPlayed = false;
            int min = 0;
            // min ends as the lowest respawned slot; the first respawn sits six spaces above the
            // floor, and each further one sits one space higher.
            int space = ZeusReelPhysics.FillOffsetFirstSpawnSpaces;
            for (int x = 4; x >= 0; x--)
            {
                int i = ZeusBoard.IndexOfReelSlot(col.Col, x);
                // Positions whose last-board symbol is 0 stay in place even when flagged.
                if (_lastBoard.Symbol(i) == 0 || _lastFlags[i] != 1) continue;
                var icon = col.Slots[x];
                icon.Y = (float)(_geo.IconMinY + _geo.IconSpace * space);
                icon.ClearInfo();
                icon.Active = true;
                min = x;
                space++;
            }
            // When rest heights lie below the spawn heights, as ZeusReelPhysics' floor plus slot+1
            // spaces gives, sorting puts kept icons first, so kept icons above a cleared slot
            // shift into lower slots and fall to those slots' bounds. Example: flags on slots 1
            // and 3 respawn old 3 at six spaces and old 1 at seven; sorted, the slots hold old 0,
            // 2, 4, 3, 1, and min is 1.
            col.SortByY();
            for (int x = 4; x >= 0; x--)
            {
                // kept icons keep their info; respawned ones take the new board's
                int i = ZeusBoard.IndexOfReelSlot(col.Col, x);
                var icon = col.Slots[x];
                if (!icon.InfoSet) icon.SetInfo(_board.Symbol(i), _board.Multiplier(i));
            }
            // Slots below min are untouched and count as already at rest, so Bounded starts at
            // min.
            col.Min = min;
            col.Max = 5;
            col.Bounded = col.Min;
            col.CallIndex = col.Min;
            // The next refilling column starts once this column's lowest moving icon has dropped
            // one space.
            col.CallPos = col.Slots[col.Min].Y - _geo.IconSpace;
            Emit(sink, ZeusReelEventKind.ColumnStart, col.Col);
        }

        // landed icons bounce back up to rest; moving ones fall to their bound

        void FillStep(Column col, List<ZeusReelEvent>? sink, bool offset)
        {
            // Landed icons rise BoundSpeed per step back to rest; with a depth of 3.03 × 10 and a
            // speed of 3.03, that takes about ten steps. Rising runs before falling, so an icon
            // that lands this step starts rising on the next.
            for (int i = col.Bounded; i < col.Min; i++)
            {
                var icon = col.Slots[i];
                double stop = _geo.RestY(i);
                float y = (float)(icon.Y + _geo.BoundSpeed);
                if (y > stop) y = (float)stop;
                icon.Y = y;
                // Bounded advances in slot order, relying on icons landing and rising in that
                // order.
                if (Math.Abs(y - stop) < Eps)
                {
                    col.Bounded++;
                    Emit(sink, ZeusReelEventKind.IconAtRest, col.Col, i);
                }
            }
            // Falling icons stop at BoundY, which lies below their rest height by the bounce
            // depth.
            for (int i = col.Min; i < col.Max; i++)
            {
                if (col.Speed[i] <= 0) continue;
                var icon = col.Slots[i];
                double bound = _geo.BoundY(i);
                float y = (float)(icon.Y - col.Speed[i]);
                // fill-offset also snaps an exact hit
                if (offset ? y <= bound : y < bound) y = (float)bound;
                icon.Y = y;
                // Thunder is checked before the landing test, so a cue can still fire on the
                // landing step, at distance 0.
                CheckPlayThunder(col, i, sink);
                if (Math.Abs(y - bound) < Eps)
                {
                    col.Min++;
                    Emit(sink, ZeusReelEventKind.IconLanded, col.Col, i);
                    // ReelStop fires once per column start, with the first icon to land.
                    if (!col.ReelStopPlayed)
                    {
                        col.ReelStopPlayed = true;
                        Emit(sink, ZeusReelEventKind.ReelStop, col.Col, i);
                    }
                    CheckPlayScatterOrBonus(col, i, sink);
                }
            }
        }

        void CheckPlayThunder(Column col, int slot, List<ZeusReelEvent>? sink)
        {
            var icon = col.Slots[slot];
            int textNum = ZeusSymbols.ImgTextNum(icon.Multiplier);
            // Only icons whose multiplier maps to an image number above 1 get thunder cues.
            if (textNum <= 1) return;
            // Height above the bounce point. It shrinks as the icon falls, so each cue fires on
            // the first step the icon comes within range, or on its first step if it starts within
            // range.
            double distance = icon.Y - _geo.BoundY(slot);
            // Each cue fires once per icon until ClearInfo resets the flags; MarkReconnectLanded
            // presets both flags to suppress them.
            if (!icon.HoldThunder && distance <= _geo.ThunderEarlyY)
            {
                Emit(sink, ZeusReelEventKind.ThunderEarly, col.Col, slot);
                icon.HoldThunder = true;
            }
            if (!icon.PlayedThunder && distance <= _geo.ThunderY)
            {
                Emit(sink, ZeusReelEventKind.Thunder, col.Col, slot);
                icon.PlayedThunder = true;
                // Shock is raised only together with Thunder, for image numbers of 100 and above.
                if (textNum >= 100) Emit(sink, ZeusReelEventKind.Shock, col.Col, slot);
            }
        }

        /// <summary>
        /// Reads the board position, not the icon's stored info; an icon raises each cue once until
        /// StartFallDown resets its shown flags.
        /// </summary>
        void CheckPlayScatterOrBonus(Column col, int slot, List<ZeusReelEvent>? sink)
        {
            int i = ZeusBoard.IndexOfReelSlot(col.Col, slot);
            var icon = col.Slots[slot];
            // symbol 0 is the scatter; any other symbol with a multiplier is a bonus
            if (_board.Symbol(i) == 0)
            {
                if (!icon.ScatterShown) { icon.ScatterShown = true; Emit(sink, ZeusReelEventKind.ScatterAppear, col.Col, slot); }
            }
            else if (_board.Multiplier(i) != 0)
            {
                if (!icon.BonusShown) { icon.BonusShown = true; Emit(sink, ZeusReelEventKind.BonusAppear, col.Col, slot); }
            }
        }

        /// <summary>
        /// Returns 6 when no column from start onward refills.
        /// </summary>
        int FindNextFillOffsetColumn(int start)
        {
            for (int c = start; c < 6; c++)
                if (ZeusTumble.ColumnRefills(_lastBoard, _lastFlags, c)) return c;
            return 6;
        }

        void Emit(List<ZeusReelEvent>? sink, ZeusReelEventKind kind, int col, int slot = -1)
        {
            // A null sink turns every emit into a no-op, which the silent replays in
            // ZeusReelSchedule rely on.
            if (sink is null) return;
            sink.Add(new ZeusReelEvent
            {
                Step = _step, Kind = kind, Col = col, Slot = slot,
                BoardIndex = col < 0 || slot < 0 ? -1 : ZeusBoard.IndexOfReelSlot(col, slot),
            });
        }

        // ---------------------------------------------------------------------------------------------

        sealed class Icon
        {
            public int Id;
            public float Y;
            public bool InfoSet;
            public int Symbol;
            public int Multiplier;
            /// <summary>
            /// HoldThunder records that ThunderEarly was raised; PlayedThunder records that
            /// Thunder, and any Shock, was raised.
            /// </summary>
            public bool HoldThunder;
            public bool PlayedThunder;
            public bool ScatterShown;
            public bool BonusShown;
            public bool Active = true;

            // clearing the info also resets both thunder flags
            public void SetInfo(int symbol, int multiplier) { Symbol = symbol; Multiplier = multiplier; InfoSet = true; }
            public void ClearInfo() { InfoSet = false; PlayedThunder = false; HoldThunder = false; }
        }

        sealed class Column
        {
            public readonly int Col;

            /// <summary>
            /// Slots are reordered by SortByY, so an icon's slot can change during fill-offset.
            /// </summary>
            public readonly Icon[] Slots = new Icon[5];
            /// <summary>
            /// Speed belongs to the slot, not the icon, so an icon that SortByY moves takes its new
            /// slot's speed.
            /// </summary>
            public readonly double[] Speed = new double[5];
            public int Min, Max;         // slots still to move
            public int Bounded;          // slots already back at their rest height (fill only)
            public int CallIndex;        // the icon whose position gates the next column
            /// <summary>
            /// AllowNext is true once the icon now in slot CallIndex is at or below CallPos.
            /// </summary>
            public double CallPos;
            public bool ReelStopPlayed;

            public Column(int col) { Col = col; }

            public void InitSpeed()
            {
                // Slot 0 starts at 48 and each higher slot starts 8 slower, down to 16 for slot 4.
                for (int i = 0; i < 5; i++) Speed[i] = ZeusReelPhysics.InitialSpeed(i);
            }

            public void AddSpeed()
            {
                // Gravity of 2.4 is added to every slot before each move, so slot 0 moves 50.4 on
                // its first step.
                for (int i = 0; i < 5; i++) Speed[i] += ZeusReelPhysics.SpeedC;
            }

            public bool AllowNext() => Slots[CallIndex].Y <= CallPos;

            /// <summary>Sorts the slots by y, ascending.</summary>
            public void SortByY()
            {
                // Exchange sort over five items; it swaps icon objects, so Id and info move with
                // them.
                for (int i = 0; i < 4; i++)
                    for (int j = i + 1; j < 5; j++)
                        if (Slots[i].Y > Slots[j].Y) (Slots[i], Slots[j]) = (Slots[j], Slots[i]);
            }
        }
    }
}
