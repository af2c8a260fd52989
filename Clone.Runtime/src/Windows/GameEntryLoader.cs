using Clone.Core.App;
using Clone.Core.App.Props;
using Clone.Runtime.Lobby;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 36000/36002 entry loader UI's script: spawn the
    /// lobby's own UIGameEntryS_{id} tile as a child of any window, so UIGameEntryLoader's
    /// and UIGameEntryS031's popups open tiles exactly like the game entry windows.
    /// </summary>
    [PortOf("GameEntryLoader.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class GameEntryLoader : MonoBehaviour
    {
        public static void DestroyChildren(Transform parent)
        {
            // Walks backwards because child indices shift as children go; Destroy is deferred, so
            // childCount still counts them this frame.
            for (int i = parent.childCount - 1; i >= 0; i--)
                Destroy(parent.GetChild(i).gameObject);
        }

        public GameObject Load(int? id, string ex = "S")
        {
            // Old tiles are always cleared, so a null id empties the loader.
            DestroyChildren(transform);
            if (id == null) return null;
            return LoadUnder(transform, id.Value, ex);
        }

        public static GameObject LoadUnder(Transform parent, int id, string ex = "S")
        {
            var prefab = TilePrefab(id, ex);
            if (prefab == null)
            {
                Debug.LogWarning(
                    $"[Clone windows] no lobby tile prefab UIGameEntry{ex}_{id}");
                return null;
            }
            // The entry id is written only when the prefab left it at 0, so a tile's own id wins.
            var go = ImportedLayout.Spawn(prefab, parent);
            var entry = go.GetComponent<UIGameEntry>();
            if (entry != null && entry.entryId == 0) entry.entryId = id;
            // A node the host built under the window that parents it (UIGameEntryS031's popup
            // runs inside GameEntrySWindow) is adopted at once, so the loader window never
            // has to be shown for its child tile to exist.
            var host = parent.GetComponentInParent<WindowHost>();
            // A parent outside any WindowHost still gets the tile, just not adopted.
            if (host != null) host.AdoptSubtree(go);
            return go;
        }

        public UIGameEntry LoadOnlyForShow(int id, string ex = "S")
        {
            var go = Load(id, ex);
            if (go == null) return null;
            var entry = go.GetComponent<UIGameEntry>();
            // A null entry is returned when the spawned tile has no UIGameEntry.
            if (entry != null) entry.SetOnlyShow();
            return entry;
        }

        /// <summary>The lobby tile prefab for an entry id (GameEntryData: each game entry has its
        /// own prefab UIGameEntry{ex}_{id}). The loaded prefab wins; the running lobby is a
        /// fallback for tiles the window bundle does not carry.</summary>
        public static GameObject TilePrefab(int id, string ex = "S")
        {
            var prefab = WindowRegistry.Prefab("UIGameEntry" + ex + "_" + id);
            if (prefab != null) return prefab;
            // The lobby fallback only serves the "S" tile style; other styles must come from the
            // window bundle.
            if (ex != "S" || LobbyBoot.Current == null) return null;
            return LobbyBoot.Current.TilePrefab(id);
        }
    }
}
