using System.Collections.Generic;
using Clone.Core.Billionaire;
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    /// <summary>
    /// Ordered log of the scene-owned init and spin markers, each stamped with
    /// frame, time and unscaled time, and echoed to the Unity console.
    /// </summary>
    public static class BillionaireEvents
    {
        /// <summary>
        /// Frame, scaled and unscaled time let markers be ordered and timed even when timeScale
        /// changes.
        /// </summary>
        public struct Entry
        {
            public string Name;
            public int Frame;
            public float Time;
            public float UnscaledTime;
        }

        /// <summary>Every marker in order.</summary>
        public static readonly List<Entry> List = new List<Entry>();

        /// <summary>
        /// The list is static and never cleared here, so markers accumulate across scene loads in
        /// one play session.
        /// </summary>
        public static void Add(string name)
        {
            List.Add(new Entry { Name = name, Frame = Time.frameCount, Time = Time.time, UnscaledTime = Time.unscaledTime });
            Debug.Log("[Clone billionaire] " + name + " (frame " + Time.frameCount + ", t " + Time.time.ToString("F3") + ")");
        }

        public static bool Has(string name)
        {
            // Linear scan with exact name matching; names carrying values, such as the round
            // notice, only match in full.
            foreach (var e in List) if (e.Name == name) return true;
            return false;
        }

        public static Entry? Find(string name)
        {
            foreach (var e in List) if (e.Name == name) return e;
            return null;
        }
    }
}
