using Clone.Core.Billionaire;
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    /// <summary>
    /// Component port of <c>BillionaireCamMgr</c> (bound on the Camera). Awake
    /// grabs the camera component and sets the orthographic size so the full
    /// design width stays visible on any aspect
    /// (BillionaireEntrance.OrthographicSize).
    /// </summary>
    [PortOf("BillionaireCamMgr.lua")]
    public class BillionaireCamMgr : MonoBehaviour
    {
        public Camera cam;

        void Awake()
        {
            if (cam == null) cam = GetComponent<Camera>();
            FitScreenWidth(cam);
        }

        /// <summary>
        /// Keeps the design width visible. Skips when the camera is null or
        /// not orthographic.
        /// </summary>
        public static void FitScreenWidth(Camera camera)
        {
            // Perspective cameras are left unchanged.
            if (camera == null || !camera.orthographic) return;
            camera.orthographicSize = (float)BillionaireEntrance.OrthographicSize(Screen.width, Screen.height);
        }
    }
}
