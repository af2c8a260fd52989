using System.Collections;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// PropFlyTargetReger.lua -- an anchor that advertises "here is where a
    /// flying prop should land" by registering itself with PropFlyTargetMgr.
    /// Registration is delayed: armed on enable, actually registered 0.4s
    /// later, and pulled from the registry synchronously on disable.
    /// </summary>
    [PortOf("PropFlyTargetReger.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class PropFlyTargetReger : MonoBehaviour
    {
        /// <summary>Delay before the target is registered.</summary>
        public const float RegDelaySeconds = 0.4f;

        public int propId;

        bool mIn3D;
        bool mInY3Game;
        bool mUseOrthCam;
        bool mInit;

        // Pending delayed registration; stopped on disable so a quick
        // disable->enable does not register twice.
        Coroutine mReg;

        void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            var host = LuaHost.Of(this);
            // Read once; later enables reuse the first values of propId, in3D and inY3Game.
            propId = host.Int("propId");
            mIn3D = host.Bool("in3D");
            mInY3Game = host.Bool("inY3Game");
        }

        void OnEnable()
        {
            EnsureInit();
            // Registration starts only while the component is active and enabled, and becomes real
            // after the delay.
            Reg(true);
            mUseOrthCam = false;
        }

        void OnDisable() => Reg(false);

        void OnDestroy() => Reg(false);

        void Reg(bool reg)
        {
            // Overwrites any earlier handle, so a second enable without a disable leaves the first
            // coroutine running and registers twice.
            if (reg) { if (isActiveAndEnabled) mReg = StartCoroutine(RegLater()); }
            else
            {
                // Unregistering runs even when the delay never ended, since Remove on an absent
                // target does nothing.
                if (mReg != null) { StopCoroutine(mReg); mReg = null; }
                PropFlyTargetMgr.UnRegTarget(this);
            }
        }

        IEnumerator RegLater()
        {
            yield return new WaitForSeconds(RegDelaySeconds);
            // Cleared before registering so a later disable does not try to stop a finished
            // coroutine.
            mReg = null;
            PropFlyTargetMgr.RegTarget(this);
        }

        /// <summary>The anchor's world position, mapped into the window camera in game.</summary>
        public Vector3 GetPos()
        {
            Vector3 pos = transform.position;
            // In game the root canvas's world position goes through screen space into the window
            // camera, so the flight lands where the anchor appears on screen.
            if (mInY3Game)
            {
                var canvas = GetComponentInParent<Canvas>();
                var rootCam = canvas != null ? canvas.rootCanvas.worldCamera : null;
                Camera batCam = WindowSystem.Current != null
                    ? WindowSystem.Current.windowCamera : null;
                // With either camera missing, the raw world position is returned.
                if (rootCam != null && batCam != null)
                    pos = batCam.ScreenToWorldPoint(rootCam.WorldToScreenPoint(pos));
            }
            return pos;
        }

        /// <summary>Always 1; the battle camera's scale is not available.</summary>
        public float GetScaleSize()
        {
            // mUseOrthCam is reset to false on every enable, so this warning does not fire here.
            if (mUseOrthCam)
                Debug.LogWarning("[Clone] PropFlyTargetReger: the battle camera's scale " +
                    "(size / 5, :70-73) is not in the clone");
            return 1f;
        }
    }
}
