/*
 * Persists player settings in PlayerPrefs and applies them to sound, music, chat listeners and
 * Unity quality levels. The switch settings are stored as strings, where 1 means on and anything
 * else means off. Reading the sound or music switch writes it back and applies the volume again,
 * so a getter call also syncs the audio state. Quality is stored as an int. Setting it applies the
 * Unity level, saves it and raises QualityChanged, in that order.
 */
using UnityEngine;

namespace Clone.Runtime
{
    public static class PlayerSettingInfo
    {
        public const string SoundKey = "soundSwitch";
        public const string MusicKey = "musicSwitch";
        public const string WorldChatKey = "worldChatSwitch";
        public const string QualityKey = "SaudiQualityLevel";

        public const int QualityLow = 0;
        public const int QualityMiddle = 1;
        public const int QualityHigh = 2;

        public static event System.Action<int> WorldChatSwitched;

        public static event System.Action<int> QualityChanged;

        static int GetCacheSwitch(string key)
        {
            // Missing, empty or non-numeric values all read as 1, so every switch defaults to on.
            // For example, "0" reads as 0 and "x" reads as 1.
            var value = PlayerPrefs.GetString(key, "");
            if (value == "") return 1;
            return int.TryParse(value, out var i) ? i : 1;
        }

        public static int GetSoundSwitch()
        {
            var value = GetCacheSwitch(SoundKey);
            SetSoundSwitch(value);
            return value;
        }

        public static void SetSoundSwitch(int isOn)
        {
            PlayerPrefs.SetString(SoundKey, isOn.ToString());
            // Only 1 gives full volume. Any other value, such as 0 or 2, mutes.
            Sound.SetSoundVolume(isOn == 1 ? 1f : 0f);
        }

        public static int GetMusicSwitch()
        {
            var value = GetCacheSwitch(MusicKey);
            SetMusicSwitch(value);
            return value;
        }

        public static void SetMusicSwitch(int isOn)
        {
            PlayerPrefs.SetString(MusicKey, isOn.ToString());
            Sound.SetMusicVolume(isOn == 1 ? 1f : 0f);
        }

        public static int GetWorldChatSwitch() => GetCacheSwitch(WorldChatKey);

        public static void SetWorldChatSwitch(int isOn)
        {
            PlayerPrefs.SetString(WorldChatKey, isOn.ToString());
            // Listeners receive the raw value, which is saved first so that they read the updated
            // setting.
            WorldChatSwitched?.Invoke(isOn);
        }

        /// <summary>
        /// With no saved value, quality starts at the low level, 0.
        /// </summary>
        public static int GetQuality() => PlayerPrefs.GetInt(QualityKey, QualityLow);

        public static void SetQuality(int level)
        {
            ApplyQualityLevel(level);
            PlayerPrefs.SetInt(QualityKey, level);
            QualityChanged?.Invoke(level);
        }

        /// <summary>
        /// Run at start-up so the saved level reaches QualitySettings and QualityChanged listeners
        /// fire once.
        /// </summary>
        public static int InitQuality()
        {
            var level = GetQuality();
            SetQuality(level);
            return level;
        }

        static void ApplyQualityLevel(int level)
        {
            QualitySettings.SetQualityLevel(level);
        }
    }
}
