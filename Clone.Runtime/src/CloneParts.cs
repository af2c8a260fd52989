/*
 * Holds two small pieces of import metadata. PortOfAttribute ties a class to a Lua file name,
 * which LuaHost.Of reads when no file is given. ImportedLayout records where a prefab came from
 * and spawns copies of it.
 */
using System;
using Clone.Core.App.Backend;
using Clone.Core.App.Wallet;
using Clone.Core.Net.Olympus;
using UnityEngine;

namespace Clone.Runtime
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class PortOfAttribute : Attribute
    {
        public readonly string LuaFile;
        public PortOfAttribute(string luaFile) { LuaFile = luaFile; }
    }

    [DisallowMultipleComponent]
    public class ImportedLayout : MonoBehaviour
    {
        public string originalName;

        public string screenNumber;

        public string layoutFile;

        public string container;

        public static GameObject Spawn(GameObject prefab, Transform parent = null)
        {
            // Passing false keeps the prefab's local layout under the parent rather than its world
            // position.
            var instance = parent != null ? Instantiate(prefab, parent, false) : Instantiate(prefab);
            var layout = prefab.GetComponent<ImportedLayout>();
            // Renaming replaces the "(Clone)" suffix Unity adds. originalName wins when it is set,
            // and the prefab name is used otherwise.
            instance.name = layout != null && !string.IsNullOrEmpty(layout.originalName)
                ? layout.originalName : prefab.name;
            return instance;
        }
    }
}
