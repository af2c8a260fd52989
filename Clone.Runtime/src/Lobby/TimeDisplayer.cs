/*
 * Shows the session's time-zone offset and the lobby clock text in two text fields. A coroutine,
 * restarted on each enable, refreshes both once per real-time second.
 */
using Clone.Core.App.Clock;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Lobby
{
    /// Port of TimeDisplayer.lua: OnEnable Update (coroutine Start/StopCoroutine),
    /// RefreshUI from SessionInfo + ServerTime.LobbyClockText.
    [PortOf("TimeDisplayer.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class TimeDisplayer : MonoBehaviour
    {
        static readonly WaitForSecondsRealtime Waiter =
            new WaitForSecondsRealtime(1);

        private Coroutine mCo;

        void OnEnable()
        {
            if (mCo != null) StopCoroutine(mCo);
            mCo = StartCoroutine(Run());
        }

        System.Collections.IEnumerator Run()
        {
            while (true)
            {
                RefreshUI();
                yield return Waiter;
            }
        }

        public void RefreshUI()
        {
            LuaHost h = GetComponent<LuaHost>();
            int tz = CloneApp.Session != null ? CloneApp.Session.TimeZone : 0;
            TMP_Text tzText = h.Obj<TMP_Text>("txtTimeZone");
            TMP_Text timeText = h.Obj<TMP_Text>("txtTime");
            // The three-part format keeps a sign on every value: 8 gives "+8", -5 gives "-5" and 0
            // gives "+0". With no session, tz is 0.
            if (tzText != null) tzText.text = tz.ToString("+0;-0;+0");
            if (timeText != null)
                timeText.text = ServerTime.LobbyClockText(CloneApp.Clock, tz);
        }
    }
}
