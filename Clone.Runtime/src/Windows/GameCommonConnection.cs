/*
 * Runs one socket plug and a coroutine that drains its incoming commands every frame. Start tears
 * down any earlier plug and loop, opens a new plug for the session user (0 without a session), and
 * hands Loop to CloneRunner. The loop ends once Stop or a later Start replaces sPlug, because it
 * compares its own plug with that field. Phonecard activity notices go to their command's OnDo and
 * are awaited; every other command is counted and named as not ported.
 */
using System.Collections;
using System.Collections.Generic;
using Clone.Core.App.Props;
using Clone.Core.Net;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Messages;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The live land/server_game socket (MsgTypeID.Common): C4063/C4064 phonecard
    /// activity notices, D4060 award notices and P4006 battle logins address
    /// server_game, which keeps a transport per user (uupt::GetInstance()->Send(uid, ...)).
    /// </summary>
    public static class GameCommonConnection
    {
        static GameCommonPlug sPlug;
        static Coroutine sLoop;

        public static GameCommonPlug Plug => sPlug;
        public static bool Running => sLoop != null;
        public static int NotPorted { get; private set; }
        public static readonly List<string> NotPortedNames = new List<string>();

        public static void Start()
        {
            Stop();
            long uid = CloneApp.Session != null ? CloneApp.Session.UserId : 0;
            sPlug = new GameCommonPlug(() => Time.time, () => Time.frameCount, true, (int)uid);
            sPlug.Open();
            sLoop = CloneRunner.Run(Loop(sPlug));
        }

        public static void Stop()
        {
            if (sLoop != null) CloneRunner.Stop(sLoop);
            sLoop = null;
            sPlug?.Close();
            sPlug = null;
        }

        static IEnumerator Loop(GameCommonPlug plug)
        {
            while (plug == sPlug)
            {
                plug.Pump();
                // Checking the plug again here stops the drain mid-batch if Stop runs during an
                // awaited OnDo, so the rest of the queue stays unread.
                while (plug == sPlug && plug.TryNext(out var c))
                {
                    if (c.Name == nameof(PhonecardActivityNoticeDefCmd) &&
                        c.Msg is PhonecardActivityNoticeDef notice)
                    {
                        yield return PhonecardActivityNoticeDefCmd.OnDo(notice);
                        continue;
                    }
                    NotPorted++;
                    NotPortedNames.Add(c.Name);
                    CloneApp.Note($"game socket: cmd not ported: {c.Name}");
                }
                // Waits one frame before the next pump, even when no command arrived.
                yield return null;
            }
        }
    }
}
