using System;
using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The imported lobby UI, loaded at runtime from resources/CloneWindows (written by
    /// <c>client/Tools/import_all.cmd</c>): window prefabs, sprites and bundled user icons.
    /// </summary>
    public class WindowRegistry : ScriptableObject
    {
        public const string ResourceName = "CloneWindows";

        public List<GameObject> prefabs = new List<GameObject>();
        public List<Sprite> sprites = new List<Sprite>();
        public List<Texture2D> userIcons = new List<Texture2D>();

        private static WindowRegistry sInstance;
        private static bool sLoaded;
        private static readonly HashSet<string> sNames = new HashSet<string>();
        private static Dictionary<string, Sprite> sSpriteByName;

        private static WindowRegistry Instance
        {
            get
            {
                // sLoaded is set before loading, so a missing asset is not retried and Instance
                // stays null for the rest of the run.
                if (!sLoaded)
                {
                    sLoaded = true;
                    sInstance = Resources.Load<WindowRegistry>(ResourceName);
                    if (sInstance != null)
                    {
                        foreach (var p in sInstance.prefabs)
                        {
                            if (p == null) continue;
                            var hostName = p.GetComponent<WindowHost>();
                            // A window is known by its WindowHost name when that name is
                            // non-empty, and otherwise by the prefab name.
                            sNames.Add(hostName != null && !string.IsNullOrEmpty(hostName.windowName) ? hostName.windowName : p.name);
                        }
                    }
                }
                return sInstance;
            }
        }

        /// <summary>Does the imported registry carry this window (lets <c>WindowApi</c> fall back when the asset is absent)?</summary>
        public static bool Has(string windowName) => Instance != null && sNames.Contains(windowName);

        /// <summary>Resolves an imported sprite by its name.</summary>
        public static Sprite FindSprite(string name)
        {
            var reg = Instance;
            if (reg == null || name == null) return null;
            // The sprite map is built on the first lookup. When names repeat, the first sprite in
            // list order wins.
            if (sSpriteByName == null)
            {
                sSpriteByName = new Dictionary<string, Sprite>();
                foreach (var sp in reg.sprites)
                    if (sp != null && !sSpriteByName.ContainsKey(sp.name)) sSpriteByName[sp.name] = sp;
            }
            return sSpriteByName.TryGetValue(name, out var s) ? s : null;
        }

        /// <summary>A bundled user avatar by name; null when not imported.</summary>
        public static Texture2D FindUserIcon(string name)
        {
            var reg = Instance;
            // This is a linear search by texture name that returns the first match.
            return reg == null ? null : reg.userIcons.Find(t => t != null && t.name == name);
        }

        /// <summary>The imported prefab for an original layout, matched by its original name or the prefab name.</summary>
        public static GameObject Prefab(string originalName)
        {
            var reg = Instance;
            if (reg == null) return null;
            foreach (var p in reg.prefabs)
            {
                if (p == null) continue;
                var layout = p.GetComponent<ImportedLayout>();
                // Either the recorded original name or the prefab name matches, and the first
                // prefab in list order wins.
                if ((layout != null && layout.originalName == originalName) || p.name == originalName) return p;
            }
            return null;
        }

        /// <summary>Spawns an imported layout under <paramref name="parent"/>; null when the asset doesn't carry it.</summary>
        public static GameObject Spawn(string originalName, Transform parent)
        {
            var prefab = Prefab(originalName);
            if (prefab == null)
            {
                Debug.LogWarning("[Clone windows] prefab '" + originalName + "' is not imported");
                return null;
            }
            return ImportedLayout.Spawn(prefab, parent);
        }

        /// <summary>Registers every imported prefab and installs the mock handlers.</summary>
        public static void RegisterAll(WindowSystem ws)
        {
            // The alert data reset and the mock install run before the registry check, so they
            // happen even when the asset is absent.
            AlertWindowData.Reset();
            WindowMock.Register();
            var reg = Instance;
            if (reg == null)
            {
                Debug.LogWarning("[Clone windows] no window registry (run client/Tools/import_all.cmd)");
                return;
            }
            foreach (var p in reg.prefabs)
                if (p != null) ws.Register(p);
        }
    }
}
