/*
 * Builds the list of awarded props from parallel id and count arrays, keeping only ids that parse
 * and exist in the prop config table. It then turns the list into panel rows, a gold total and
 * display strings. The long overload converts its values to strings and reuses the string
 * overload, so both apply the same filtering.
 */
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Numbers;

namespace Clone.Core.App.Props {
    public sealed class GetAwardList {
        public readonly List<long> PropIds = new List<long>();

        public readonly List<long?> PropNums = new List<long?>();

        public bool NeedFly;

        public const double FlySeconds = 0.9;

        public static GetAwardList FromInfo(
            IReadOnlyList<string> propIds,
            IReadOnlyList<string> propNums,
            bool? needFly,
            ConfigPropTable props) {
            if (propIds == null || propNums == null || propIds.Count != propNums.Count) {
                return null;
            }

            // A null needFly counts as true; only an explicit false turns flying off.
            var g = new GetAwardList { NeedFly = needFly != false };
            for (int i = 0; i < propIds.Count; i++) {
                long? id = ConfigPropTable.ToInteger(propIds[i]);
                long? num = ConfigPropTable.ToInteger(propNums[i]);
                if (id != null && props?.GetPropConfig(id.Value) != null) {
                    g.PropIds.Add(id.Value);
                    // A count that fails to parse is skipped while its id is kept. The lists then
                    // have different lengths and Paired becomes false.
                    if (num != null) {
                        g.PropNums.Add(num);
                    }
                }
            }

            return g;
        }

        public static GetAwardList FromInfo(
            IReadOnlyList<long> propIds,
            IReadOnlyList<long> propNums,
            bool? needFly,
            ConfigPropTable props) {
            if (propIds == null || propNums == null) {
                return null;
            }

            var ids = new List<string>();
            var nums = new List<string>();
            foreach (long v in propIds) {
                ids.Add(v.ToString(CultureInfo.InvariantCulture));
            }

            foreach (long v in propNums) {
                nums.Add(v.ToString(CultureInfo.InvariantCulture));
            }

            return FromInfo(ids, nums, needFly, props);
        }

        public bool Paired => PropIds.Count == PropNums.Count;

        public List<GetAwardEntry> PanelRows(ConfigPropTable props) {
            var rows = new List<GetAwardEntry>();
            // Unpaired lists yield no rows. PropNums only ever receives non-null values, so with
            // equal lengths each index pairs an id with its count.
            if (!Paired) {
                return rows;
            }

            // Rows are built from the last prop to the first. A show-type 2 prop with count 3
            // becomes three rows of count 1, and a count of 0 or less adds no rows for that prop.
            for (int i = PropIds.Count - 1; i >= 0; i--) {
                long propId = PropIds[i];
                long propNum = PropNums[i].Value;
                ConfigProp prop = props.GetPropConfig(propId);
                if (prop != null && prop.GetAwardShowType == 2) {
                    for (long n = 1; n <= propNum; n++) {
                        rows.Add(new GetAwardEntry(propId, 1, NeedFly));
                    }
                } else {
                    rows.Add(new GetAwardEntry(propId, propNum, NeedFly));
                }
            }

            return rows;
        }

        public long GoldTotal {
            get {
                long total = 0;
                for (int i = 0; i < PropIds.Count && i < PropNums.Count; i++) {
                    if (PropIds[i] == 0) total += PropNums[i].Value;
                }

                return total;
            }
        }

        /// <summary>
        /// Later indexes start sooner: with 3 visible items, index 0 waits 0.45 and index 2 waits
        /// 0.05.
        /// </summary>
        public static double ItemDelay(int index, int visibleCount) => 0.05 + (visibleCount - 1 - index) * 0.2;

        public static bool CanFly(long propId) => propId == 0 || propId == 7000;

        public static string DisplayNum(long propId, long propNum, long goldScale) {
            // Only prop 0 is multiplied by goldScale before abbreviation; CornerNum formats the
            // raw count.
            return NumberUtil.Number2stringWithDecimal(NumberUtil.GetDisplayPropNum((int)propId, propNum, goldScale));
        }

        public static string CornerNum(long propNum) {
            return NumberUtil.Number2stringWithDecimal(propNum);
        }
    }
}
