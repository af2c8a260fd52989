/*
 * Holds the invite feature's state: the award tiers and bind awards, two paged row lists, and the
 * bind switch. A parameters reply replaces MgrInviteConf as a whole. List pages go through
 * HttpSequencePager, which tracks which pages are in flight or loaded, and MgrInviteList appends
 * the rows its filter keeps. DataCenterInvite filters progress rows through InviteRules.Evaluate
 * against a server-local clock. If the config is not applied before progress pages arrive,
 * Evaluate returns null and every progress row is dropped. The same class raises an event whenever
 * CanBindInvite flips.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Clock;
using Clone.Core.App.Numbers;

namespace Clone.Core.App.Invite
{
    // Invite reads: award config, the paged progress and history lists (10 per page), and the
    // bind state.

    public sealed class InviteAwardConfig
    {
        public int AwardId;
        public long AwardNum;
        /// <summary>
        /// The tier goal. GetLostLevelConf scans tiers in their stored order and takes the first
        /// whose goal exceeds the friend's loss, so the order of the applied list decides the tier.
        /// </summary>
        public long LostAmount;
    }

    // CreateDate is `yyyy/MM/dd HH:mm:ss` server-local.
    public sealed class InviteListItem
    {
        public string CreateDate = "";
        public string FriendUserName = "";
        public string FriendUserId = "";
        public long FriendLostAmount;
        public string AwardIds = "";
        public string AwardNums = "";
    }

    public sealed class MgrInviteConf
    {
        private List<InviteAwardConfig> mInviteAwardConfigs = new List<InviteAwardConfig>();
        private Dictionary<string, long> mBindAward = new Dictionary<string, long>();

        // Days from bind until progress expires; null until applied.
        public long? BindExpires { get; private set; }

        public int AppliedCount { get; private set; }

        // Wholesale replace — a parameters reply is the whole config, not a delta. A null expiry
        // clears the last-known value.
        public void Apply(IEnumerable<InviteAwardConfig> inviteAward, IDictionary<string, long> bindAward,
            long? bindExpires)
        {
            // Both collections are copied into new containers, and null reads as empty.
            mInviteAwardConfigs = new List<InviteAwardConfig>(inviteAward ?? new InviteAwardConfig[0]);
            mBindAward = new Dictionary<string, long>(bindAward ?? new Dictionary<string, long>());
            BindExpires = bindExpires;
            // Counts every apply, including repeats with identical data.
            AppliedCount++;
        }

        // Comma-packed ids and amounts; an id whose amount is missing or not a number is removed.
        public void SetBindInvite(string awardIds, string awardNums)
        {
            // Merges into the current bind awards without clearing them. For example, ids "1,2"
            // with amounts "5,x" set "1" to 5 and remove "2". An empty id string is one empty
            // cell, so key "" is removed.
            string[] ids = (awardIds ?? "").Split(',');
            string[] nums = (awardNums ?? "").Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                if (i < nums.Length && long.TryParse(nums[i], NumberStyles.Integer, CultureInfo.InvariantCulture,
                        out long num))
                {
                    mBindAward[ids[i]] = num;
                }
                else
                {
                    mBindAward.Remove(ids[i]);
                }
            }
        }

        public IReadOnlyDictionary<string, long> BindAward
        {
            get
            {
                return mBindAward;
            }
        }

        public IReadOnlyList<InviteAwardConfig> AwardConfigs
        {
            get
            {
                return mInviteAwardConfigs;
            }
        }

        public bool HasInviteAwardConfigs()
        {
            return mInviteAwardConfigs.Count > 0;
        }

        // The first tier whose LostAmount strictly exceeds the lost amount; past the last tier the
        // last tier is the floor.
        public InviteAwardConfig GetLostLevelConf(long lostAmount)
        {
            // No tiers gives null, which makes Evaluate return null for every row.
            if (mInviteAwardConfigs.Count == 0)
            {
                return null;
            }
            for (int i = 0; i < mInviteAwardConfigs.Count; i++)
            {
                // Tiers with goals 100 and 500: a loss of 50 picks 100, a loss of 100 picks 500
                // because the comparison is strict, and a loss of 600 falls through to 500.
                if (lostAmount < mInviteAwardConfigs[i].LostAmount)
                {
                    return mInviteAwardConfigs[i];
                }
            }
            return mInviteAwardConfigs[mInviteAwardConfigs.Count - 1];
        }
    }

    // Row math: fraction = min(friendLost, goal)/goal; finished = friendLost ≥ goal; expired =
    // create date + expires days ≤ server-local now.
    public readonly struct InviteProgress
    {
        public InviteAwardConfig Level
        {
            get;
        }

        public long LostAmount
        {
            get;
        }

        // In [0,1] by construction.
        public double Fraction
        {
            get;
        }

        public bool IsFinish
        {
            get;
        }

        public bool IsExpire
        {
            get;
        }

        public DateTime ExpireDate
        {
            get;
        }

        public InviteProgress(InviteAwardConfig level, long lost, double fraction, bool finish, bool expire,
            DateTime expireDate)
        {
            Level = level;
            LostAmount = lost;
            Fraction = fraction;
            IsFinish = finish;
            IsExpire = expire;
            ExpireDate = expireDate;
        }
    }

    public static class InviteRules
    {
        public const string DateFormat = "yyyy/MM/dd HH:mm:ss";

        public static bool TryParseCreateDate(string s, out DateTime date)
        {
            // Null reads as empty and fails. Only the exact format parses; DateTimeStyles.None
            // rejects surrounding spaces.
            return DateTime.TryParseExact(s ?? "", DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None,
                out date);
        }

        // Null when no tier claims the amount, the expiry was never applied, or the create date
        // fails the exact-format parse.
        public static InviteProgress? Evaluate(MgrInviteConf conf, InviteListItem item, DateTime serverLocalNow)
        {
            InviteAwardConfig level = conf.GetLostLevelConf(item.FriendLostAmount);
            if (level == null || conf.BindExpires == null)
            {
                return null;
            }
            if (!TryParseCreateDate(item.CreateDate, out DateTime create))
            {
                return null;
            }
            DateTime expireDate = create.AddDays(conf.BindExpires.Value);
            // The shown loss is clamped to the goal, so finishing can only happen on the last
            // tier. A goal of 500 with a loss of 600 shows 500, fraction 1 and finished.
            long shown = Math.Min(item.FriendLostAmount, level.LostAmount);
            bool isFinish = shown >= level.LostAmount;
            // The expire date is the create time plus BindExpires days, to the second, and a row
            // counts as expired when that moment equals or precedes now.
            bool expire = expireDate.CompareTo(serverLocalNow) <= 0;
            return new InviteProgress(level, shown, (double)shown / level.LostAmount, isFinish, expire,
                expireDate);
        }

        public static bool HasBound(long? bindUserId)
        {
            // Any id, including 0, counts as bound; only null reads as unbound.
            return bindUserId != null;
        }
    }

    // Page bookkeeping for a sequential paged request: 0 = page ok, 1 = page requesting.
    public sealed class HttpSequencePager
    {
        public int PerPageCount
        {
            get;
        }

        /// <summary>
        /// Page number mapped to its state; a page that is absent was never begun.
        /// </summary>
        private readonly Dictionary<int, int> mPageState = new Dictionary<int, int>();
        private int? mTotalCount;
        private int? mLastOkPage;

        public HttpSequencePager(int perPageCount)
        {
            if (perPageCount <= 0)
            {
                throw new ArgumentException("count <= 0", "perPageCount");
            }
            PerPageCount = perPageCount;
        }

        public bool IsInitDataOk
        {
            get
            {
                return mTotalCount != null;
            }
        }

        public int MaxPageIndex
        {
            get
            {
                // The page count is the total rounded up: 25 rows at 10 per page gives 3. Before
                // the first reply the total reads 0, giving 0.
                return (int)Math.Ceiling((double)mTotalCount.GetValueOrDefault() / PerPageCount);
            }
        }

        public bool IsPageOk(int page)
        {
            // Both checks read false until the first page reply sets the total.
            return IsInitDataOk && mPageState.TryGetValue(page, out int state) && state == 0;
        }

        public bool IsPageRequesting(int page)
        {
            return IsInitDataOk && mPageState.TryGetValue(page, out int state) && state == 1;
        }

        public bool HaveNewData()
        {
            // Before the first reply there is always new data. After it, mLastOkPage is set
            // together with the total, and more pages remain while it is below MaxPageIndex.
            return !IsInitDataOk || mLastOkPage.Value < MaxPageIndex;
        }

        public bool TryBeginPage(int page)
        {
            if (IsPageOk(page) || IsPageRequesting(page))
            {
                return false;
            }
            mPageState[page] = 1;
            return true;
        }

        // 0 = nothing to ask.
        public int TryBeginNext()
        {
            if (!HaveNewData())
            {
                return 0;
            }
            // Pages count from 1, so the first request asks for page 1. With page 2 ok and a total
            // of 25, the next is 3; after page 3 arrives, HaveNewData is false and 0 is returned.
            int next = mLastOkPage.GetValueOrDefault() + 1;
            // Also returns 0 when that page is already ok or in flight.
            return TryBeginPage(next) ? next : 0;
        }

        public void OnPageRes(int page, int total)
        {
            // The replying page becomes the cursor for TryBeginNext, and the server's total
            // replaces the stored one on every reply.
            mLastOkPage = page;
            mTotalCount = total;
            mPageState[page] = 0;
        }

        public void Upgrade()
        {
            // Returns to the pre-reply state, so the next TryBeginNext asks for page 1 again.
            mLastOkPage = null;
            mTotalCount = null;
            mPageState.Clear();
        }
    }

    // A paged invite list; rows the keep filter rejects are dropped but still count toward the
    // page's total.
    public sealed class MgrInviteList
    {
        public const int PerPageCount = 10;

        private readonly List<InviteListItem> mItems = new List<InviteListItem>();
        private readonly Func<InviteListItem, bool> mKeep;

        public MgrInviteList(Func<InviteListItem, bool> keep = null)
        {
            mKeep = keep;
        }

        public HttpSequencePager Pager
        {
            get;
        } = new HttpSequencePager(PerPageCount);

        public IReadOnlyList<InviteListItem> Items
        {
            get
            {
                return mItems;
            }
        }

        public int DataCount
        {
            get
            {
                return mItems.Count;
            }
        }

        // Fired after the page is recorded.
        public event Action<int> OnPageRes;

        public void ApplyPage(int pageIndex, int total, IEnumerable<InviteListItem> rows)
        {
            // The pager records the server's total before filtering, so DataCount can be lower
            // than the total while paging still counts every row.
            Pager.OnPageRes(pageIndex, total);
            foreach (InviteListItem row in rows)
            {
                if (mKeep == null || mKeep(row))
                {
                    // Rows are appended in arrival order with no removal of duplicates.
                    mItems.Add(row);
                }
            }
            // Subscribers run after the kept rows are already in Items.
            OnPageRes?.Invoke(pageIndex);
        }

        public void ClearCache()
        {
            mItems.Clear();
            // Emptying the items and resetting the pager together restarts paging at page 1 on an
            // empty list.
            Pager.Upgrade();
        }
    }

    // Keeps the invite switch, bind state, config and both lists in one place.
    public sealed class DataCenterInvite
    {
        private bool mOpenInvite;
        private bool mCanBindInvite;
        private long? mBindUserId;
        private Func<DateTime> mServerLocalNow;

        public DataCenterInvite(IServerClock clock = null, Func<double> timeZoneHours = null)
        {
            // The filter reads Conf and the clock when a page is applied, so each row is judged
            // once on arrival and is not re-checked later.
            Progress = new MgrInviteList(KeepProgressRow);
            // Without a clock a default ServerClock is built. The zone function is called on every
            // ServerLocalNow read, so later changes take effect, and without one the offset is 0
            // hours.
            clock = clock ?? new ServerClock(null, null);
            ServerLocalNow = () => ServerTime.ZoneDateTime(clock, timeZoneHours != null ? (double)timeZoneHours() : 0);
        }

        public MgrInviteConf Conf
        {
            get;
        } = new MgrInviteConf();

        // Progress list: keeps only rows that are neither finished nor expired.
        public MgrInviteList Progress { get; }

        // History list: every row shows.
        public MgrInviteList History { get; } = new MgrInviteList();

        // Server-local wall clock the create dates are compared against.
        public Func<DateTime> ServerLocalNow
        {
            get => mServerLocalNow;
            set => mServerLocalNow = value;
        }

        private bool KeepProgressRow(InviteListItem item)
        {
            InviteProgress? progress = InviteRules.Evaluate(Conf, item, ServerLocalNow());
            return progress != null && !progress.Value.IsFinish && !progress.Value.IsExpire;
        }

        public bool IsOpenInvite()
        {
            return mOpenInvite;
        }

        public bool CanBindInvite()
        {
            // Binding needs the invite switch on, no bound user, and the can-bind flag set.
            return mOpenInvite && mBindUserId == null && mCanBindInvite;
        }

        public long? GetBindUserId()
        {
            return mBindUserId;
        }

        private void Changed(bool before)
        {
            bool after = CanBindInvite();
            if (before != after)
            {
                // Each setter captures the value before its change, so listeners hear only real
                // flips and receive the new value.
                OnBindStateChange?.Invoke(after);
            }
        }

        // Fired only on an actual flip.
        public event Action<bool> OnBindStateChange;

        public void SetOpenInvite(bool open)
        {
            bool before = CanBindInvite();
            mOpenInvite = open;
            Changed(before);
        }

        public void SetCanBindInvite(bool can)
        {
            bool before = CanBindInvite();
            mCanBindInvite = can;
            Changed(before);
        }

        public void SetBindUserId(long? userId)
        {
            bool before = CanBindInvite();
            if (userId != null)
            {
                // Binding a user also clears the can-bind flag, so a later SetBindUserId(null)
                // does not re-enable binding until SetCanBindInvite(true) is called.
                mCanBindInvite = false;
            }
            mBindUserId = userId;
            Changed(before);
        }

        public void ClearCache()
        {
            Progress.ClearCache();
            // Only the lists are cleared; the config, the switches and the bound user are kept.
            History.ClearCache();
        }
    }
}
