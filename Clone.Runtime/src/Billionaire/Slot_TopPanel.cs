using System;
using Clone.Core.App.Wallet;
using Clone.Core.Billionaire;
using Clone.Runtime;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Billionaire
{
    // ---------------------------------------------------------------------
    // Port of Slot_TopPanel.lua: the top HUD, with the gold readout, the
    // music / sound toggle icons and the settings menu.
    //
    //   * the textGoldNum roll wiring: RollNumber with
    //     BillionaireBars.DigitLimitText as the FnSetText formatter, and
    //     SetNum(gold, false) on open. It reads the shared IWalletView.Gold;
    //   * the wallet refresh path: OnEnable/OnDisable subscribe to
    //     IWalletView.Changed;
    //   * RefreshRoll(): stop + re-display;
    //   * the music / sound state restore: the PlayerPrefs reads + sprite
    //     light-up;
    //   * HoldCredit: while set, gold credits do not move the readout here;
    //   * the menu's open/close state (objMenu.SetActive).
    // ---------------------------------------------------------------------
    [PortOf("Slot_TopPanel.lua")]
    public class Slot_TopPanel : MonoBehaviour, IClickHandler
    {
        // ---- references ---------------------------------------------------
        RollNumber textGoldNum;
        GameObject objMenu;
        Image imgMusic;
        Image imgSound;
        /// <summary>
        /// Index is the stored toggle state: a stored value of 1 picks index 1, and any other value
        /// picks index 0.
        /// </summary>
        Sprite[] soundState;             // [ 0 = off , 1 = on ]
        Sprite[] musicState;             // [ 0 = off , 1 = on ]

        /// <summary>
        /// Static, so one flag covers every top panel at once. A gold rise seen while it is set
        /// leaves the readout where it is until RefreshRoll or a later non-credit change
        /// re-displays it.
        /// </summary>
        public static bool HoldCredit;
        /// <summary>
        /// Static and overwritten by every InitPanel call, so the last panel initialised sets the
        /// value that every panel reads.
        /// </summary>
        public static float GoldRollDuration = 1f;

        // ====================================================================
        // Lifecycle -- the [SerializeField] table + the state restore.
        // ====================================================================
        void Awake()
        {
            LuaHost host = LuaHost.Of(this);
            textGoldNum = host.Obj<RollNumber>("textGoldNum");
            objMenu = host.Go("objMenu");
            imgMusic = host.Obj<Image>("imgMusic");
            imgSound = host.Obj<Image>("imgSound");
            soundState = Sprites(host, "soundState");
            musicState = Sprites(host, "musicState");
        }

        /// <summary>
        /// Always returns a two-slot array, so InitState can index 0 and 1 without a bounds check.
        /// A missing param or a short list leaves null slots, and entries that are not a Sprite
        /// also become null.
        /// </summary>
        static Sprite[] Sprites(LuaHost h, string name)
        {
            LuaParam p = h.Get(name);
            Sprite[] arr = new Sprite[2];
            if (p == null) return arr;
            for (int i = 0; i < 2 && i < p.arr.Count; i++) arr[i] = p.arr[i] as Sprite;
            return arr;
        }

        // ---- IWalletView.Changed (the wallet refresh path) ----------------
        void OnEnable()
        {
            // Subscribes on every enable and unsubscribes on every disable, so repeated enable and
            // disable cycles never stack handlers. This relies on CloneApp.WalletView being the
            // same instance at both times.
            IWalletView w = CloneApp.WalletView;
            if (w != null) w.Changed += OnWalletChanged;
        }

        void OnDisable()
        {
            IWalletView w = CloneApp.WalletView;
            if (w != null) w.Changed -= OnWalletChanged;
            // Closing the menu on disable means the panel always comes back with the menu shut.
            if (objMenu != null) objMenu.SetActive(false);
        }

        /// <summary>Lua: Slot_TopPanel.InitPanel -- stores the roll
        /// duration, restores the music/sound state and wires the gold
        /// readout with a snap display.</summary>
        public void InitPanel(int slotGameType, float goldRollDuration)
        {
            // This is stored before InitJQ runs. The stored value is only read by code outside
            // this file, because the snap display in InitJQ does not roll.
            GoldRollDuration = goldRollDuration;
            InitState();
            InitJQ();
        }

        /// <summary>Lua: Slot_TopPanel.InitState -- read the two toggles'
        /// stored state, light up the matching sprites.</summary>
        void InitState()
        {
            // The key is per user, as in "SlotEffSoundVolume__42" for user 42, because UserSuffix
            // already starts with an underscore. A missing key defaults to 1, so a new user sees
            // the sound toggle on.
            int soundIdx = PlayerPrefs.GetInt("SlotEffSoundVolume_" + UserSuffix(), 1) == 1 ? 1 : 0;
            // A null sprite slot leaves whatever sprite the image already has.
            if (imgSound != null && soundState[soundIdx] != null) imgSound.sprite = soundState[soundIdx];
            int musicIdx = PlayerPrefs.GetInt("SlotBgmVolume_" + UserSuffix(), 1) == 1 ? 1 : 0;
            if (imgMusic != null && musicState[musicIdx] != null) imgMusic.sprite = musicState[musicIdx];
        }

        /// <summary>Lua: G.userValue.Id..""</summary>
        static string UserSuffix()
        {
            SessionInfo s = CloneApp.Session;
            // With no session the suffix is "_0", so every signed-out read shares the user-0 keys.
            return "_" + (s != null ? s.UserId : 0L);
        }

        /// <summary>The gold readout's roll wiring: FnSetText =
        /// BillionaireBars.DigitLimitText (math.floor first),
        /// SetNum(gold, false) = silent snap on open.</summary>
        void InitJQ()
        {
            if (textGoldNum == null) return;
            // The value is floored before it is formatted, so a mid-roll value of 1234.7 displays
            // as 1234. 10 and true are passed unchanged to DigitLimitText.
            textGoldNum.FnSetText = delegate (double v)
            {
                return BillionaireBars.DigitLimitText(Math.Floor(v), 10, true);
            };
            // false makes this a snap to the current balance on open, not a roll up from zero.
            textGoldNum.SetNum(Shown(), false);
        }

        /// <summary>The display value of the wallet's gold.</summary>
        static double Shown()
        {
            IWalletView w = CloneApp.WalletView;
            // With no wallet the readout shows 0 rather than throwing an error.
            return w != null ? BillionaireBars.DisplayGold(w.Gold) : 0d;
        }

        /// <summary>Lua: Slot_TopPanel.RefreshRoll -- stop whatever is
        /// rolling and re-display.</summary>
        public void RefreshRoll()
        {
            if (textGoldNum == null) return;
            // Stop the running roll first so the new SetNum is not overtaken by an older roll
            // target.
            textGoldNum.StopRoll(true);
            textGoldNum.SetNum(Shown(), true);
        }

        /// <summary>The wallet Changed: only gold moves the readout. While
        /// HoldCredit is set a credit is left alone; every other gold change
        /// stops the roll and re-displays.</summary>
        void OnWalletChanged(WalletChange c)
        {
            if (c.Currency != WalletCurrency.Gold || textGoldNum == null) return;
            // A held credit is dropped here, not queued. A debit still updates the readout while
            // the hold is set.
            if (HoldCredit && c.NewBalance > c.OldBalance) return;
            textGoldNum.StopRoll(true);
            textGoldNum.SetNum(Shown(), true);
        }

        // ---- read-back ----------------------------------------------------
        public double ShownGold => textGoldNum == null ? -1d : textGoldNum.CurrentNum;
        public bool MenuOpen => objMenu != null && objMenu.activeSelf;

        /// <summary>[GameButtonClick] -- the two Top buttons.</summary>
        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnAddGold": BtnAddGold(); break;
                case "BtnMenu": BtnMenu(); break;
                default:
                    Debug.Log("[Clone billionaire] top panel: no handler for "
                        + clicked + " (B5 / B8)");
                    break;
            }
        }

        /// <summary>Lua Btn_add_gold: there is no coin store here, so it
        /// only shows a toast.</summary>
        void BtnAddGold()
        {
            Toast.Show("Top-up: not in the clone yet (D4: play coins are added by the backend, no purchase here)");
        }

        /// <summary>Lua Btn_menu: the settings panel's open/close.</summary>
        void BtnMenu()
        {
            // This is a toggle: each press flips the menu's current active state.
            if (objMenu != null) objMenu.SetActive(!objMenu.activeSelf);
        }
    }
}
