/*
 * Gives callers a static entry point to the sound system. Each method reads M, which returns the
 * running SoundManager or creates one on demand at runtime, and forwards its arguments unchanged.
 * When M yields null, every call does nothing.
 */
using UnityEngine;

namespace Clone.Runtime
{
    /// <summary>
    /// Static Sound.* facade. Every call forwards to SoundManager.
    /// </summary>
    public static class Sound
    {
        /// <summary>
        /// Ensure returns the live instance or creates one, so callers need no setup. A manager
        /// that already exists is returned even in edit mode.
        /// </summary>
        private static SoundManager M
        {
            get
            {
                // Only boot the manager at runtime, never in editor edit mode.
                if (SoundManager.Instance == null && !Application.isPlaying) return null;
                return SoundManager.Ensure();
            }
        }

        public static void Play(string name, float volume = 1f, float startTime = 0f, float delay = 0f)
        {
            var m = M;
            if (m != null) m.Play(name, volume, startTime, delay);
        }

        /// <summary>
        /// The parameter order differs from Play: delay comes before startTime here, and both are
        /// passed on to SoundManager.PlayMusic in that same order.
        /// </summary>
        public static void PlayMusic(string name, float volume = 1f, float delay = 0f, float startTime = 0f)
        {
            var m = M;
            if (m != null) m.PlayMusic(name, volume, delay, startTime);
        }

        public static void Stop(string name)
        {
            var m = M;
            if (m != null) m.Stop(name);
        }

        public static void StopAllEffectSound()
        {
            var m = M;
            if (m != null) m.StopAllEffectSound();
        }

        public static void StopBackGroundMusic()
        {
            var m = M;
            if (m != null) m.StopBackGroundMusic();
        }

        public static void PauseMusic(float fadeOut = 0f)
        {
            var m = M;
            if (m != null) m.PauseMusic(fadeOut);
        }

        public static void UnPauseMusic(float fadeIn = 0f)
        {
            var m = M;
            if (m != null) m.UnPauseMusic(fadeIn);
        }

        /// <summary>
        /// Sets the Sound, VO and UI categories together. Voice volumes pick up the change on the
        /// manager's next Update.
        /// </summary>
        public static void SetSoundVolume(float v)
        {
            var m = M;
            if (m != null) m.SetSoundVolume(v);
        }

        public static void SetMusicVolume(float v)
        {
            var m = M;
            if (m != null) m.SetMusicVolume(v);
        }

        public static void SetAllVolume(float v)
        {
            var m = M;
            if (m != null) m.SetAllVolume(v);
        }
    }
}
