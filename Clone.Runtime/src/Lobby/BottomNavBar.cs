using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of BottomNavBar.lua: the lobby's bottom bar.</summary>
    [PortOf("BottomNavBar.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class BottomNavBar : MonoBehaviour, IClickHandler
    {
        private LuaHost mHost;

        private RTLTMPro.RTLTextMeshPro mGoFastText;
        private GameObject mGoRankIcon;
        private GameObject mGoActivityBtn;
        private GameObject mGoFriendRoomBtn;

        private void Awake()
        {
            mHost = GetComponent<LuaHost>();
            mGoFastText = mHost.Obj<RTLTMPro.RTLTextMeshPro>("goFastText");
            mGoRankIcon = mHost.Go("goRankIcon");
            mGoActivityBtn = mHost.Go("goActivityBtn");
            mGoFriendRoomBtn = mHost.Go("goFriendRoomBtn");
        }

        private void OnEnable()
        {
            // The go-fast button's label: the hall game mode from userData.adGame (3 reads as 5),
            // translated.
            var session = CloneApp.Session;
            // A missing adGame reads as 0. A present but non-integer value makes ToObject throw.
            int? adGame = session?.Hall?[ "userData"]?["adGame"]?.ToObject<int>();
            int game = adGame ?? 0;
            if (game == 3) game = 5;
            var name = LobbyText.GameModeName(game);
            // The last room the player entered narrows the label to that room's game mode, read
            // from this login's room configs. Per-account PlayerPrefs.
            string lastRoom = session != null
                ? PlayerPrefs.GetString("LastRoomType_" + session.UserId, "") : "";
            // A blank or non-numeric saved room keeps the hall mode label.
            if (!string.IsNullOrEmpty(lastRoom) && int.TryParse(lastRoom, out int roomType))
            {
                int mode = RoomMode(roomType);
                if (mode != 0) name = LobbyText.GameModeName(mode);
            }
            // A null translation leaves the label text as it was.
            if (name != null && mGoFastText != null) mGoFastText.text = name;

            // The activity button's visibility follows the calendar's refreshes.
            ActivityData.Calendar.RefreshActivityEvent.AddLuaCB(SetActivityEntry);
        }

        private void OnDisable() =>
            ActivityData.Calendar.RefreshActivityEvent.RemoveLuaCB(SetActivityEntry);

        // Drives the activity calendar's tick once a second.
        private float mNextTick;
        private void Update()
        {
            // Unscaled time keeps the one-second tick running while timeScale is 0.
            if (Time.unscaledTime < mNextTick) return;
            mNextTick = Time.unscaledTime + 1f;
            ActivityData.Tick();
        }

        /// <summary>The roomType's gameMode from this login's roomInfoConfigs; 0 when the row is
        /// absent.</summary>
        private static int RoomMode(int roomType)
        {
            var cfgs = CloneApp.Session?.GameLogin?["roomInfoConfigs"] as JArray;
            if (cfgs != null)
                foreach (var r in cfgs)
                    if ((int)r["roomType"] == roomType)
                        return (int)r["gameMode"];
            return 0;
        }

        private void Start()
        {
            var session = CloneApp.Session;
            bool isPrivate = session != null && session.OpenPrivateDomain;

            // The rank entry shows when either rank switch is on.
            if (mGoRankIcon != null)
                mGoRankIcon.SetActive(session != null
                    && (session.OpenGameJQRank || session.OpenNewGameJQRank));

            // Settle the activity button once now; the subscription carries the rest.
            SetActivityEntry();
            // The friend room button starts hidden.
            if (mGoFriendRoomBtn != null) mGoFriendRoomBtn.SetActive(false);

            var friendRoom = transform.Find("HLayout/HLayout/BtnFriend");
            // The friends button is hidden on a private domain.
            if (friendRoom != null)
                friendRoom.gameObject.SetActive(!isPrivate);
        }

        private void SetActivityEntry()
        {
            if (mGoActivityBtn != null)
                mGoActivityBtn.SetActive(ActivityData.Calendar.HasActivity());
        }

        private void BtnActivity()
        {
            var go = WindowSystem.Current.Show("UIBottomActivityWindow");
            var win = go != null ? go.GetComponent<UIBottomActivityWindow>() : null;
            if (win != null) win.InitWindow(null, false);
        }

        private void BtnGoFast()
        {
            // Quick play: when the last played room's game mode is 2101, enter the Zeus slot
            // scene; any other recorded game still toasts. Per-account PlayerPrefs.
            var session = CloneApp.Session;
            // The same per-account key that OnEnable reads for the label.
            string last = session != null
                ? UnityEngine.PlayerPrefs.GetString("LastRoomType_" + session.UserId, "") : "";
            if (!string.IsNullOrEmpty(last) && int.TryParse(last, out int lastRoomType)
                && RoomMode(lastRoomType) == 2101)
            {
                CloneApp.Note("BtnGoFast -> QuickEnter(2101) -> 172 ZeusSlotScene");
                SceneFlow.LoadOlympus();
                return;
            }
            Toast.NotInCloneYet("quick play (GameFlowController:QuickEnter)");
        }

        public void OnButtonClick(string clicked, LuaHost? target)
        {
            switch (clicked)
            {
                case "BtnSetting":     WindowSystem.Current.Show("SettingWindow"); break;
                case "BtnMail":        WindowLaunchers.Mail(); break;
                case "BtnShop":        WindowLaunchers.Shop(); break;
                case "BtnBank":        WindowLaunchers.Bank(); break;
                case "BtnFriendRoom":  Toast.NotInCloneYet("097 UIFrdRoomWindow"); break;
                case "BtnFriend":      WindowLaunchers.Friends(); break;
                case "BtnVip":         WindowLaunchers.Vip(); break;
                case "BtnGoldRank":    WindowLaunchers.Rank(); break;
                case "BtnActivity":    BtnActivity(); break;
                case "BtnGoFast":      BtnGoFast(); break;
                default:               Toast.NotInCloneYet(clicked); break;
            }
        }
    }
}
