/*
 * Gives the video's raw image its size once: the rect and the texture take the same width and
 * height, and the scale comes from that size, the screen size and isAlpha.
 */
using Clone.Core;
using Clone.Core.Video;
using UnityEngine;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;

namespace Clone.Runtime.Video
{
    /// <summary>
    /// Clone of RawVideoPlayerVerticalAlpha.lua.
    /// Init runs once, keyed by mInit; a size of 0 or less falls back to 1386 x 1280.
    /// </summary>
    [PortOf("RawVideoPlayerVerticalAlpha.lua")]
    public class RawVideoPlayerVerticalAlpha : RawVideoPlayer
    {
        protected override void Init(float width, float height)
        {
            if (mInit)
            {
                return;
            }

            // Set before any sizing, so a later call with other sizes returns at once.
            mInit = true;

            if (width <= 0)
            {
                width = 1386;
            }

            if (height <= 0)
            {
                height = 1280;
            }

            var rtf = rawImg.rectTransform;
            rtf.sizeDelta = new Vector2(width, height);
            // The texture matches the possibly defaulted rect size, e.g. Init(0, 720) gives 1386 x
            // 720 for both.
            CreateTexture(width, height);

            RawVideoMath.RawImageScale(
                width, height, true, isAlpha,
                Screen.width, Screen.height,
                out double wsize, out double hsize);

            // Only x and y are scaled; the double results are narrowed to float and z stays 1.
            rtf.localScale = new UnityEngine.Vector3((float)wsize, (float)hsize, 1);
        }
    }
}
