/*
 * Plays a sprite sheet on a RawImage by moving its uvRect across a grid of tiles over each
 * lifetime. OnEnable resets the age and shows or hides the image based on playOnAwake. LateUpdate
 * advances the age, then wraps it when looping or hides the image when not, and Apply maps the age
 * to a tile.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime
{
    [RequireComponent(typeof(RawImage))]
    public class CloneParticleFlipbook : MonoBehaviour
    {
        /// <summary>
        /// Keeps a time that lands exactly on a tile or lifetime boundary on the earlier tile.
        /// </summary>
        const double BoundaryEps = 0.0001;

        public int tilesX = 1;
        public int tilesY = 1;
        public float lifetime = 1f;
        public float cycles = 1f;
        public bool looping = true;
        public bool playOnAwake = true;

        RawImage mImage;
        double mAge;
        bool mPlaying;

        void Awake()
        {
            mImage = GetComponent<RawImage>();
        }

        void OnEnable()
        {
            mAge = 0d;
            mPlaying = playOnAwake;
            mImage.enabled = mPlaying;
            Apply();
        }

        void LateUpdate()
        {
            if (!mPlaying) return;
            mAge += Time.deltaTime;
            if (mAge > lifetime + BoundaryEps)
            {
                if (!looping)
                {
                    mPlaying = false;
                    mImage.enabled = false;
                    return;
                }
                mAge -= lifetime;
                // A frame step longer than two lifetimes is reduced with the remainder.
                if (mAge > lifetime) mAge %= lifetime;
            }
            Apply();
        }

        void Apply()
        {
            int tx = Mathf.Max(1, tilesX);
            int ty = Mathf.Max(1, tilesY);
            int count = tx * ty;
            double normalized = lifetime > 0f ? mAge / lifetime : 0d;
            // Example: a 4×2 grid, age 0.5, lifetime 1 and cycles 1 give 3.9999, which is tile 3.
            double cell = normalized * count * cycles - BoundaryEps;
            int index = (int)Math.Floor(cell) % count;
            // At age 0 the epsilon makes the cell -1, and adding count maps it to the last tile.
            if (index < 0) index += count;
            float uSize = 1f / tx;
            float vSize = 1f / ty;
            int x = index % tx;
            int yFromTop = index / tx;
            // Tiles are counted from the top, but UV y runs from the bottom. Example: tile 3 of a
            // 4×2 grid gives (0.75, 0.5, 0.25, 0.5).
            mImage.uvRect = new Rect(x * uSize, 1f - (yFromTop + 1) * vSize, uSize, vSize);
        }
    }
}
