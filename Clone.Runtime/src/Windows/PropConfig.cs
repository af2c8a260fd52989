using System.Collections.Generic;
using Clone.Core.App.Props;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The prop table as the scripts see it: `ConfigMgr.getPropConfig(id)`.
    /// The parsed table is cached for the run.
    /// </summary>
    public static class PropConfig
    {
        public const string ResourceName = "CloneProp";

        static ConfigPropTable sTable;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void ResetStatics() { sTable = null; }

        public static ConfigPropTable Table
        {
            get
            {
                if (sTable != null) return sTable;
                var asset = Resources.Load<TextAsset>(ResourceName);
                // A missing asset parses an empty table and caches it, so the warning is logged
                // once per run.
                if (asset == null)
                {
                    Debug.LogWarning("[Clone windows] prop table missing " +
                        "(run client/Tools/import_all.cmd)");
                    sTable = ConfigPropTable.Parse("");
                }
                else
                    sTable = ConfigPropTable.Parse(ConfigPropTable.Decode(asset.bytes));
                return sTable;
            }
        }

        /// <summary>ConfigMgr.getPropConfig(id).</summary>
        public static ConfigProp Get(long id) => Table.GetPropConfig(id);
    }

    /// <summary>
    /// PropFlyTargetMgr.lua. The static registry of flight targets that a
    /// flying prop lands on. Keyed by propId.
    /// </summary>
    public static class PropFlyTargetMgr
    {
        /// <summary>Gold coins.</summary>
        public const int Gold = 0;

        /// <summary>The phone card prop.</summary>
        public const int PhoneCard = 7000;

        /// <summary>
        /// Each prop keeps a list so several anchors can register; the newest one wins.
        /// </summary>
        static readonly Dictionary<int, List<PropFlyTargetReger>> sTargets =
            new Dictionary<int, List<PropFlyTargetReger>>();

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void ResetStatics() { sTargets.Clear(); }

        // Returns the LAST element -- the most recently registered
        // target for that prop.
        static PropFlyTargetReger Last(int propId)
        {
            if (!sTargets.TryGetValue(propId, out var list)) return null;
            // Drops null entries first, so a target lost without unregistering never gets
            // returned.
            list.RemoveAll(r => r == null);
            return list.Count > 0 ? list[list.Count - 1] : null;
        }

        /// <summary>Null when no target is registered for the prop.</summary>
        public static Vector3? GetPos(int propId) => Last(propId)?.GetPos();

        /// <summary>Null when no target is registered for the prop.</summary>
        public static float? GetScale(int propId) => Last(propId)?.GetScaleSize();

        public static void RegTarget(PropFlyTargetReger reger)
        {
            // Creates the list on the first registration for a prop; the same anchor registered
            // twice appears twice.
            if (!sTargets.TryGetValue(reger.propId, out var list))
                sTargets[reger.propId] = list = new List<PropFlyTargetReger>();
            list.Add(reger);
        }

        public static void UnRegTarget(PropFlyTargetReger reger)
        {
            if (sTargets.TryGetValue(reger.propId, out var list))
                list.Remove(reger);
        }
    }
}
