/*
 * Renders a window camera together with every camera drawn beneath it into one texture, and
 * reports which cameras took part. CamerasBelow gathers the cameras that share the window camera's
 * target and are not deeper than it. It sorts them by depth and appends the window camera last.
 * Render points each of those cameras at the supplied texture in turn and then restores the
 * camera's own target.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime
{
    public static class WindowGrab
    {
        /// <summary>
        /// One static list is reused on every call, so a returned list is overwritten by the next
        /// call.
        /// </summary>
        static readonly List<Camera> sCameras = new List<Camera>();

        public static List<Camera> CamerasBelow(Camera windowCamera)
        {
            sCameras.Clear();
            if (windowCamera == null) return sCameras;

            foreach (var cam in Camera.allCameras)
            {
                if (cam == null || cam == windowCamera) continue;
                if (cam.targetTexture != windowCamera.targetTexture) continue;
                // Cameras at the same depth as the window camera are kept and drawn before it.
                if (cam.depth > windowCamera.depth) continue;
                sCameras.Add(cam);
            }

            // List.Sort is unstable, so ties in depth fall back to the order from
            // Camera.allCameras to give a repeatable result.
            var order = new Dictionary<Camera, int>();
            for (var i = 0; i < sCameras.Count; i++) order[sCameras[i]] = i;
            sCameras.Sort((left, right) => left.depth == right.depth
                ? order[left].CompareTo(order[right]) : left.depth.CompareTo(right.depth));

            sCameras.Add(windowCamera);
            return sCameras;
        }

        public static string Render(Camera windowCamera, RenderTexture target)
        {
            var cameras = CamerasBelow(windowCamera);
            var names = new StringBuilder();
            var tied = 0;
            foreach (var cam in cameras)
            {
                if (cam != windowCamera && cam.depth == windowCamera.depth) tied++;
                var previous = cam.targetTexture;
                cam.targetTexture = target;
                cam.Render();
                // The original target is restored, so the grab leaves each camera's normal output
                // unchanged.
                cam.targetTexture = previous;
                if (names.Length > 0) names.Append(", ");
                // Each entry looks like "Main:-1" or "UI:0.5", with up to two decimal places.
                names.Append(cam.name).Append(':').Append(cam.depth.ToString("0.##", CultureInfo.InvariantCulture));
            }

            if (tied > 0)
                Debug.LogWarning($"[Clone windows] lobby grab: {tied} camera(s) share the window camera's " +
                                 $"depth {windowCamera.depth}; drawn before it");
            return names.ToString();
        }
    }
}
