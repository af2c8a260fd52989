/*
 * Produces a precomputed timeline of one reel phase by calling ZeusReelStepper.Step directly, with
 * no frame clock. FillDown and FillOffset first replay the earlier phases with a null event sink,
 * so the stepper's icons stand where the recorded phase begins, and then record only that phase.
 * Run steps until the stepper stops rolling and throws after 10000 steps. It then folds the event
 * list into one ZeusColumnSchedule per column, in ascending column order, plus the step of the
 * all-stop event.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.Olympus
{
    /// <summary>
    /// Runs a reel phase of <see cref="ZeusReelStepper"/> to completion synchronously and returns
    /// the events it raised, step by step, plus a per-column summary of them.
    /// </summary>
    public sealed class ZeusReelSchedule
    {
        /// <summary>
        /// Upper bound on steps per loop; a phase still rolling after it makes Drain and Run throw
        /// instead of looping forever.
        /// </summary>
        const int StepCap = 10000;

        public ZeusReelPhase Phase { get; private set; }
        public IReadOnlyList<ZeusColumnSchedule> Columns { get; private set; }

        /// <summary>The step of the all-stop event; -1 when there was none.</summary>
        public int EndStep { get; private set; }
        public IReadOnlyList<ZeusReelEvent> Events { get; private set; }

        /// <summary>
        /// Converts a step count to seconds at 60 steps per second, divided by the playback time
        /// scale: 90 steps at scale 1.5 give 90 / 60 / 1.5 = 1 second.
        /// </summary>
        public static double Seconds(int steps, double timeScale = 1d) => steps / 60d / timeScale;

        public static ZeusReelSchedule FallDown(ZeusBoard current, ZeusReelGeometry? geometry = null)
        {
            // No earlier phase is replayed here because a new stepper already has every icon at
            // rest with current's symbols.
            var s = new ZeusReelStepper(current, geometry);
            var events = new List<ZeusReelEvent>();
            s.StartFallDown(events);
            return Run(s, ZeusReelPhase.FallDown, events);
        }

        /// <summary>Drains a fall-down from <paramref name="current"/>, then fills in
        /// <paramref name="next"/>, hand-stopping once the given step is reached.</summary>
        public static ZeusReelSchedule FillDown(ZeusBoard current, ZeusBoard next,
            int? handStopAfterStep = null, ZeusReelGeometry? geometry = null)
        {
            // The silent fall-down is needed because StartFallDown clears each icon's info, so the
            // fill-down below loads next's symbols instead of keeping current's.
            var s = new ZeusReelStepper(current, geometry);
            s.StartFallDown(null);
            Drain(s);

            var events = new List<ZeusReelEvent>();
            s.StartFillDown(next, false, events);
            if (handStopAfterStep is { } n)
            {
                // Records steps until StepIndex reaches n, then starts all remaining columns at
                // that step; with n = 0 the hand stop comes before the first step, and if the
                // phase ends first, HandStop finds the stepper idle and does nothing.
                int guard = 0;
                while (s.Rolling && s.StepIndex < n && guard++ < StepCap) s.Step(events);
                s.HandStop(events);
            }
            return Run(s, ZeusReelPhase.FillDown, events);
        }

        /// <returns>null when no column refills.</returns>
        public static ZeusReelSchedule? FillOffset(ZeusBoard previous, ZeusBoard winning, int[] winningPosFlags, ZeusBoard next,
                                                   ZeusReelGeometry? geometry = null)
        {
            // A silent fall-down of previous and fill-down of winning leave winning's icons at
            // rest, which is the layout the fill-offset partly replaces.
            var s = new ZeusReelStepper(previous, geometry);
            s.StartFallDown(null);
            Drain(s);
            s.StartFillDown(winning, false);
            Drain(s);

            var events = new List<ZeusReelEvent>();
            // Returns null before any step when no column refills.
            if (!s.StartFillOffset(next, winning, winningPosFlags, events)) return null;
            return Run(s, ZeusReelPhase.FillOffset, events);
        }

        /// <summary>
        /// Steps without recording events, only to bring the stepper to the start of the phase that
        /// is recorded.
        /// </summary>
        static void Drain(ZeusReelStepper s)
        {
            int guard = 0;
            while (s.Rolling && guard++ < StepCap) s.Step(null);
            if (s.Rolling) throw new InvalidOperationException("reel phase did not finish");
        }

        static ZeusReelSchedule Run(ZeusReelStepper s, ZeusReelPhase phase, List<ZeusReelEvent> events)
        {
            int guard = 0;
            while (s.Rolling && guard++ < StepCap) s.Step(events);
            if (s.Rolling) throw new InvalidOperationException("reel phase did not finish");

            // Keyed by column so Columns comes out in ascending column order, whatever order the
            // events arrived in.
            var cols = new SortedDictionary<int, ZeusColumnSchedule>();
            int end = -1;
            foreach (var e in events)
            {
                if (e.Kind == ZeusReelEventKind.AllFallDownStop || e.Kind == ZeusReelEventKind.AllRollStop)
                {
                    // The recorded phase raises one all-stop event as it ends, so end takes that
                    // step.
                    end = e.Step;
                    continue;
                }
                if (e.Col < 0) continue;
                if (!cols.TryGetValue(e.Col, out var c)) cols[e.Col] = c = new ZeusColumnSchedule { Col = e.Col };
                switch (e.Kind)
                {
                    case ZeusReelEventKind.ColumnStart:
                        if (c.StartStep < 0) c.StartStep = e.Step;   // keep the first start
                        break;
                    // Later events overwrite earlier ones, so ReelStopStep and DoneStep keep the
                    // last step seen; LandStep and RestStep are indexed by slot 0 to 4.
                    case ZeusReelEventKind.ReelStop: c.ReelStopStep = e.Step; break;
                    case ZeusReelEventKind.IconLanded: c.LandStep[e.Slot] = e.Step; break;
                    case ZeusReelEventKind.IconAtRest: c.RestStep[e.Slot] = e.Step; break;
                    case ZeusReelEventKind.ColumnDone: c.DoneStep = e.Step; break;
                }
            }
            return new ZeusReelSchedule
            {
                Phase = phase,
                Columns = new List<ZeusColumnSchedule>(cols.Values),
                EndStep = end,
                Events = events,
            };
        }
    }

    /// <summary>
    /// One timeline entry. Events raised by a start or HandStop call carry the step count at that
    /// call, which is 0 for a start; events raised inside Step carry that step's new count,
    /// starting at 1.
    /// </summary>
    public struct ZeusReelEvent
    {
        public int Step;            // the step the event happened on
        public ZeusReelEventKind Kind;
        public int Col;             // -1 for the all-stop events
        public int Slot;            // -1 for whole-column events
        public int BoardIndex;      // the slot's index on ZeusBoard; -1 when there is no slot

        /// <summary>
        /// Whole-column and all-stop events print only step, kind and column, for example
        /// "3:ColumnStart c1".
        /// </summary>
        public override string ToString()
            => $"{Step}:{Kind} c{Col}" + (Slot >= 0 ? $" s{Slot} i{BoardIndex}" : "");
    }
}
