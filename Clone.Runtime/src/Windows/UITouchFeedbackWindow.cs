using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Port of UITouchFeedbackWindow.lua — the press ring (148).</summary>
    [PortOf("UITouchFeedbackWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UITouchFeedbackWindow : MonoBehaviour
    {
        public const string WindowName = "UITouchFeedbackWindow";
        public const string ResourceName = "148_UITouchFeedbackWindow";

        GameObject mEffObj;   // the ring itself
        Camera mCam;          // optional explicit camera

        /// <summary>Register and open the ring window. No-op without the import.</summary>
        public static void Boot(WindowSystem ws)
        {
            // Registration and opening both need a window system; without one nothing is loaded.
            if (ws == null) return;
            var asset = Resources.Load<GameObject>(ResourceName);
            if (asset == null) { Debug.LogWarning("[Clone windows] the click ring (148 " + WindowName + ") is not imported; run client/Tools/import_all.cmd"); return; }
            ws.Register(asset);
            ws.UI.ShowWindowSync(WindowName);
        }

        static UITouchFeedbackWindow Find()
        {
            var ws = WindowSystem.Current;
            var h = ws != null ? ws.Find(WindowName) : null;
            return h != null ? h.GetComponent<UITouchFeedbackWindow>() : null;
        }

        /// <summary>Hides the ring. No-op when the window is not open.</summary>
        public static void HideClickEff()
        { var o = Find(); if (o != null) o.HideEff(); }

        /// <summary>Sets the camera used to place the ring; the window camera
        /// is used when none is set.</summary>
        public static void SetTouchFeedbackCam(Camera cam)
        { var o = Find(); if (o != null) o.SetCam(cam); }

        public void HideEff()
        { if (mEffObj != null) mEffObj.SetActive(false); }

        public void SetCam(Camera cam) { mCam = cam; }

        void Awake()
        {
            var host = LuaHost.Of(this);
            mEffObj = host != null ? host.Go("effObj") : null;
            // The ring starts hidden; it first shows on a press.
            if (mEffObj != null) mEffObj.SetActive(false);
        }

        /// <summary>Update() in the Lua: a left mouse press gives feedback.</summary>
        void LateUpdate()
        {
            // With no "effObj" on the host this window never reacts to presses.
            if (mEffObj == null) return;
            if (Input.GetMouseButtonDown(0))
                Press(Input.mousePosition, "mouse", null, 0);
        }

        Camera GetCam()
        {
            if (mCam != null) return mCam;
            var ws = WindowSystem.Current;
            return ws != null ? ws.windowCamera : null;
        }

        /// <summary>The ring restarts at a new spot; false when there is no
        /// camera to aim with.</summary>
        bool Restart(GameObject eff, Vector3 mousePos, out Vector3 localPos)
        {
            localPos = default(Vector3);
            var cam = GetCam();
            if (cam == null) return false;
            var pos = cam.ScreenToWorldPoint(mousePos);
            // The world point is turned into this window's local space so the ring sits under the
            // press whatever the window's own offset or scale.
            localPos = transform.InverseTransformPoint(pos);
            // Z is zeroed so the ring stays on the window's plane, whatever depth the camera gave
            // the point.
            localPos.z = 0f;
            eff.transform.localPosition = localPos;
            // Turning the ring off and straight back on makes it play again from the start on
            // every press, even when a press lands while the last one is still showing.
            eff.SetActive(false);                         // restart the effect
            eff.SetActive(true);                          // on every press
            return true;
        }

        void Press(Vector3 mousePos, string source, string who, int clicks)
        {
            // A press with no camera is dropped: the ring neither moves nor restarts.
            Restart(mEffObj, mousePos, out var _);
        }
    }
}
