namespace Clone.Core.App.GoldGive
{
    // The config-data subset the gold give needs.
    public sealed class GoldGiveLevelRow
    {
        public int level;
        public long exp;
        public long goldGiveDayMax;
    }

    public sealed class GoldGiveControl
    {
        // The give path reads minJQ/singleMinLimit/originTaxFactor/taxFactor/singleMaxLimit.
        public long singleMinLimit;
        public double originTaxFactor;
        public double taxFactor;
        public long minJQ;
        public long singleMaxLimit;
    }

    public sealed class VipGoldGiveConfig
    {
        public long[] expTable;

        public System.Collections.Generic.List<GoldGiveLevelRow> goldGiveData = new System.Collections.Generic.List<GoldGiveLevelRow>();
        public GoldGiveControl control = new GoldGiveControl();

        // VIP level → day give maximum.
        public System.Collections.Generic.Dictionary<int, long> privilegeDayMax = new System.Collections.Generic.Dictionary<int, long>();

        // The load gate: true once the exp table is set.
        public bool CheckData()
        {
            return expTable != null;
        }

        // A copy of the rows with a level-0 row in front when the first row is not level 0;
        // null or empty reads as an empty list.
        public static System.Collections.Generic.List<GoldGiveLevelRow> NormalizeGiveData(
            System.Collections.Generic.List<GoldGiveLevelRow> raw)
        {
            if (raw == null || raw.Count == 0)
            {
                return new System.Collections.Generic.List<GoldGiveLevelRow>();
            }
            var rows = new System.Collections.Generic.List<GoldGiveLevelRow>(raw);
            if (rows[0].level != 0)
            {
                // CalcGiveLevel and LevelDayMax index rows by level, so a level-0 row is put first
                // to keep the list index equal to the level.
                rows.Insert(0, new GoldGiveLevelRow { level = 0, exp = 0L, goldGiveDayMax = 0L });
            }
            return rows;
        }
    }

    // The level/limit arithmetic — pure functions of (conf, account).
    public static class GoldGiveLimits
    {
        // goldGiveData[lvl].goldGiveDayMax; out of range reads as 0.
        public static long LevelDayMax(VipGoldGiveConfig conf, int lvl)
        {
            int idx = lvl;
            // The row index stands in for the level, which holds only when rows are normalized and
            // contiguous.
            return conf.goldGiveData != null && idx >= 0 && idx < conf.goldGiveData.Count
                ? conf.goldGiveData[idx].goldGiveDayMax
                : 0L;
        }

        // Privilege dict lookup, else 0.
        public static long VipDayMax(VipGoldGiveConfig conf, int vipLevel)
        {
            return conf.privilegeDayMax != null && conf.privilegeDayMax.TryGetValue(vipLevel, out long v) ? v : 0L;
        }

        // The strict `<` walk over the rows; left = next exp − my exp, clamped ≥ 0.
        public static void CalcGiveLevel(VipGoldGiveConfig conf, long myExp, out int level, out long left)
        {
            level = 0;
            left = 0L;
            if (conf == null || !conf.CheckData())
            {
                return;
            }
            var datas = conf.goldGiveData;
            for (int index = 0; index < datas.Count; ++index)
            {
                // A rows with exp 0, 100 and 500 and myExp 100 give level 1, with left = 500 − 100
                // = 400.
                if (myExp < datas[index].exp)
                {
                    break;
                }
                level = datas[index].level;
            }

            int next = level + 1;
            // At the top level nextExp is −1, so left clamps to 0.
            long nextExp = next < datas.Count ? datas[next].exp : -1L;
            left = System.Math.Max(nextExp - myExp, 0L);
        }

        // A positive account override wins; else max(vipMax, lvlMax).
        public static long DayMax(VipGoldGiveConfig conf, IGoldGiveAccount ac)
        {
            if (ac.GoldGiveDayMaxOverride > 0L)
            {
                return ac.GoldGiveDayMaxOverride;
            }

            // The give level is taken from TotalJQForGive, not from a separate exp value.
            CalcGiveLevel(conf, ac.TotalJQForGive, out int level, out _);
            return System.Math.Max(VipDayMax(conf, ac.VipLevel), LevelDayMax(conf, level));
        }

        // DayLeft = max(0, dayMax - dayGiveGold); MyLeft = max(0, JQ - control.minJQ);
        // Left = min(day, mine).
        public static long DayLeft(VipGoldGiveConfig conf, IGoldGiveAccount ac)
        {
            return System.Math.Max(0L, DayMax(conf, ac) - ac.DayGiveGold);
        }

