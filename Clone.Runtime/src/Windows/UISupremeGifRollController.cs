/*
 * Holds the wheel's host lookup, the transform that turns and the spinning flag, and can reset the
 * wheel; the tween itself lives in the Rotate part of the class.
 */
using UnityEngine;

namespace Clone.Runtime.Windows
{
    [PortOf("UISupremeGifRollController.lua")]
    [RequireComponent(typeof(LuaHost))]
    public partial class UISupremeGifRollController : MonoBehaviour
    {
        private LuaHost mHost;
        private LuaHost Host => mHost != null ? mHost : (mHost = LuaHost.Of(this));
        /// <summary>
        /// Falls back to this component's own transform when no rotateGO is configured.
        /// </summary>
        private Transform RotateGO { get { GameObject go = Host.Go("rotateGO"); return go != null ? go.transform : transform; } }
        public bool RotateState { get; private set; }

        private void OnDisable()
        {
            // Stopping the tween here means its callback never runs.
            if (mTween != null) { StopCoroutine(mTween); mTween = null; }
            RotateState = false;
        }

        public void SetRotation(float zAngle) => RotateGO.localRotation = Quaternion.Euler(0, 0, zAngle);
        public void ResetAngle() => SetRotation(GetTargetAngle(1));
    }

}
