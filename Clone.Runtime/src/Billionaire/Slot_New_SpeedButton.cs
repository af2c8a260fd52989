using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using Clone.Core.Billionaire;
using Clone.Core.Olympus;

namespace Clone.Runtime.Billionaire
{
    /// <summary>
    /// Port of Slot_New_SpeedButton.lua — the bottom-row game-speed button.
    /// A tap steps the speed level, which is saved per user and applied to
    /// the client clock (<c>Time.timeScale</c>). The button is only shown when
    /// the login config switch <c>open_game_speed_raise</c> is on.
    /// </summary>
    [PortOf("Slot_New_SpeedButton.lua")]
    public sealed class Slot_New_SpeedButton : MonoBehaviour, IClickHandler
    {
        // Per-uid cache key.
        private const string SaveSpeedCacheKey = "SoloSlotLocalSaveSpeed";

        private TMP_Text speedNumText;
        private GameObject tipsObj;
        private GameObject btnObj;

        /// <summary>Number of speed changes that hit the VIP limit.</summary>
        public static int VipToasts { get; private set; }

        void Awake()
        {
            var lua = LuaHost.Of(this);
            speedNumText = lua.Obj<TMP_Text>("speedNumText");
            tipsObj = lua.Go("tipsObj");
            btnObj = lua.Go("btnObj");
        }

        void OnEnable()
        {
            // Lua OnEnable: the back button never sticks shown.
            if (tipsObj != null) tipsObj.SetActive(false);
        }

        void Start()
        {
            // When closed, IsOpen has already forced timeScale to 1, and the saved level is
            // neither read nor applied.
            if (!IsOpen()) return;

            // Restore the saved speed level.
            int cached = ZeusSpeedLevels.Validate(GetSpeedCache(), 2);
            SetSpeedBetImage(cached);
            SetSpeedBet(cached);
        }

        // ─── click handlers ───────────────────────────────────────────

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "ChangeGameSpeed") ChangeGameSpeed();
        }

        public void ChangeGameSpeed()
        {
            // The saved level is the single source of the current speed; there is no field that
            // could drift from it.
            int curLevel = GetSpeedCache();
            int result = BillionaireBars.PressSpeed(curLevel, out bool hitTarget);
            if (hitTarget)
            {
                VipToasts++;
                // The level shown is one above the current level, capped at 7; Substring(1) drops
                // the first character of the label.
                Toast.Show("Speed x" + ZeusSpeedLevels.Label(Mathf.Min(curLevel + 1, 7)).Substring(1)
                         + " needs a higher VIP level  (VIP config: TEMP)");
            }
            SetSpeedBetImage(result);
            SetSpeedBet(result);
        }

        /// <summary>
        /// Applies a speed-up requested by the machine; does nothing when the
        /// level is unchanged and the VIP limit was not hit.
        /// </summary>
        public void OnSpeedUpSpin(int level)
        {
            bool hitTarget;
            int curLevel = GetSpeedCache();
            int result = BillionaireBars.SpeedUpSpin(curLevel, level, out hitTarget);
            // A request that changes nothing leaves the label, the saved level and Time.timeScale
            // untouched.
            if (result == curLevel && !hitTarget) return;
            if (hitTarget) VipToasts++;
            SetSpeedBetImage(result);
            SetSpeedBet(result);
        }

        // ─── persistence ─────────────────────────────────────────────

        static string Key() =>
            SaveSpeedCacheKey + (CloneApp.Session?.UserId ?? 0L);

        public static int GetSpeedCache() => PlayerPrefs.GetInt(Key(), 0);

        public static void SetSpeedCache(int level) => PlayerPrefs.SetInt(Key(), level);

        private void SetSpeedBet(int level)
        {
            SetSpeedCache(level);
            // Time.timeScale is global, so this speeds up every scaled timer in the app, including
            // the WaitForSeconds delays in these panels.
            Time.timeScale = (float)ZeusSpeedLevels.TimeScale(level);
        }

        private void SetSpeedBetImage(int level)
        {
            if (speedNumText != null) speedNumText.text = ZeusSpeedLevels.Label(level);
        }

        /// <summary>
        /// Lua <c>CheckSpeedBtnOpen</c>: hide the whole button and force clock
        /// ×1 unless the config enables it.
        /// </summary>
        private bool IsOpen()
        {
            var back = CloneApp.Session?.GameLogin?["backControlParams"] as JObject;
            // A missing or null key on any level counts as off.
            bool open = back?["open_game_speed_raise"]?.ToObject<bool?>() == true;
            if (btnObj != null) btnObj.SetActive(open);
            if (!open) Time.timeScale = 1f;
            return open;
        }

        /// <summary>Lua <c>ResetGameSpeed</c> — level 0, timeScale 1.</summary>
        public static void ResetToNormal()
        {
            // The saved level goes back to 0 as well, so the next Start does not bring the speed
            // back.
            SetSpeedCache(0);
            Time.timeScale = 1f;
        }
    }
}
