/*
 * Captures what is on screen or what a camera renders into textures, optionally rescales them, and
 * encodes them as JPG bytes. GetTex2DByCam points a camera at a temporary render texture, renders
 * it once, and reads the pixels back through GetTex2DByRect. It then restores the camera and the
 * active render target. GetJPGByTex2D runs a texture through GetTex2DScaled before encoding. The
 * caller owns every texture returned, and GetJPGByTex2D destroys only the scaled copy it creates.
 */
using System;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Mirrors Lobby/ImageCapturer.lua (page capture for sharing).
    /// The share sheet itself is platform (Android/iOS) work and is not
    /// ported; these helpers reproduce the texture capture/scale/JPG pipeline.</summary>
    public static class ImageCapturer
    {
        public static Texture2D GetTex2DByRect(Rect rect,
            TextureFormat format = TextureFormat.RGB24)
        {
            var tex = new Texture2D((int)rect.width, (int)rect.height, format, false);
            // ReadPixels copies from whichever render target is active, or from the screen when
            // none is, so the caller must set RenderTexture.active first. Apply then uploads the
            // copied pixels.
            tex.ReadPixels(rect, 0, 0);
            tex.Apply();
            return tex;
        }

        public static Texture2D GetTex2DByCam(Camera cam, Rect rect, int? layer = null,
            TextureFormat format = TextureFormat.RGB24)
        {
            int oldMask = cam.cullingMask;
            if (layer != null)
                cam.cullingMask = layer.Value;

            var oldActive = RenderTexture.active;
            var oldTarget = cam.targetTexture;
            var temp = RenderTexture.GetTemporary((int)rect.width, (int)rect.height, 24,
                RenderTextureFormat.ARGB32);

            bool oldEnabled = cam.enabled;
            // The camera is disabled so that only the explicit Render call below draws into the
            // temporary texture.
            cam.enabled = false;
            RenderTexture.active = temp;
            cam.targetTexture = temp;
            cam.Render();

            // This runs while temp is still the active target, so the pixels come from the
            // camera's render and not from the screen.
            var tex = GetTex2DByRect(rect, format);

            // Every piece of camera and render state changed above is put back, so the caller's
            // camera keeps rendering as before.
            cam.enabled = oldEnabled;
            RenderTexture.ReleaseTemporary(temp);
            RenderTexture.active = oldActive;
            cam.targetTexture = oldTarget;
            if (layer != null)
                cam.cullingMask = oldMask;
            return tex;
        }

        /// <summary>Returns <paramref name="raw"/> itself when bet == 1.</summary>
        public static Texture2D GetTex2DScaled(Texture2D raw, float bet = 1f)
        {
            if (bet == 1f)
                return raw;

            // For example, an 800×600 raw texture with bet 0.5 gives a 400×300 target, and Blit
            // stretches raw to fill it.
            var temp = RenderTexture.GetTemporary((int)(raw.width * bet), (int)(raw.height * bet),
                24, RenderTextureFormat.ARGB32);
            Graphics.Blit(raw, temp);
            var oldActive = RenderTexture.active;
            RenderTexture.active = temp;
            var tex = new Texture2D(temp.width, temp.height, raw.format, false);
            tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
            tex.Apply();
            RenderTexture.active = oldActive;
            RenderTexture.ReleaseTemporary(temp);
            return tex;
        }

        /// <summary>EncodeToJPG with optional scaling; destroys the scaled
        /// intermediate.</summary>
        public static byte[] GetJPGByTex2D(Texture2D raw, int quality = 75, float bet = 1f)
        {
            var tex = GetTex2DScaled(raw, bet);
            var bytes = tex.EncodeToJPG(quality);
            // When bet is 1, tex is raw itself, so only a separately created copy is destroyed and
            // the caller's texture stays alive.
            if (tex != raw)
                UnityEngine.Object.Destroy(tex);
            return bytes;
        }
    }
}
