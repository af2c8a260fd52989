using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Backend;
using Clone.Core.App.Wallet;

namespace Clone.Core.App.GoldGive
{
    // Request factories for the two balance-moving give calls, and the local balance mirror after
    // a reply.
    public static class GiveCalls
    {
        public const string GiveGoldPath = "vip/giveGold.do";
        public const string GiveDiamondPath = "vip/giveDiamond.do";

        public const string ReqIdKey = "reqId";

        // 32 lowercase hex, no dashes.
        public static string NewReqId()
        {
            return Guid.NewGuid().ToString("N");
        }

        // The reqId field is added only when reqId is non-empty.
        public static HttpRequest GiveGold(long receiver, long raw, string reqId = null)
        {
            return Build(GiveGoldPath, receiver, "giveJQNum", raw, reqId);
        }

        public static HttpRequest GiveDiamond(long receiver, long count, string reqId = null)
        {
            return Build(GiveDiamondPath, receiver, "giveNum", count, reqId);
        }

        private static HttpRequest Build(string path, long receiver, string amountKey, long amount, string reqId)
        {
            var body = new Dictionary<string, string>
            {
                ["receiveUserId"] = receiver.ToString(CultureInfo.InvariantCulture),
                [amountKey] = amount.ToString(CultureInfo.InvariantCulture),
            };
            // A null or empty id leaves the field out, so such a request carries no retry id.
            if (!string.IsNullOrEmpty(reqId))
            {
                body[ReqIdKey] = reqId;
            }
            return new HttpRequest(path, body);
        }

        // The local balance moves only on a successful reply.
        public static AccountBalances AfterGold(AccountBalances before, long raw, ServerReply reply)
        {
            if (reply == null || !reply.Success)
            {
                return before;
            }
            // Only the given amount is taken off the mirror; any tax is not subtracted here.
            return AccountMirror.ReduceJq(before, raw);
        }

        public static AccountBalances AfterDiamond(AccountBalances before, long count, ServerReply reply)
        {
            if (reply == null || !reply.Success)
            {
                return before;
            }
            return AccountMirror.ReduceDiamond(before, count);
        }
    }

    // Retry-id store keyed by (path, receiver, amount): a send for a key left unanswered reuses
    // that key's id; any answer drains the key.
    public sealed class GiveReqIdBook
    {
        private readonly Dictionary<string, string> mUnanswered = new Dictionary<string, string>();

        private static string Key(string path, long receiver, long amount)
        {
            return path + "|" + receiver.ToString(CultureInfo.InvariantCulture) + "|"
                   + amount.ToString(CultureInfo.InvariantCulture);
        }

        // The id to send: the key's pending retry id if any, else a fresh one.
        public string Take(string path, long receiver, long amount)
        {
            // Take does not store the fresh id; only Settle with noAnswer records it for reuse.
            return mUnanswered.TryGetValue(Key(path, receiver, amount), out string reqId)
                ? reqId
                : GiveCalls.NewReqId();
        }

        // A no-answer leaves this send's id as the key's retry id; any answer drains the key.
        public void Settle(string path, long receiver, long amount, string reqId, bool noAnswer)
        {
            string key = Key(path, receiver, amount);
            // A no-answer with an empty id drains the key, so the next send gets a fresh id.
            if (noAnswer && !string.IsNullOrEmpty(reqId))
            {
                mUnanswered[key] = reqId;
            }
            else
            {
                mUnanswered.Remove(key);
            }
        }
    }
}