        public static long MyLeft(VipGoldGiveConfig conf, IGoldGiveAccount ac)
        {
            return System.Math.Max(0L, ac.Jq - conf.control.minJQ);
        }

        public static long Left(VipGoldGiveConfig conf, IGoldGiveAccount ac)
        {
            return System.Math.Min(DayLeft(conf, ac), MyLeft(conf, ac));
        }

        // goldGiveData[*].exp.
        public static System.Collections.Generic.List<long> ExpArr(VipGoldGiveConfig conf)
        {
            var ret = new System.Collections.Generic.List<long>();
            foreach (var cfg in conf.goldGiveData)
            {
                ret.Add(cfg.exp);
            }
            return ret;
        }
    }

    // The pure-boolean tier of the give window setup; the safe-gold predicate is caller-supplied.
    public static class GoldGiveSetupRule
    {
        // Ok | DayLimit (day left <= single min) | MinLimit or SafeGold (my left <= 0 or below
        // singleMin, split by the safe-gold predicate).
        public static GoldGiveCheckResult CheckGold(VipGoldGiveConfig conf, IGoldGiveAccount ac,
            System.Func<long, bool> checkSafeJq)
        {
            var ctl = conf.control;
            long left = GoldGiveLimits.MyLeft(conf, ac);
            var result = new GoldGiveCheckResult
            {
                Check = GoldGiveCheck.Ok,
                NeedJq = ctl.minJQ + ctl.singleMinLimit,
            };
            // The day-limit check runs first and wins over a low balance.
            if (GoldGiveLimits.DayLeft(conf, ac) <= ctl.singleMinLimit)
            {
                result.Check = GoldGiveCheck.DayLimit;
            }
            else if (left <= 0L || left < ctl.singleMinLimit)
            {
                // As in CheckQuickBtn: checkSafeJq is true when even the safe gold is short.
                result.Check = checkSafeJq(result.NeedJq)
                    ? GoldGiveCheck.NotEnoughGold
                    : GoldGiveCheck.SafeGoldTip;
            }
            return result;
        }

        public static readonly long[] QuickValues = { 100000000L, 50000000L, 10000000L };

        public static GoldGiveQuick CheckQuickBtn(long num, long windowMax, long myJq,
            System.Func<long, bool> checkSafeJq)
        {
            if (num <= windowMax)
            {
                return GoldGiveQuick.Ok;
            }
            // A balance above num means the window cap, not the balance, blocks the quick value.
            if (myJq > num)
            {
                return GoldGiveQuick.OverDayLimit;
            }
            if (!checkSafeJq(num))
            {
                return GoldGiveQuick.SafeGoldTip;
            }
            return GoldGiveQuick.NotEnoughGold;
        }

        // Step buttons are the current value minus/plus step.
        public static void ButtonState(long current, long step, long windowMax,
            out bool canMinus, out bool canAdd)
        {
            // Minus needs current strictly above the step, so the value never drops to one step or
            // below.
            canMinus = current > step;
            canAdd = current + step <= windowMax;
        }

        // step = control.singleMinLimit; windowMax = min(Left, control.singleMaxLimit);
        // initial = min(step, windowMax).
        public static void Init(VipGoldGiveConfig conf, IGoldGiveAccount ac,
            out long step, out long windowMax, out long initial)
        {
            step = conf.control.singleMinLimit;
            long left = GoldGiveLimits.Left(conf, ac);
            windowMax = System.Math.Min(left, conf.control.singleMaxLimit);
            // When the window max is below a step, the initial value is the window max, so it can
            // be under the minimum step or 0.
            initial = System.Math.Min(step, windowMax);
        }
    }

    public static class GoldGiveSliderRule
    {
        // Slider bounds; sliderMin = -1 marks a slider whose bounds collapse to one value.
        public static void Bounds(double min, double max, out double sliderMin, out double sliderMax)
        {
            if (min > max)
            {
                sliderMax = 0D;
                sliderMin = 0D;
            }
            else
            {
                sliderMin = min;
                // min 100, max 350 gives sliderMax 300; a min of 0 makes the division NaN or
                // infinite.
                sliderMax = System.Math.Floor(max / min) * min;
            }

            if (sliderMax == sliderMin)
            {
                sliderMin = -1D;
            }
        }

        // Snaps a slider value to the nearest step; a collapsed slider reads its max.
        public static double Match(double v, double step, double sliderMin, double sliderMax)
        {
            if (sliderMin == -1D)
            {
                return sliderMax;
            }
            double ceil = System.Math.Ceiling(v / step) * step;
            // Halves round up: with step 100, 150 gives 200 and 149 gives 100; the result is not
            // clamped to the bounds.
            return v < ceil - step / 2D ? ceil - step : ceil;
        }
    }
}
