using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Backend;
using Clone.Core.App.Numbers;
using Clone.Core.App.Wallet;

namespace Clone.Core.App.Bank
{
    /// <summary>
    /// The two safe-box wire calls, built and settled as
    /// BankMgr.SendDeposit / SendWithdraw and BankMgr.ReplyDeposit /
    /// ReplyWithdraw do, against the same wallet the rest of Core shares.
    /// </summary>
    public static class BankCalls
    {
        public const string DepositPath = "user/saveSafeJQ.do";
        public const string WithdrawPath = "user/withdrawSafeJQ.do";

        /// <summary>
        /// Convert the raw balance to display units here, at the
        /// player scale, so the packet carries the UI unit.
        /// </summary>
        public static HttpRequest Deposit(long raw, long goldScale)
        {
            var p = new Dictionary<string, string>();
            // Settle still moves the counters by raw, so raw and the display value sent here must
            // describe the same amount.
            p["saveNum"] = NumberUtil.GetDisplayJQ(raw, goldScale).ToString(CultureInfo.InvariantCulture);
            return new HttpRequest(DepositPath, p);
        }

        /// <summary>A missing password and key default to "nil".</summary>
        public static HttpRequest Withdraw(long raw, long goldScale, string password = null, string randomKey = null)
        {
            var p = new Dictionary<string, string>();
            p["withdrawNum"] = NumberUtil.GetDisplayJQ(raw, goldScale).ToString(CultureInfo.InvariantCulture);
            // Absent values go out as the literal text "nil", never as empty or missing
            // parameters.
            p["randomKey"] = randomKey ?? "nil";
            p["password"] = password ?? "nil";
            return new HttpRequest(WithdrawPath, p);
        }

        /// <summary>
        /// A successful reply moves both accounts by the request amount.
        /// The reply's JQ and safeJQ totals are adopted only when both are
        /// present and non-negative; otherwise the counters move
        /// arithmetically. The held diamond is never touched.
        /// </summary>
        public static AccountBalances Settle(AccountBalances before, bool deposit, long raw, ServerReply reply)
        {
            if (reply == null || !reply.Success)
            {
                // No reply or a failed reply leaves both balances as they were.
                return before;
            }

            // The stepped balances are computed first because their Diamond is kept even when the
            // server totals are adopted.
            var stepped = deposit
                ? AccountMirror.AddSafeJq(before, raw)
                : AccountMirror.ReduceSafeJq(before, raw);

            var jq = reply != null ? reply.Long("JQ") : null;
            var safe = reply != null ? reply.Long("safeJQ") : null;
            // Both totals are required: one alone, or a negative value, falls back to the
            // arithmetic step.
            if (jq != null && safe != null && jq.Value >= 0 && safe.Value >= 0)
            {
                return new AccountBalances(jq.Value, safe.Value, stepped.Diamond);
            }
            return stepped;
        }
    }
}
