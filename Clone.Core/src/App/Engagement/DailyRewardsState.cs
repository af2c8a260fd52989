/*
 * Holds the parsed daily-rewards snapshot: ladder days, stage chests, tasks, point chests, the
 * monthly cap, surprise odds and tomorrow's preview. It also provides the tolerant JSON readers
 * that this and DailyClaimResult parse with. Parse fills everything from one answer. ApplyTaskPush
 * then advances a single task in place and recomputes each count derived from the task list, so a
 * push does not need a new snapshot. The computed flags turn this state into what the badge and
 * the claim screen show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.App.Engagement
{
    /// <summary>
    ///     One day of the season's ladder.
    /// </summary>
    public sealed class DailyLadderDay
    {
        public int Day;
        public long AwardRaw;

        /// <summary>
        /// Parse overwrites this with Js, so a day whose state key is missing ends up with "", not
        /// "locked".
        /// </summary>
        public string State = "locked";

        public bool Chest;
    }

    /// <summary>
    ///     A stage chest the viewer can open.
    /// </summary>
    public sealed class DailyChest
    {
        public int Day;

        public int Season;

        public long MinRaw;
        public long MaxRaw;
        public int DiamondsMin;
        public int DiamondsMax;
        /// <summary>
        /// As with ladder days, a parsed chest with no state key reads "", not "locked". Only
        /// "earned" is checked anywhere here.
        /// </summary>
        public string State = "locked";
        public string Badge = "";
        public int BadgeHours;
        /// <summary>
        /// Parsed from the server, then recomputed by ApplyTaskPush whenever a task completes.
        /// </summary>
        public bool CanOpen;
    }

    /// <summary>
    ///     A mission.
    /// </summary>
    public sealed class DailyTask
    {
        public const string BetTotalKind = "bet_total";

        public int TaskId;
        public string Content = "";
        public long Target;
        public long Progress;

        /// <summary>
        ///     0 in progress, 1 complete but unclaimed, 2 claimed.
        /// </summary>
        public int State;

        public long AwardRaw;
        public int Points;
        public string Kind = "";

        public bool CountsGold
        {
            get { return Kind == BetTotalKind; }
        }

        /// <summary>
        /// A claimed task (2) still counts as done. Only state 0 can still receive progress.
        /// </summary>
        public bool Done
        {
            get { return State == 1 || State == 2; }
        }
    }

    /// <summary>
    ///     A points chest.
    /// </summary>
    public sealed class DailyPointChest
    {
        public int Points;
        public long AwardRaw;
        public int Diamonds;

        /// <summary>
        ///     0 locked, 1 clickable, 2 open.
        /// </summary>
        public int State;
    }

    /// <summary>
    ///     One surprise odd.
    /// </summary>
    public sealed class DailySurpriseOdd
    {
        public string Kind = "";
        public double Percent;
        public long Factor;
        public int Min;
        public int Max;
    }

    /// <summary>
    ///     The daily-rewards state this client understands.
    ///     <para>WeekDays is not the cycle length. The ladder's length is ladder.Count.</para>
    /// </summary>
    public sealed class DailyRewardsState
    {
        /// <summary>
        /// The push task type handled here. A push of any other type is ignored by ApplyTaskPush.
        /// </summary>
        public const int DailyTaskType = 3;

        public bool Enabled;
        public int Season;
        public string Today = "";
        public long ResetsAt;
        public bool ClaimedToday;
        public int Position;
        public int NextDay;
        public long NextAwardRaw;
        /// <summary>
        /// The 7 survives only in a disabled state. An enabled parse overwrites it, with 0 when the
        /// key is missing.
        /// </summary>
        public int WeekDays = 7;
        public bool Played;
        public int TasksDone;
        public int TasksTotal;
        public int PointsToday;
        public bool GraceAvailable;
        public int GracePerWeek;

        public int MissedDays;

        public bool GraceApplied;

        public bool Recovered;
        public bool RecoveryNeeded;
        public int RecoveryTasksDone;
        public int RecoveryTasksNeeded;
        public int Unrecovered;

        public int DropAfter;

        /// <summary>
        /// Null when recovery has no "dropTo". StepOf then uses the ladder day numbered DropTo + 1
        /// as the next award.
        /// </summary>
        public int? DropTo;
        public readonly List<DailyLadderDay> Ladder = new List<DailyLadderDay>();
        public readonly List<DailyChest> Chests = new List<DailyChest>();
        public readonly List<DailyTask> Tasks = new List<DailyTask>();
        public readonly List<DailyPointChest> PointChests = new List<DailyPointChest>();

        /// <summary>
        /// True when the cap object has a non-null monthlyRaw, even a zero one.
        /// </summary>
        public bool HasCap;
        public long CapMonthlyRaw;
        public long CapSpentRaw;
        public long CapRemainingRaw;
        public int OddsVersion;
        public double NonePercent;
        public readonly List<DailySurpriseOdd> Surprise = new List<DailySurpriseOdd>();
        public int TomorrowDay;
        public long TomorrowAwardRaw;
        public bool TomorrowChest;
        public bool TomorrowRollover;

        /// <summary>
        ///     With a cap known and nothing left of it, claiming pays no coins this month at all.
        /// </summary>
        public bool CapReached
        {
            // A remaining value of zero or below counts as reached. Without a known cap this is
            // always false.
            get { return HasCap && !(CapRemainingRaw > 0); }
        }

        public bool CanClaimDay
        {
            get { return Enabled && !ClaimedToday; }
        }

        /// <summary>
        ///     Today's step is withheld, so the button must say so before the server has to.
        /// </summary>
        public bool WarnFinishTasksFirst
        {
            get
            {
                // Still warns when nothing is done yet. A RecoveryTasksNeeded of 0 never warns,
                // because 0 < 0 is false.
                return Enabled && !ClaimedToday && RecoveryNeeded && RecoveryTasksDone < RecoveryTasksNeeded;
            }
        }

        /// <summary>
        ///     Today's tasks have saved the missed day, and claiming now keeps the climb.
        /// </summary>
        public bool RecoveryReady
        {
            get
            {
                // Needs a position above zero. A climb still at position 0 never shows the
                // saved-day note, even when Recovered is set.
                return Enabled && !ClaimedToday && Position > 0 && Recovered;
            }
        }

        /// <summary>
        ///     True when a stage chest can be opened right now.
        /// </summary>
        public bool AnyChestOpenable
        {
            get
            {
                foreach (DailyChest c in Chests)
                    if (c.CanOpen)
                        return true;

                return false;
            }
        }

        /// <summary>
        ///     True when chests are waiting on a first play, so the screen can say why nothing will open yet.
        /// </summary>
        public bool ChestWaitsForPlay
        {
            get
            {
                // Once anything has been played, earned chests are no longer waiting, so this is
                // false.
                if (Played)
                    return false;

                foreach (DailyChest c in Chests)
                    if (c.State == "earned")
                        return true;

                return false;
            }
        }

        /// <summary>
        ///     Anything here that can be claimed right now, which is what the entrance's badge must reflect without
        ///     anyone opening the screen to ask. Today's step alone is not the whole of it: a stage chest, a finished
        ///     task or a point milestone each waits to be claimed even when the ladder step itself is already taken.
        /// </summary>
        public bool HasClaimable
        {
            get
            {
                if (!Enabled)
                    return false;

                // An unclaimed day alone is enough. The task and point-chest scans run only once
                // the day is taken and no chest is openable.
                if (!ClaimedToday || AnyChestOpenable)
                    return true;

                foreach (DailyTask t in Tasks)
                    if (t.State == 1)
                        return true;

                foreach (DailyPointChest p in PointChests)
                    if (p.State == 1)
                        return true;

                return false;
            }
        }

        public DailyTask TaskById(int id)
        {
            // A linear scan that returns the first match, so a duplicate task id hides every later
            // entry.
            foreach (DailyTask t in Tasks)
                if (t.TaskId == id)
                    return t;

            return null;
        }

        /// <summary>
        ///     Advances one task from its server push and redoes the counts derived from them. True when the push
        ///     changed anything, so the screen is told once.
        /// </summary>
        public bool ApplyTaskPush(int taskType, int taskId, long progress)
        {
            if (taskType != DailyTaskType)
                return false;

            DailyTask t = TaskById(taskId);
            // An unknown task, or one already complete or claimed, takes no pushes.
            if (t == null || t.State != 0)
                return false;

            // Progress is clamped to the target and must rise. With target 10, a push of 15 stores
            // 10. With stored progress 6, a push of 4 changes nothing and returns false.
            long p = Math.Min(progress, t.Target);
            if (p <= t.Progress)
                return false;

            t.Progress = p;
            // The derived counts are redone only when this push completes the task. A partial push
            // just stores the progress and still returns true.
            if (p >= t.Target)
            {
                t.State = 1;
                // The counts are rebuilt from every done task, not incremented, so they match the
                // list even if the parsed counts did not.
                TasksDone = 0;
                PointsToday = 0;
                foreach (DailyTask task in Tasks)
                    if (task.Done)
                    {
                        TasksDone++;
                        PointsToday += task.Points;
                    }

                // Recovery counts every done task, not only those done after the recovery started.
                RecoveryTasksDone = TasksDone;
                // A RecoveryTasksNeeded of 0 never completes recovery, whatever is done.
                if (RecoveryNeeded && RecoveryTasksNeeded > 0 && RecoveryTasksDone >= RecoveryTasksNeeded)
                {
                    RecoveryNeeded = false;
                    Recovered = true;
                }

                // At least one done task counts as played, which can turn a false Played from the
                // server true.
                Played = TasksDone >= 1;
                // Only locked point chests unlock, once the day's points reach their threshold.
                // Open ones are left alone.
                foreach (DailyPointChest c in PointChests)
                    if (c.State == 0 && PointsToday >= c.Points)
                        c.State = 1;

                // Each chest's CanOpen is overwritten for every chest, so a server-sent true drops
                // to false unless the chest is "earned" and played.
                foreach (DailyChest c in Chests)
                    c.CanOpen = c.State == "earned" && Played;
            }

            return true;
        }

        public static DailyRewardsState Parse(string dataJson)
        {
            JsonObject o = Root(dataJson);
            var r = new DailyRewardsState();
            r.Enabled = Jb(o, "enabled");
            // A disabled answer returns at once. All lists stay empty and the other fields keep
            // their defaults, including WeekDays 7.
            if (!r.Enabled)
                return r;

            r.Season = Ji(o, "season");
            r.Today = Js(o, "today");
            r.ResetsAt = Jl(o, "resetsAt");
            r.ClaimedToday = Jb(o, "claimedToday");
            r.Position = Ji(o, "position");
            r.NextDay = Ji(o, "nextDay");
            r.NextAwardRaw = Jl(o, "nextAwardRaw");
            r.WeekDays = Ji(o, "weekDays");
            r.Played = Jb(o, "played");
            r.TasksDone = Ji(o, "tasksDone");
            r.TasksTotal = Ji(o, "tasksTotal");
            // Ja gives an empty array when the key is missing, so a missing list parses as empty.
            foreach (JsonObject d in Ja(o, "ladder"))
                r.Ladder.Add(new DailyLadderDay
                {
                    Day = Ji(d, "day"),
                    AwardRaw = Jl(d, "awardRaw"),
                    State = Js(d, "state"),
                    Chest = Jb(d, "chest")
                });

            foreach (JsonObject c in Ja(o, "chests"))
                r.Chests.Add(new DailyChest
                {
                    Day = Ji(c, "day"),
                    State = Js(c, "state"),
                    Season = Ji(c, "season"),
                    MinRaw = Jl(c, "minRaw"),
                    MaxRaw = Jl(c, "maxRaw"),
                    DiamondsMin = Ji(c, "diamondsMin"),
                    DiamondsMax = Ji(c, "diamondsMax"),
                    Badge = Js(c, "badge"),
                    BadgeHours = Ji(c, "badgeHours"),
                    CanOpen = Jb(c, "canOpen")
                });

            foreach (JsonObject t in Ja(o, "tasks"))
                r.Tasks.Add(new DailyTask
                {
                    TaskId = Ji(t, "taskId"),
                    Content = Js(t, "content"),
                    Target = Jl(t, "target"),
                    Progress = Jl(t, "progress"),
                    State = Ji(t, "state"),
                    AwardRaw = Jl(t, "awardRaw"),
                    Points = Ji(t, "points"),
                    Kind = Js(t, "kind")
                });

            // Jo gives an empty object when the key is missing, so each read below falls to its
            // default.
            JsonObject p = Jo(o, "points");
            r.PointsToday = Ji(p, "today");
            foreach (JsonObject pc in Ja(p, "chests"))
                r.PointChests.Add(new DailyPointChest
                {
                    Points = Ji(pc, "points"),
                    AwardRaw = Jl(pc, "awardRaw"),
                    Diamonds = Ji(pc, "diamonds"),
                    State = Ji(pc, "state")
                });

            JsonObject g = Jo(o, "grace");
            r.GraceAvailable = Jb(g, "availableThisWeek");
            r.GracePerWeek = Ji(g, "perWeek");

            JsonObject rec = Jo(o, "recovery");
            r.MissedDays = Ji(rec, "missedDays");
            r.GraceApplied = Jb(rec, "graceApplied");
            r.Recovered = Jb(rec, "recovered");
            r.RecoveryNeeded = Jb(rec, "needed");
            r.RecoveryTasksDone = Ji(rec, "tasksDone");
            r.RecoveryTasksNeeded = Ji(rec, "tasksNeeded");
            r.Unrecovered = Ji(rec, "unrecovered");
            r.DropAfter = Ji(rec, "dropAfter");
            r.DropTo = JiN(rec, "dropTo");

            JsonObject cap = Jo(o, "cap");
            object probe;
            // Presence of monthlyRaw alone decides HasCap, whatever spentRaw and remainingRaw say.
            r.HasCap = cap.TryGet("monthlyRaw", out probe) && probe != null;
            if (r.HasCap)
            {
                r.CapMonthlyRaw = Jl(cap, "monthlyRaw");
                r.CapSpentRaw = Jl(cap, "spentRaw");
                r.CapRemainingRaw = Jl(cap, "remainingRaw");
            }
            else
                r.CapSpentRaw = Jl(cap, "spentRaw");

            JsonObject odds = Jo(o, "odds");
            r.OddsVersion = Ji(odds, "version");
            r.NonePercent = Jd(odds, "nonePercent");
            foreach (JsonObject s in Ja(odds, "surprise"))
                r.Surprise.Add(new DailySurpriseOdd
                {
                    Kind = Js(s, "kind"),
                    Percent = Jd(s, "percent"),
                    Factor = Jl(s, "factor"),
                    Min = Ji(s, "min"),
                    Max = Ji(s, "max")
                });

            JsonObject tom = Jo(o, "tomorrow");
            r.TomorrowDay = Ji(tom, "day");
            r.TomorrowAwardRaw = Jl(tom, "awardRaw");
            r.TomorrowChest = Jb(tom, "chest");
            r.TomorrowRollover = Jb(tom, "seasonRollover");
            return r;
        }

        internal static JsonObject Root(string json)
        {
            object d;
            try
            {
                d = ChatJsonReader.Parse(json);
            }
            catch (ChatFormatException exception)
            {
                // A reader error becomes a FormatException that carries the original as its inner
                // exception.
                throw new FormatException("the daily rewards answer is not JSON: " + exception.Message, exception);
            }

            var o = d as JsonObject;
            if (o == null)
                throw new FormatException("the daily rewards answer is not a JSON object");

            return o;
        }

        private static object Raw(JsonObject o, string key)
        {
            object v;
            // A null object and a missing key both read as null, which lets every reader below
            // take a missing nested object.
            return o != null && o.TryGet(key, out v) ? v : null;
        }

        internal static string Js(JsonObject o, string key)
        {
            object v = Raw(o, key);
            // Non-string values are converted invariantly, so a JSON number 5 reads as "5". Null
            // or missing reads as "".
            return v == null ? "" : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        internal static bool Jb(JsonObject o, string key)
        {
            object v = Raw(o, key);
            // Only a real JSON true counts. The string "true" or the number 1 reads as false.
            return v is bool && (bool)v;
        }

        internal static long Jl(JsonObject o, string key)
        {
            object v = Raw(o, key);
            // Whole numbers come as long. Doubles are truncated, so 3.9 reads as 3. Strings,
            // booleans and missing keys read as 0.
            if (v is long)
                return (long)v;

            return v is double ? (long)(double)v : 0;
        }

        internal static int Ji(JsonObject o, string key)
        {
            // Narrows Jl's result with a plain cast.
            return (int)Jl(o, key);
        }

        internal static int? JiN(JsonObject o, string key)
        {
            // A present, non-null key gives a value even when it is not numeric, in which case it
            // reads as 0.
            return Raw(o, key) != null ? (int?)Ji(o, key) : null;
        }

        internal static double Jd(JsonObject o, string key)
        {
            object v = Raw(o, key);
            if (v is long)
                return (long)v;

            return v is double ? (double)v : 0;
        }

        internal static JsonObject Jo(JsonObject o, string key)
        {
            // Each caller gets an object to read from, never null.
            return Raw(o, key) as JsonObject ?? new JsonObject();
        }

        internal static JsonArray Ja(JsonObject o, string key)
        {
            // Each caller gets an array to loop over, never null.
            return Raw(o, key) as JsonArray ?? new JsonArray();
        }
    }
}
