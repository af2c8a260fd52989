using System.Collections;
using System.Collections.Generic;
using Clone.Core.App.Props;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>EffectWindow.lua</c>: presents one-off effect prefabs that sit above
    /// everything and play themselves out, and draws the Bezier fly paths
    /// (<c>InitBezier</c>) and clears them (<c>HideFlyBezier</c>).
    /// </summary>
    [PortOf("EffectWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class EffectWindow : MonoBehaviour, IWindowEvents
    {
        /// <summary>
        /// How long a flight takes; the window closes when the last one is over.
        /// </summary>
        public const float CollectCoinSeconds = 0.9f;

        private Dictionary<int, BezierSplineComponent> mBezierComponents;
        private Coroutine mHideCo;
        private readonly Dictionary<int, GameObject> mEffDic = new Dictionary<int, GameObject>();

        private Transform EffectBox => LuaHost.Of(this).Go("effectBox")?.transform;
        private Transform RootBezier => LuaHost.Of(this).Go("rootBezier")?.transform;

        public void BeforeShow() { }
        public void OnShow()   { }
        public void BeforeHide() { }
        public void OnHide()   { }

        /// <summary>
        /// Lua <c>clearAll</c>: destroys every effect under the effect box and forgets them.
        /// </summary>
        public void ClearAll()
        {
            var box = EffectBox;
            if (box != null)
            {
                // Destroyed from the last child to the first so removing children never shifts an
                // index still to be visited.
                for (int i = box.childCount - 1; i >= 0; i--)
                    Destroy(box.GetChild(i).gameObject);
            }
            // Cached instances are forgotten as well; GetEff would treat destroyed ones as null
            // anyway.
            mEffDic.Clear();
        }

        /// <summary>
        /// Lua <c>ShowEffect</c>: restarts the cached instance of the prefab, or instantiates one
        /// under the effect box.
        /// </summary>
        public GameObject ShowEffect(GameObject goEff)
        {
            var tmpGo = GetEff(goEff);
            if (tmpGo != null)
            {
                // Re-trigger pattern: deactivate/reactivate restarts the prefab's own timers.
                tmpGo.SetActive(false);
                tmpGo.SetActive(true);
                return tmpGo;
            }

            var effGo = Instantiate(goEff, EffectBox, false);
            // The cache is keyed by the prefab's hash code, so two prefabs with the same hash
            // would share one cached instance.
            mEffDic[goEff.GetHashCode()] = effGo;
            effGo.SetActive(true);
            return effGo;
        }

        /// <summary>Lua <c>GetEff</c>: the cached instance of the prefab, or null when there is none or it was destroyed.</summary>
        public GameObject GetEff(GameObject goEff)
        {
            // Unity's null check drops instances that were destroyed outside ClearAll.
            if (mEffDic.TryGetValue(goEff.GetHashCode(), out var tmp) && tmp != null)
                return tmp;
            return null;
        }

        /// <summary>
        /// Lua <c>Window:InitBezier(startPos, endPos, type)</c>. Nothing without a target;
        /// otherwise the cached component of the type is reused or a new one is spawned under
        /// this window.
        /// </summary>
        public void InitBezier(Vector3 startPos, Vector3? endPos, int type)
        {
            if (endPos == null) return;

            mBezierComponents ??= new Dictionary<int, BezierSplineComponent>();

            // One component per type. A cached entry that has been destroyed counts as missing and
            // is respawned.
            if (!mBezierComponents.TryGetValue(type, out var mBLayerBezier) || mBLayerBezier == null)
            {
                var bezierGo = WindowRegistry.Spawn("BezierSplineComponent", RootBezier);
                mBLayerBezier = bezierGo != null ? bezierGo.GetComponent<BezierSplineComponent>() : null;
                if (mBLayerBezier == null)
                {
                    // The .prefab wasn't imported — fail loudly, never a silent missing path.
                    Debug.LogWarning(
                        "[Clone windows] 024: the BezierSplineComponent prefab or its port is missing"
                        + " (run client/Tools/import_all.cmd)");
                    return;
                }

                mBezierComponents[type] = mBLayerBezier;
            }

            // A component hidden by HideFlyBezier is not reactivated here; reactivation is left to
            // Init.
            mBLayerBezier.Init(startPos, endPos.Value, type, null);
            // A later flight restarts the wait, so the window closes after the last one.
            if (mHideCo != null) StopCoroutine(mHideCo);
            mHideCo = StartCoroutine(HideAfterFly());
        }

        private IEnumerator HideAfterFly()
        {
            yield return new WaitForSeconds(CollectCoinSeconds);
            mHideCo = null;
            HideFlyBezier();
            GetComponent<WindowHost>()?.Hide();
        }

        /// <summary>Lua <c>HideFlyBezier</c>: hide leaves the cached components for reuse.</summary>
        public void HideFlyBezier()
        {
            if (mBezierComponents == null) return;
            foreach (var component in mBezierComponents.Values)
            {
                if (component != null)
                    component.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the named <c>EffectWindow</c> and flies the coins from the screen centre to the
        /// gold readout. False when there is no gold target.
        /// </summary>
        public static bool PlayCollectCoinFly()
        {
            var ws = WindowSystem.Current;
            var effectWindow = ws != null ? ws.Show("EffectWindow") : null;
            var effect = effectWindow != null
                ? effectWindow.GetComponent<EffectWindow>() : null;
            // Index 0 is the gold target, matching type 0 below.
            var goldTarget = PropFlyTargetMgr.GetPos(0);

            CloneApp.Note($"024 coin fly: window {(effect != null ? "shown" : "MISSING")}, "
                        + $"gold target {(goldTarget.HasValue ? goldTarget.Value.ToString("F3") : "none")}");

            // Returns true even when the window could not be shown, as long as a gold target
            // exists.
            if (goldTarget == null) return false;
            if (effect != null)
                effect.InitBezier(Vector3.zero, goldTarget, 0);   // type 0 = gold
            return true;
        }

    }
}
