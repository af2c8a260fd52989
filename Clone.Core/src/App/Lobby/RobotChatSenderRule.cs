/*
 * Decides the robot-chat toasts on lobby enter from state latched during play. OnExitGame marks a
 * B-game exit, and OnGetJackpot latches a win that OnEnterGame clears. OnEnterLobby then checks
 * the lobby snapshot, returns Lose and/or Win, and drops the B-game mark, so a second enter in a
 * row sends nothing.
 */
using System.Collections.Generic;

namespace Clone.Core.App.Lobby
{
    // The robot-chat toast rule. A jackpot win at or above the sell minimum latches the win toast;
    // on lobby enter after a B-game the lose and win toasts are decided from the lobby snapshot.
    public sealed class RobotChatSenderRule
    {
        private bool? mLastGameTypeIsBGame;
        private bool mGetJackpotEverEnoughToSendWin;
        private double? mForceGold; // null reads as +infinity

        public void OnGetJackpot(double bet, long winJQ, long sellMinLimit)
        {
            if (winJQ >= sellMinLimit)
            {
                mGetJackpotEverEnoughToSendWin = true;
            }
        }

        public void OnEnterGame()
        {
            mGetJackpotEverEnoughToSendWin = false;
        }

        public void OnExitGame(bool isAGameFun)
        {
            // An A-game exit sets the mark to null rather than false; only true passes the check
            // in OnEnterLobby.
            mLastGameTypeIsBGame = isAGameFun ? null : (bool?)true;
        }

        public void OnGetBGameForceGold(double forceGold)
        {
            mForceGold = forceGold;
        }

        public List<RobotChatSend> OnEnterLobby(Lobby s)
        {
            var toSend = new List<RobotChatSend>();
            if (!s.CommonPrivilege || !s.OpenRobotChat)
            {
                // This early return skips clearing the mark, so a later enter with privilege and
                // chat both on can still send.
                return toSend;
            }

            if (mLastGameTypeIsBGame == true)
            {
                // The force gold persists across games. With force 1000, AllJQ 999 on relief gold
                // with no relief times left sends Lose.
                double force = mForceGold ?? double.PositiveInfinity;
                if (s.AllJQ < force && s.IsReliefJQ && !s.HasReliefTimes)
                {
                    toSend.Add(RobotChatSend.Lose);
                }
                if (mGetJackpotEverEnoughToSendWin && s.GoldGiveOpen)
                {
                    toSend.Add(RobotChatSend.Win);
                }
            }
            mLastGameTypeIsBGame = null;
            return toSend;
        }

        public struct Lobby
        {
            public bool CommonPrivilege;
            public bool OpenRobotChat;
            public long AllJQ;
            public bool IsReliefJQ;
            public bool HasReliefTimes;
            public bool GoldGiveOpen;
        }
    }
}
