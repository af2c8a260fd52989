using Clone.Core.App.Props;
using Clone.Core.App.Windows;
using UnityEngine;

namespace Clone.Runtime.Windows {

    /// <summary>
    /// Shows the effect drawn around an avatar for frames that have one, following the frame rule
    /// decoded from the prop table. The caller sizes the container; the effect's prefab is spawned into it.
    /// </summary>
    public static class AvatarFrameEffect {
        private static AvatarFrameRule sRule;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics() { sRule = null; }

        /// <summary>The shipped <c>CloneProp</c> table, decoded into the frame effect rule.</summary>
        public static AvatarFrameRule Rule {
            get {
                if (sRule != null) { return sRule; }
                TextAsset asset = Resources.Load<TextAsset>("CloneProp");
                sRule = AvatarFrameRule.Parse(asset != null ? ConfigPropTable.Decode(asset.bytes) : "");
                return sRule;
            }
        }

        /// <summary>Show <paramref name="frameId"/>'s effect in <paramref name="container"/>.
        /// Returns false when nothing was spawned. The container's own on/off state is part of the
        /// effect: a frame without one hides the container, so a host can call this unconditionally.</summary>
        public static bool Show(Transform container, long frameId) {
            if (container == null) { return false; }
            bool has = Rule.HasEffect(frameId);
            container.gameObject.SetActive(has);
            if (!has) { return false; }
            for (int i = container.childCount - 1; i >= 0; i--) {
                Object.Destroy(container.GetChild(i).gameObject);
            }
            GameObject prefab = WindowRegistry.Prefab(AvatarFrameRule.EffectPrefabName(frameId));
            if (prefab == null) { return false; }
            GameObject instance = ImportedLayout.Spawn(prefab, container);
            if (instance == null) { return false; }
            // The spawned nodes take the container's layer.
            SetLayer(instance, container.gameObject.layer);
            WindowHost owner = container.GetComponentInParent<WindowHost>();
            if (owner != null) { owner.AdoptSubtree(instance); }
            return true;
        }

        private static void SetLayer(GameObject go, int layer) {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
                t.gameObject.layer = layer;
            }
        }
    }
}
