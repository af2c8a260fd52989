using UnityEngine;
using UnityEngine.UI;
using Clone.Core.App.Numbers;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// <para>The Y3/Base desktop top bar: the gold coin display, the + coin button (NeedMoreGold), the
    /// menu / rank / exit buttons, and the sound + music toggles.</para>
    /// <para>Port of Y3_Base_TopPanel: Awake captures the refs and sets the gold caption's formatting,
    /// InitPanel seeds the slot name and the sound state, RefreshGold rolls the caption to the current
    /// total, and OnRefreshJQ re-rolls it on a total change; BtnAddGold, BtnMenu, BtnExit, BtnSound and
    /// BtnMusic handle the buttons.</para>
    /// </summary>
    [PortOf("Y3_Base_TopPanel.lua")]
    [DefaultExecutionOrder(-40)]
    public class Y3_Base_TopPanel : Y3_BasePanel, IClickHandler
    {
        // awake / volume vars
        RollNumber goldRollNumber;
        GameObject m_objMenu;
        Image imgMusic;
        Image imgSound;
        Sprite[] soundState;
        Sprite[] musicState;
        string mStrSlotName;
        string mStrBgmVolume;
        string mStrEffSoundVolume;

        /// <summary>
        /// base.Awake must run first because it sets the mHost that the lookups below use.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            goldRollNumber = mHost.Port<RollNumber>("goldRollNumber");
            m_objMenu = mHost.Go("m_objMenu");
            imgMusic = mHost.Obj<Image>("imgMusic");
            imgSound = mHost.Obj<Image>("imgSound");
            soundState = Sprites("soundState");
            musicState = Sprites("musicState");
            // The gold caption shows the floored value with thousands separators.
            if (goldRollNumber != null)
                goldRollNumber.FnSetText = v => NumberUtil.GetCommaString(NumberUtil.SafeFloor(v));
        }

        /// <summary>
        /// The result is always a two-slot array, with slot 0 for off and slot 1 for on. A missing
        /// parameter or a shorter list leaves the unfilled slots null.
        /// </summary>
        Sprite[] Sprites(string param)
        {
            var p = mHost.Get(param);
            var a = new Sprite[2];
            if (p == null) return a;
            for (int i = 0; i < 2 && i < p.arr.Count; i++) a[i] = p.arr[i] as Sprite;
            return a;
        }

        void OnEnable()
        {
            // The menu always starts closed whenever the panel is shown.
            if (m_objMenu != null) m_objMenu.SetActive(false);

            // Follow the current game's total changes while the panel is active.
            if (ZeusGame.Current != null) ZeusGame.Current.JQRefreshed += OnRefreshJQ;
        }

        void OnDisable()
        {
            // This mirrors the subscription in OnEnable, so OnRefreshJQ stops firing while the
            // panel is inactive.
            if (ZeusGame.Current != null) ZeusGame.Current.JQRefreshed -= OnRefreshJQ;
        }

        /// <summary>InitPanel: cache the slot name (suffixing the per-game volume key names) and refresh the rolls.</summary>
        public void InitPanel(int slotGameType)
        {
            // The slot type becomes the key suffix, so type 7 gives "BgmVolume_7". InitState must
            // come after this line because it builds the keys from it.
            mStrSlotName = slotGameType.ToString();
            RefreshGold();
            InitState();
        }

        /// <summary>RefreshGold: set the caption to the current total without rolling.</summary>
        public void RefreshGold()
        {
            // Passing false sets the value at once, without the roll animation.
            if (goldRollNumber != null) goldRollNumber.SetNum(Game.DisplayJQ(Game.JQ), false);
        }

        /// <summary>On a total change: with anim the caption rolls to the new total, without it the
        /// caption is set straight to the game's current total.</summary>
        void OnRefreshJQ(long jq, bool anim)
        {
            // Without animation, the caption reads Game.JQ rather than the jq that was passed in.
            if (!anim) { RefreshGold(); return; }
            if (goldRollNumber != null) goldRollNumber.SetNum(Game.DisplayJQ(jq), true);
        }

        /// <summary>Test hook: the caption's rolled total (-1 while unrolled).</summary>
        public double ShownGold
        {
            get { return goldRollNumber != null ? goldRollNumber.CurrentNum : -1; }
        }

        /// <summary>OnButtonClick: route the top-panel locator to its handler — BtnAddGold (+ coin),
        /// BtnMenu (gear), BtnRank (leaderboard), BtnExit (left arrow), BtnSound and BtnMusic.</summary>
        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnAddGold":  BtnAddGold(); break;
                case "BtnMenu":     BtnMenu(); break;
                case "BtnRank":     Clone.Runtime.Lobby.WindowLaunchers.SlotRank(); break;
                case "BtnExit":     BtnExit(); break;
                case "BtnSound":    BtnSound(); break;
                case "BtnMusic":    BtnMusic(); break;
                default:
                    Debug.LogWarning("[Clone zeus] top panel: no handler for " + clicked);
                    break;
            }
        }

        void BtnAddGold()
        {
            // No top-up flow starts while the game reports busy.
            if (Game.CheckGameBusy()) return;
            Clone.Runtime.Slot.NeedMoreGoldFlow.NeedMoreGold(true, 0);
        }

        /// <summary>BtnMenu: toggles the menu view, unless the game is busy, and re-reads the sound
        /// and music state.</summary>
        public void BtnMenu()
        {
            if (Game.CheckGameBusy()) return;  // the gear button locks the machine during a result
            m_objMenu.SetActive(!m_objMenu.activeSelf);
            InitState();                        // the sound/music icons track the per-game keys — re-read on each toggle
        }

        /// <summary>Test hook: whether the menu view is up.</summary>
        public bool MenuOpen { get { return m_objMenu != null && m_objMenu.activeSelf; } }

        /// <summary>
        /// BtnExit: sends the game exit request and returns; the exit answer arrives later from the
        /// server. Without a game connection it goes to the login scene instead.
        /// </summary>
        public void BtnExit()
        {
            // A true result means the request went out. Leaving the machine then waits on the
            // server's reply.
            if (Game.Plug.SendExit())
            {
                CloneApp.Note("SendBGameExit sent: waiting for the server's answer");
                return;
            }
            // With no game connection, go to the login scene rather than trap the player on the machine.
            CloneApp.Note("SendBGameExit not sent (no game connection) -> LoginScene");
            // A spin in flight can strand the pause after the change.
            UnityEngine.Time.timeScale = 1f;
            // The time scale reset above must happen before this load.
            SceneFlow.LoadLogin();
        }

        void InitState()
        {
            mStrBgmVolume = "BgmVolume_" + mStrSlotName;
            mStrEffSoundVolume = "EffSoundVolume_" + mStrSlotName;
            // Any stored value other than 1 counts as off. The default of 1 means a game with no
            // saved key starts with sound on.
            int soundV = PlayerPrefs.GetInt(mStrEffSoundVolume, 1) == 1 ? 1 : 0;
            if (imgSound != null) imgSound.sprite = musicState[soundV];
            int bgmV = PlayerPrefs.GetInt(mStrBgmVolume, 1) == 1 ? 1 : 0;
            if (imgMusic != null) imgMusic.sprite = musicState[bgmV];
            // Each read also applies the volumes to Sound, not just to the icons.
            ChangeBgmVolume(bgmV);   // apply the persisted volumes
            ChangeEffVolume(soundV);
        }

        void ChangeBgmVolume(int v)
        {
            Sound.SetMusicVolume(v);
            if (imgMusic != null) imgMusic.sprite = musicState[v];
        }
        void ChangeEffVolume(int v)
        {
            Sound.SetSoundVolume(v);
            if (imgSound != null) imgSound.sprite = soundState[v];
        }

        void BtnSound()
        {
            // This toggles the setting: a stored 1 becomes 0, and anything else becomes 1.
            int v = PlayerPrefs.GetInt(mStrEffSoundVolume, 1) == 1 ? 0 : 1;
            ChangeEffVolume(v);
            // The value is saved immediately so the per-game setting survives a quit.
            PlayerPrefs.SetInt(mStrEffSoundVolume, v);
            PlayerPrefs.Save();
        }

        void BtnMusic()
        {
            int v = PlayerPrefs.GetInt(mStrBgmVolume, 1) == 1 ? 0 : 1;
            ChangeBgmVolume(v);
            PlayerPrefs.SetInt(mStrBgmVolume, v);
            PlayerPrefs.Save();
        }
    }
}
