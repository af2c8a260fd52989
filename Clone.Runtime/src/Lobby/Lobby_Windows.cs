/*
 * Holds the lobby screen and its helpers. LobbyJackpotData reads jackpot values and the hall-bet
 * jackpot switch from the session's JSON configs, turning tokens into plain values before handing
 * them to LobbyJackpot. LobbyRedDots routes red-dot queries and listeners to a registered screen
 * source that owns the tree, and falls back to one shared manager that OnHall refreshes from the
 * hall's flags. LobbyWindow binds its widgets once; on each OnShow it refreshes the user and
 * wallet display, restarts a notice poll, shows side windows, runs the LobbyEnterFlow steps in a
 * fixed order and rebuilds the entry tiles. LobbyEntries expands a tile id into the game modes and
 * ids of that entry or of a hub's children in the session's game grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Clone.Core.App;
using Clone.Core.App.Backend;
using Clone.Core.App.Lobby;
using Clone.Core.App.Numbers;
using Clone.Core.App.RedDots;
using Clone.Core.App.Wallet;
using Clone.Runtime.Chat;
using Clone.Runtime.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Lobby
{
    public static class LobbyJackpotData
    {
        /// <summary>base.jpValue of the hall config.</summary>
        public static double JpValue(SessionInfo s) => LobbyJackpot.ToNumber(
            Raw(s?.HallConfigs?["base"]?["jpValue"]));

        /// <summary>base.texasJp of the hall config.</summary>
        public static double TexasJp(SessionInfo s) => LobbyJackpot.ToNumber(
            Raw(s?.HallConfigs?["base"]?["texasJp"]));

        /// <summary>The lobby JP display value. 0 without a session.</summary>
        public static long Display(SessionInfo s) => s == null
            ? 0L : LobbyJackpot.Display(JpValue(s), s.GoldScale);

        /// <summary>backControlParams.open_hall_bet_jp, read on every call.</summary>
        public static bool IsOpen(SessionInfo s) => LobbyJackpot.IsHallBetJpOpen(
            Raw(s?.GameLogin?["backControlParams"]?["open_hall_bet_jp"]));

        /// <summary>
        /// Raised by NotifyHallConfig; ResetStatics clears it so subscribers don't survive into a
        /// new play session.
        /// </summary>
        public static event System.Action Changed;

        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.SubsystemRegistration)]
        static void ResetStatics() => Changed = null;

        public static void NotifyHallConfig() => Changed?.Invoke();

        public static void ApplyDevSwitch(MockHttpBackend mock) { }

        /// <summary>
        /// Turns a JSON token into a boxed bool, long, double or string, so 12.5 becomes a double
        /// and "7" stays a string; null, objects, arrays and other token types give null.
        /// </summary>
        static object Raw(JToken t) => t == null ? null : t.Type switch
        {
            JTokenType.Boolean => (bool)t,
            JTokenType.Integer => (long)t,
            JTokenType.Float => (double)t,
            JTokenType.String => (string)t,
            _ => null,
        };
    }

    public static class LobbyRedDots
    {
        /// <summary>
        /// Reset swaps in a new manager instead of clearing this one, so listeners added earlier
        /// through AddUpdateEvent stay on the old instance.
        /// </summary>
        static RedDotMgr sMgr = new RedDotMgr();
        /// <summary>
        /// Sources registered through AddSource are searched in registration order, so the first
        /// one whose Owns accepts a tree wins.
        /// </summary>
        static readonly List<IRedDotSource> sSources = new List<IRedDotSource>();

        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.SubsystemRegistration)]
        static void ResetStatics()
        {
            Reset();
            sSources.Clear();
        }

        public static RedDotMgr Mgr => sMgr;
        public static void Reset() => sMgr = new RedDotMgr();

        /// <summary>Screens claim their trees so the lobby can't wipe them.</summary>
        public static void AddSource(IRedDotSource source)
        {
            // Null and repeated registrations are ignored, so each source appears at most once.
            if (source != null && !sSources.Contains(source))
            {
                sSources.Add(source);
            }
        }
        public static void RemoveSource(IRedDotSource source) => sSources.Remove(source);

        /// <summary>
        /// Returns the earliest-added source that owns the tree, or null, which sends callers to
        /// sMgr.
        /// </summary>
        static IRedDotSource SourceOf(string tree)
        {
            foreach (var s in sSources)
            {
                if (s.Owns(tree))
                {
                    return s;
                }
            }
            return null;
        }

        // ── RedDotMgr pass-throughs: callers don't know which screen owns a tree ──
        public static int GetCount(string tree, string node)
        {
            var s = SourceOf(tree);
            return s != null ? s.GetCount(tree, node) : sMgr.GetCount(tree, node);
        }

        public static void AddUpdateEvent(string tree, string node, System.Action<int> fn)
        {
            // Adding and removing must resolve to the same owner: if a source is added or removed
            // between the two calls, the removal goes elsewhere and the listener stays.
            var s = SourceOf(tree);
            if (s != null)
            {
                s.AddUpdateEvent(tree, node, fn);
            }
            else
            {
                sMgr.AddUpdateEvent(tree, node, fn);
            }
        }

        public static void RemoveUpdateEvent(string tree, string node, System.Action<int> fn)
        {
            var s = SourceOf(tree);
            if (s != null)
            {
                s.RemoveUpdateEvent(tree, node, fn);
            }
            else
            {
                sMgr.RemoveUpdateEvent(tree, node, fn);
            }
        }

        /// <summary>Applies the hall's redDotData flags.</summary>
        public static void OnHall(JObject hall)
        {
            // A missing or non-object redDotData leaves the manager unchanged.
            var red = hall?["redDotData"] as JObject;
            if (red == null)
            {
                return;
            }
            // A flag is true only for a JSON boolean true, so 1 or "true" count as false.
            static bool Flag(JObject dots, string key) =>
                dots[key] != null && dots[key].Type == JTokenType.Boolean && (bool)dots[key];
            // Refresh always targets the shared sMgr, never a registered source.
            LobbyRedDotData.Refresh(sMgr, new HallRedDots
            {
                WeekSign = Flag(red, "week_sign"),
                MailNormal = Flag(red, "mail_normal"),
                MailManager = Flag(red, "mail_manager"),
                SupremeGiftAward = Flag(red, "supreme_gift_award"),
                RamadanTask = Flag(red, "ramadan_task"),
            });
        }
    }

    [PortOf("LobbyWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class LobbyWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        LuaHost mHost;
        RTLTextMeshPro mNickName, mUserLevel;
        GoldTextComponent mJQ;
        DiamondTextComponent mDiamond;
        Avatar mMyHead;
        GameObject mDiamondGp, mLogoItem;
        /// <summary>
        /// Tile slots from the host's entry array; LoadEntry fills slot i with id i of the lobby
        /// grid.
        /// </summary>
        List<GameObject> mEntry;
        /// <summary>
        /// Set by the first Awake; OnShow also calls Awake directly, and this flag keeps the
        /// lookups and event wiring from running twice.
        /// </summary>
        bool mAwake;
        /// <summary>
        /// The running poll, kept so StartHallNoticePoll can stop it before it starts another.
        /// </summary>
        Coroutine mNoticePoll;

        /// <summary>Interval of the redeem-notice poll (WaitForSecondsRealtime).</summary>
        public const float HallNoticePollSeconds = 600f;

        void Awake()
        {
            if (mAwake)
            {
                return;
            }
            mAwake = true;

            mHost = GetComponent<LuaHost>();
            mNickName = mHost.Obj<RTLTextMeshPro>("nickName");
            mUserLevel = mHost.Obj<RTLTextMeshPro>("userLevel");
            mJQ = mHost.Port<GoldTextComponent>("JQ");
            mDiamond = mHost.Port<DiamondTextComponent>("diamond");
            mMyHead = mHost.Port<Avatar>("myHead");
            mDiamondGp = mHost.Go("diamondGp");
            mLogoItem = mHost.Go("logoItem");
            mEntry = mHost.GoArray("entry");

            InitEvent();

            SpinTextData.AddLobbyLocalVipOrMath();
        }

        void InitEvent()
        {
            // The wallet subscription happens only here, so if no wallet view exists when Awake
            // first runs, the window never receives wallet changes.
            if (CloneApp.WalletView != null)
            {
                CloneApp.WalletView.Changed += OnWalletChanged;
            }

            UserProfileData.AddRefreshInfo(this, RefreshUserInfo);
        }

        void OnDestroy()
        {
            if (CloneApp.WalletView != null)
            {
                CloneApp.WalletView.Changed -= OnWalletChanged;
            }
        }

        void StartHallNoticePoll()
        {
            // Restarting instead of adding a second coroutine keeps one poll per window, even
            // though OnShow runs on every show.
            if (mNoticePoll != null)
            {
                StopCoroutine(mNoticePoll);
            }
            mNoticePoll = StartCoroutine(HallNoticePoll());
        }

        System.Collections.IEnumerator HallNoticePoll()
        {
            // The realtime wait ignores Time.timeScale and is reused every loop; the first pull
            // happens at once, then every 600 seconds until the coroutine is stopped or the
            // GameObject is deactivated or destroyed.
            var wait = new WaitForSecondsRealtime(HallNoticePollSeconds);
            while (true)
            {
                DataCenterRedeem.PullRedeemNotices();
                yield return wait;
            }
        }

        void OnWalletChanged(WalletChange c)
        {
            // For gold, AccountJQ.Defer is given OnRefreshJQ as its callback; when it returns
            // true, this method skips refreshing the gold display itself.
            if (c.Currency == WalletCurrency.Gold
                && AccountJQ.Defer(c, OnRefreshJQ))
            {
                return;
            }
            if (c.Currency == WalletCurrency.Gold)
            {
                OnRefreshJQ(c.NewBalance);
            }
            else if (c.Currency == WalletCurrency.Diamond)
            {
                OnRefreshDiamond(c.NewBalance);
            }
        }

        void OnRefreshJQ(long jq)
        {
            if (mJQ != null)
            {
                // Wallet changes pass true as the second argument, while the initial fills in
                // RefreshLobbyInfo and IsActiveDiamond pass false.
                mJQ.SetNum(jq, true);
            }
        }

        void OnRefreshDiamond(long diamond)
        {
            if (mDiamond != null)
            {
                mDiamond.SetNum(diamond, true);
            }
        }

        /// <summary>
        /// Hides the diamond group, sets the current balance, then shows the group again only when
        /// the session has OpenDiamond; without a session the group stays hidden.
        /// </summary>
        void IsActiveDiamond()
        {
            if (mDiamondGp != null)
            {
                mDiamondGp.SetActive(false);
            }
            if (mDiamond != null)
            {
                mDiamond.SetNum(CloneApp.WalletView.Diamond, false);
            }
            if (CloneApp.Session != null && CloneApp.Session.OpenDiamond && mDiamondGp != null)
            {
                mDiamondGp.SetActive(true);
            }
        }

        void RefreshLobbyInfo()
        {
            SessionInfo s = CloneApp.Session;

            if (mUserLevel != null)
            {
                // Level falls back to 1 without a session.
                mUserLevel.text = (s != null ? s.Level : 1).ToString();
            }

            if (mJQ != null)
            {
                mJQ.SetNum(CloneApp.WalletView.JQ, false);
            }

            RefreshUserInfo();
            IsActiveDiamond();
        }

        void RefreshUserInfo()
        {
            SessionInfo s = CloneApp.Session;

            if (mMyHead != null)
            {
                mMyHead.SetFrame(4000);
            }

            if (mNickName != null)
            {
                mNickName.text = s != null ? s.NickName : "";
            }

            if (mMyHead != null)
            {
                // The icon URL comes from hall.userData.iconUrl and is empty when any part is
                // missing; the sex type falls back to 1.
                mMyHead.SetAvatar(s == null ? "" : s.Hall?["userData"]?["iconUrl"]?.ToString() ?? "",
                    s != null ? s.SexType : 1);
            }
        }

        void PlatformHandler()
        {
            // Host-platform logo stays hidden.
            if (mLogoItem != null)
            {
                mLogoItem.SetActive(false);
            }
        }

        public void BeforeShow()
        {
        }

        public void OnShow()
        {
            // Awake is called explicitly so the widget fields are bound even if the window system
            // calls OnShow first; the mAwake flag makes the repeated call harmless.
            Awake();
            PlatformHandler();
            RefreshLobbyInfo();
            RefreshSetting();

            ChatSocketClient.TestOpenChat(false);
            NoticeWindowData.PullNoticeInfo(null);
            StartHallNoticePoll();

            WindowSystem wm = WindowSystem.Current;
            wm.Show("UISpinTextWindow");
            wm.Show("UIActivityWindow");

            // LobbyEnterFlow.OnShow runs before PopUpMgr.StartPop and OnEnterLobby runs after it,
            // so the robot-chat requests go out after the popups are started.
            LobbyEnterFlow.OnShow();
            PopUpMgr.StartPop();
            LobbyEnterFlow.OnEnterLobby();

            // Tiles are rebuilt on every show, because LoadEntry clears each slot before spawning.
            LoadEntry();

            SpinTextData.AddLoginBroadcast();
        }

        void Start()
        {
            LobbyEnterFlow.Start();
        }

        void OnApplicationPause(bool paused)
        {
            LobbyEnterFlow.OnApplicationPause(paused);
        }

        public void BeforeHide()
        {
        }

        public void OnHide()
        {
        }

        void RefreshSetting()
        {
            PlayerSettingInfo.SetSoundSwitch(PlayerSettingInfo.GetSoundSwitch());
            PlayerSettingInfo.SetMusicSwitch(PlayerSettingInfo.GetMusicSwitch());
            Sound.PlayMusic("BGM_Hall_Day");

            FramePacing.ApplyServerForce(null);
        }

        void LoadEntry()
        {
            // Tile ids come from the session's HallGameGrid "lobby" array; without that array or
            // the slot list, no slot changes.
            JArray slots = CloneApp.Session?.HallGameGrid?["lobby"] as JArray;
            if (slots == null || mEntry == null)
            {
                return;
            }

            var host = GetComponent<WindowHost>();
            for (int i = 0; i < mEntry.Count; i++)
            {
                GameObject slot = mEntry[i];
                // Slots past the end of the grid keep their existing children: with 6 slots and 4
                // ids, slots 0 to 3 are rebuilt and 4 and 5 stay as they were.
                if (slot == null || i >= slots.Count)
                {
                    continue;
                }

                // Children are destroyed from the back; Destroy takes effect at the end of the
                // frame, so they stay in the hierarchy until then.
                for (int c = slot.transform.childCount - 1; c >= 0; c--)
                {
                    Destroy(slot.transform.GetChild(c).gameObject);
                }

                int id = (int)slots[i];

                GameObject pfb = LobbyBoot.Current != null ? LobbyBoot.Current.TilePrefab(id) : null;
                // Without a LobbyBoot or a prefab for the id, the slot stays empty after clearing
                // and a warning is logged.
                if (pfb == null)
                {
                    Debug.LogWarning($"[Clone lobby] no tile prefab for entry {id}");
                    continue;
                }

                GameObject item = ImportedLayout.Spawn(pfb, slot.transform);
                var ge = item.GetComponent<UIGameEntry>();
                if (ge != null)
                {
                    ge.entryId = id;
                }
                if (host != null)
                {
                    host.AdoptSubtree(item);
                }
            }
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Only BtnHead is handled, opening the user-info window for the session user (0
            // without a session); every other button name goes to a NotInCloneYet toast.
            if (clicked == "BtnHead")
            {
                UserInfoWindow.ShowUserInfoWindow(CloneApp.Session != null ? CloneApp.Session.UserId : 0L);
                return;
            }

            Toast.NotInCloneYet(clicked);
        }
    }

    /// <summary>Resolves the game modes and game ids a lobby tile leads to.</summary>
    public static class LobbyEntries
    {
        /// <summary>The modes a tile leads to, for the room flow descriptor.</summary>
        public static List<int> GameModes(int entryId)
        {
            // A plain entry gives its own modes; a hub, or an id missing from EntryConfig, gives
            // its children's modes joined with duplicates kept, so hub children with modes [1] and
            // [1, 2] yield [1, 1, 2].
            var modes = new List<int>();
            EntryInfo e = EntryConfig.Get(entryId);
            if (e != null && !e.IsHub)
            {
                modes.AddRange(e.GameModes);
                return modes;
            }
            foreach (int id in Children(entryId))
            {
                EntryInfo c = EntryConfig.Get(id);
                if (c != null)
                {
                    modes.AddRange(c.GameModes);
                }
            }
            return modes;
        }

        public static List<int> GameIds(int entryId)
        {
            // Unlike GameModes, child ids are deduplicated and children without a GameId are
            // skipped, so children with GameIds 5, 5 and 7 give [5, 7]; a plain entry without a
            // GameId gives an empty list.
            var ids = new List<int>();
            EntryInfo e = EntryConfig.Get(entryId);
            if (e != null && !e.IsHub)
            {
                if (e.GameId.HasValue)
                {
                    ids.Add(e.GameId.Value);
                }
                return ids;
            }
            foreach (int id in Children(entryId))
            {
                EntryInfo c = EntryConfig.Get(id);
                if (c == null || !c.GameId.HasValue)
                {
                    continue;
                }
                if (!ids.Contains(c.GameId.Value))
                {
                    ids.Add(c.GameId.Value);
                }
            }
            return ids;
        }

        /// <summary>Hub id → child ids, in the server's order, without dedupe.</summary>
        public static List<int> Children(int hubId)
        {
            var list = new List<int>();
            // The hub id is looked up as a string key; a missing key or a non-array value gives an
            // empty list.
            if (CloneApp.Session?.HallGameGrid?[hubId.ToString()] is JArray a)
            {
                foreach (JToken t in a)
                {
                    list.Add((int)t);
                }
            }
            return list;
        }
    }
}
