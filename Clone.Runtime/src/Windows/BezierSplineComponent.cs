/*
 * Positions a three-point curve for a flying reward, with start, one-third middle and end points,
 * and scales its particles. Targets left of or below the start are mirrored across the start
 * point. The root is then rotated 180 degrees on Y or X, so the animation still lands on the real
 * target. Deactivating and reactivating the object at the end restarts the animation.
 */
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>BezierSplineComponent.lua — the three-point curve a reward prop flies along.</summary>
    [PortOf("BezierSplineComponent.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class BezierSplineComponent : MonoBehaviour
    {
        private void OnDisable() => gameObject.SetActive(false);

        public const float DefaultStartSizeScale = 1.2f;

        public void Init(Vector3 startPos, Vector3 endPos, int type, float? startSizeScale = null)
        {
            var m = LuaHost.Of(this);
            var size = PropFlyTargetMgr.GetScale(type);
            // Particle start size is the target scale from PropFlyTargetMgr times this factor.
            // With no target scale it is the factor alone, 1.2 by default.
            var scale = startSizeScale ?? DefaultStartSizeScale;
            endPos.z = 0f;
            startPos.z = 0f;
            float rotX = 0f, rotY = 0f;
            // Mirrors the end point across the start: start (0,0) and end (-3,2) become end (3,2)
            // with rotY 180. The next check does the same on the vertical axis.
            if (startPos.x > endPos.x)
            {
                rotY = 180f;
                endPos = new Vector3(2f * startPos.x - endPos.x, endPos.y, endPos.z);
            }
            if (startPos.y > endPos.y)
            {
                rotX = 180f;
                endPos = new Vector3(endPos.x, 2f * startPos.y - endPos.y, endPos.z);
            }
            SetStartSize(m.Go("particleGold"), size.HasValue ? size.Value * scale : scale);
            SetStartSize(m.Go("particlePhoneCard"), size.HasValue ? size.Value * scale : scale);
            var objGold = m.Go("objGold");
            var objPhoneCard = m.Go("objPhoneCard");
            objGold?.SetActive(false);
            objPhoneCard?.SetActive(false);
            var root = m.Go("rootBezier")?.transform;
            if (root != null)
            {
                // Points are placed with the root unrotated, and the flip rotation is applied
                // afterwards.
                root.rotation = Quaternion.Euler(0f, 0f, 0f);
            }

            transform.position = startPos;
            var end = m.Go("tranEndPoint")?.transform;
            var mid = m.Go("tranMiddlePoint")?.transform;
            if (end != null)
            {
                end.position = endPos;
            }
            if (mid != null)
            {
                // Sits one third of the way from start to end: start (0,0) and end (3,3) give
                // (1,1).
                mid.position = new Vector3(startPos.x * 2f / 3f + endPos.x / 3f, startPos.y * 2f / 3f + endPos.y / 3f, endPos.z);
            }
            if (root != null)
            {
                root.rotation = Quaternion.Euler(rotX, rotY, 0f);
            }
            // Setting the world position can leave a nonzero local z, so local z is forced back to
            // 0.
            var pos = transform.localPosition;
            pos.z = 0f;
            transform.localPosition = pos;
            // Only type 0 and type 7000 show a sprite; any other type shows neither.
            if (type == 0)                          // gold
            {
                objGold?.SetActive(true);
            }
            else if (type == 7000)                  // phone card
            {
                objPhoneCard?.SetActive(true);
            }

            // Restart the animation.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }

        // Sets the particle's start size; objects without a ParticleSystem are skipped.
        private static void SetStartSize(GameObject go, float size)
        {
            var p = go != null ? go.GetComponent<ParticleSystem>() : null;
            if (p == null)
            {
                return;
            }
            var main = p.main;
            main.startSize = new ParticleSystem.MinMaxCurve(size);
        }
    }
}
