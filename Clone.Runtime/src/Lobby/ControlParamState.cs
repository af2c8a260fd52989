using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Lobby
{
    /// <summary>
    /// The login's open switches, readable from anywhere. The source of truth is the session's
    /// GameLogin readback, so a switch write lands there. NotifyChanged lets a writer tell the live
    /// windows that a switch changed.
    /// </summary>
    public static class ControlParamState
    {
        /// <summary>A switch changed: the live Friends window reloads its list.</summary>
        public static event System.Action? Changed;

        // Subscribers from a previous play session must not survive into the next.
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics() => Changed = null;

        public static void NotifyChanged() => Changed?.Invoke();

        /// <summary>SetControlParam('openContactsAward', false).</summary>
        public static void SetCloseContactsAward()
        {
            // Only the live GameLogin JSON is changed; when any link is missing, nothing is
            // written but listeners are still told.
            if (CloneApp.Session?.GameLogin?["gameControlParams"] is JObject p)
                p["openContactsAward"] = false;
            Changed?.Invoke();
        }
    }
}
