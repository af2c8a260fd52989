/*
 * Decides each condition of the lobby guide-pop chain as a pure function of the counters, switches
 * and amounts the caller passes in, and keeps no state between calls. The caller combines these
 * results into its own pop order. ParseOfficialAward turns two underscore-packed strings into
 * id/amount pairs with unique ids, and AmountOf looks one id up in that list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Lobby;

namespace Clone.Core.App.GuidePop
{
    // One [id, num] cell of the official award list.
    public sealed class GuideAwardPair
    {
        public readonly long Id;
        public readonly long Num;

        public GuideAwardPair(long id, long num)
        {
            Id = id;
            Num = num;
        }
    }

    // The condition booleans of the guide-pop can-show chain.
    public static class GuidePopRules
    {
        /// <summary>
        /// WhatsAppIsPop returns false once popCount reaches this value, so at most 15 pops pass.
        /// </summary>
        public const int WhatsAppMaxPopCount = 15;

        public static bool IsFirstEnterLobby(int enterLobbyCount)
        {
            // Both 0 and 1 read as first, so the result is the same whether the counter was bumped
            // before or after this check.
            return enterLobbyCount <= 1;
        }

        public static bool IsFirstLoginEnterLobby(int enterLobbyCount, bool isDayFirstLogin)
        {
            return IsFirstEnterLobby(enterLobbyCount) && isDayFirstLogin;
        }

        // Open switch && not jumped && pop count below the maximum.
        public static bool WhatsAppIsPop(bool isOpen, bool jumped, int popCount)
        {
            // The checks run in order and any one of them stops the pop; for example isOpen with
            // jumped false and popCount 14 pops, while popCount 15 does not.
            if (!isOpen)
            {
                return false;
            }
            if (jumped)
            {
                return false;
            }
            if (popCount >= WhatsAppMaxPopCount)
            {
                return false;
            }
            return true;
        }

        public static bool PreGuideWhatsApp(bool isFirstEnterLobby, bool whatsAppIsPop)
        {
            return isFirstEnterLobby && whatsAppIsPop;
        }

        public static bool PreVipRecover(long vipRecoverJQ, bool isBackFromGame)
        {
            return vipRecoverJQ > 0L && !isBackFromGame;
        }

        public static bool PrePlayVip(int myLevel, long dailyReward, int canGetLevel)
        {
            // A level of zero or below never pops, whatever the reward or the reachable level.
            if (myLevel <= 0)
            {
                return false;
            }
            // Pops when a daily reward is pending or when no higher level can be claimed. For
            // example, myLevel 3 with reward 0 and canGetLevel 5 gives false, while canGetLevel 3
            // gives true.
            return dailyReward > 0L || !(canGetLevel > myLevel);
        }

        public static bool PreSupremeGift(bool entranceOpen, bool firstDailyLogin, bool progressNotOver,
            bool hasAward)
        {
            if (!entranceOpen)
            {
                return false;
            }
            // On a first daily login with progress still open, the gift shows even with no award;
            // otherwise only a held award shows it.
            if (firstDailyLogin && progressNotOver)
            {
                return true;
            }
            return hasAward;
        }

        public static bool PreMailWindow(int normalMailRed, int systemMailRed)
        {
            return normalMailRed + systemMailRed > 0;
        }

        public static bool PreLesserBairam(bool isFirstLoginEnterLobby, bool openRamadanActive)
        {
            return isFirstLoginEnterLobby && openRamadanActive;
        }

        public static bool PreRamadan(bool taskBonusReady, bool isBackFromGame, bool isFirstEnterLobby,
            bool openRamadanActive, bool isFirstLoginEnterLobby, bool taskGiftActive)
        {
            // A ready task bonus on return from a game, when this is not the first lobby enter,
            // shows even while the open-Ramadan pop is active. In every other case an active
            // open-Ramadan pop suppresses this one.
            if (taskBonusReady && isBackFromGame && !isFirstEnterLobby)
            {
                return true;
            }
            if (openRamadanActive)
            {
                return false;
            }
            return isFirstLoginEnterLobby && taskGiftActive;
        }

        public static bool DragonTigerRankPops(bool isDataValid, long score, long bigWinPopLimit,
            bool isBigWinPopAccountLimit)
        {
            if (!isDataValid)
            {
                return false;
            }
            // Only the two conditions together suppress the pop; a score at or above the limit
            // still pops when the account is not limited.
            if (score >= bigWinPopLimit && isBigWinPopAccountLimit)
            {
                return false;
            }
            return true;
        }

        public static bool IsBigWinPopAccountLimit(bool hasBigWinInfo, long minGold, long minLevel,
            long playerJQ, long playerLevel)
        {
            if (!hasBigWinInfo)
            {
                return false;
            }
            // The account counts as limited when it is short of either the gold or the level
            // minimum. Without big-win info it never counts as limited.
            if (minGold > playerJQ)
            {
                return true;
            }
            if (minLevel > playerLevel)
            {
                return true;
            }
            return false;
        }

        // Underscore-packed ids and amounts; same-id cells coalesce to the latest amount;
        // unnumberable/non-finite/empty cells skip.
        public static List<GuideAwardPair> ParseOfficialAward(string ids, string nums)
        {
            var result = new List<GuideAwardPair>();
            // Split returns an empty array for null or empty input, so an empty id string yields
            // an empty list.
            string[] idCells = Split(ids);
            string[] numCells = Split(nums);
            for (int i = 0; i < idCells.Length; i++)
            {
                // Ids without a matching amount cell, and cells that do not parse, are skipped
                // without shifting the later pairs.
                if (TryNumber(idCells[i], out long id) && i < numCells.Length
                                                       && TryNumber(numCells[i], out long num))
                {
                    // A linear search keeps first-seen order, and a later duplicate replaces the
                    // amount in place. For example, ids "1_2_1" with amounts "5_6_7" give (1,7)
                    // then (2,6).
                    int found = result.FindIndex(p => p.Id == id);
                    if (found >= 0)
                    {
                        result[found] = new GuideAwardPair(id, num);
                    }
                    else
                    {
                        result.Add(new GuideAwardPair(id, num));
                    }
                }
            }
            return result;
        }

        // The amount for one offered id, or null.
        public static long? AmountOf(IList<GuideAwardPair> award, long id)
        {
            if (award == null)
            {
                return null;
            }
            // The first matching pair wins; lists built by ParseOfficialAward hold each id only
            // once.
            foreach (GuideAwardPair pair in award)
            {
                if (pair.Id == id)
                {
                    return pair.Num;
                }
            }
            return null;
        }

        private static string[] Split(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return new string[0];
            }
            return s.Split('_');
        }

        private static bool TryNumber(string cell, out long value)
        {
            // The Float style accepts decimals and exponents, and the value is floored. "2.9"
            // gives 2, "-1.5" gives -2 and "1e3" gives 1000.
            if (double.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)
                && !double.IsNaN(d) && !double.IsInfinity(d))
            {
                value = (long)Math.Floor(d);
                return true;
            }
            value = 0L;
            return false;
        }
    }
}
