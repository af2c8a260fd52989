/*
 * Chooses the target frame rate from a stored power-saving flag and lets server login parameters
 * force power saving on. Both the flag and the player's own choice live in PlayerPrefs.
 * ZeusFramePacing decides what those values mean and which fps follows. Apply is the start-up
 * path: it may force the flag, sets the fps and logs the outcome. ApplyServerForce and
 * ResetPowerSaving change the flag and then recompute the fps through SetDefaultFps.
 */
using Clone.Core.Olympus;
using UnityEngine;

namespace Clone.Runtime
{
    public static class FramePacing
    {
        public const string PerformanceBoolKey = "performanceBool";
        public const string OnSaveEnergyKey = "OnSaveEnergyBool";

        public static bool IsPerformanceMode()
            => ZeusFramePacing.IsPowerSaving(PlayerPrefs.GetInt(PerformanceBoolKey, 0));

        public static int SetDefaultFps()
        {
            Application.targetFrameRate = ZeusFramePacing.TargetFps(IsPerformanceMode());
            return Application.targetFrameRate;
        }

        public static int SetPerformanceMode(bool on)
        {
            // Stores 1 for on and 2 for off, so an explicit choice differs from the unset default
            // of 0.
            PlayerPrefs.SetInt(PerformanceBoolKey, on ? 1 : 2);
            return SetDefaultFps();
        }

        public static bool PlayerChose()
            => bool.TryParse(PlayerPrefs.GetString(OnSaveEnergyKey), out var v) && v;

        public static bool OpenLowBattery()
        {
            var login = CloneApp.Session?.GameLogin;
            // A missing session, login, section or field at any level yields null, which becomes
            // false.
            var value = login?["gameControlParams"]?["openLowBattery"]?.ToObject<bool>();
            return value ?? false;
        }

        public static int ServerForceCount { get; private set; }

        public static bool ApplyServerForce(bool? openLowBatteryOverride = null)
        {
            var playerChose = PlayerChose();
            var open = openLowBatteryOverride ?? OpenLowBattery();
            if (!ZeusFramePacing.ServerForcesPowerSaving(playerChose, open)) return false;

            SetPerformanceMode(true);
            // Counts only the calls that actually forced power saving.
            ServerForceCount++;
            return true;
        }

        public static int Apply(bool? openLowBatteryOverride = null)
        {
            var playerChose = PlayerChose();
            var open = openLowBatteryOverride ?? OpenLowBattery();
            if (ZeusFramePacing.ServerForcesPowerSaving(playerChose, open))
                PlayerPrefs.SetInt(PerformanceBoolKey, 1);
            var target = SetDefaultFps();
            CloneApp.Note($"frame pacing: power saving {IsPerformanceMode()} (chose {playerChose}, openLowBattery {open}) -> {target} fps");
            return target;
        }

        public static int ResetPowerSaving()
        {
            PlayerPrefs.DeleteKey(OnSaveEnergyKey);
            return SetPerformanceMode(false);
        }
    }
}
