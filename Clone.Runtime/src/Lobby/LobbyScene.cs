using System.Collections.Generic;
using Clone.Core.Chat.Messages;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Lobby
{
    /// <summary>
    /// Lobby entry. Spawns the window canvas and looks up the right-side
    /// <c>UIGameEntryS_*</c> tile prefabs by entry id.
    /// </summary>
    public class LobbyBoot : MonoBehaviour
    {
        public static LobbyBoot Current { get; private set; }
        public static GameObject CanvasRoot { get; private set; }

        public GameObject windowCanvasPrefab;
        public GameObject[] windowPrefabs;
        public GameObject[] tilePrefabs;
        public WindowParts parts = new WindowParts();
        public RuntimeArt art = new RuntimeArt();

        void Awake()
        {
            // The last LobbyBoot to wake becomes Current; OnDestroy clears it only if it is still
            // this instance.
            Current = this;
            // vSync is turned off so the frame rate set next takes effect.
            QualitySettings.vSyncCount = 0;
            FramePacing.SetDefaultFps();
            // Resets any slow-motion or pause left behind by an earlier scene.
            Time.timeScale = 1f;
        }

        void OnDestroy() { if (Current == this) Current = null; }

        void Start()
        {
            CloneApp.EnsureSession();
            if (windowCanvasPrefab == null)
            {
                Debug.LogError("[Clone] LobbyScene has no imported window canvas. Run client/Tools/import_all.cmd.");
                return;
            }
            // The window system needs a Canvas on the spawned root; without the prefab, Start
            // returns early and no window is shown.
            CanvasRoot = ImportedLayout.Spawn(windowCanvasPrefab, null);
            WindowSystem.Create(CanvasRoot.GetComponent<Canvas>(), parts, windowPrefabs);
            WindowSystem.Current.Show("LobbyWindow");
        }

        /// <summary>
        /// Returns the first tile whose imported original name, or else its object name, is
        /// "UIGameEntryS_&lt;entryId&gt;"; if none matches, the result is null.
        /// </summary>
        public GameObject TilePrefab(int entryId)
        {
            var source = "UIGameEntryS_" + entryId;
            foreach (var p in tilePrefabs)
            {
                if (p == null) continue;
                var il = p.GetComponent<ImportedLayout>();
                // Instances keep the name they were imported under, which may differ from the
                // prefab's own name.
                var src = il != null ? il.originalName : p.name;
                if (src == source) return p;
            }
            return null;
        }
    }

    /// <summary>Named lookups over the art prefab's wired containers.</summary>
    [System.Serializable]
    public class RuntimeArt
    {
        public List<Texture2D> userIcons = new List<Texture2D>();
        public List<Sprite> sprites = new List<Sprite>();

        public Texture2D UserIcon(string name) =>
            userIcons.Find(t => t != null && t.name == name);

        public Sprite Sprite(string name) =>
            sprites.Find(s => s != null && s.name == name);
    }

    /// <summary>Lobby/game-entry label strings owned by LobbyEntryUI.lua.</summary>
    public static class LobbyText
    {
        /// <summary>
        /// "{1}" is the slot for the level.
        /// </summary>
        public const string LevelOpens = "يتم الفتح عند مستوي{1}";
        public const string MatchNotStarted = "لم تبدأ المسابقة";

        static readonly Dictionary<int, string> GameModeNames = new Dictionary<int, string>
        {
            {5, "عادية"},
            {6, "عادية"}, // Lua groups both under LuaStringLobby.classic_mode
            {2101, "ملك أوليمبوس"},
            {2700, "تكساس بوكر"},
            {2720, "أوماها"},
            {3000, "منجم الذهب"},
            {4806, "ست 2"},
        };

        /// <summary>
        /// Unknown modes return null, not an empty string.
        /// </summary>
        public static string GameModeName(int gameMode) =>
            GameModeNames.TryGetValue(gameMode, out var s) ? s : null;

        public const string VoiceMessage = "(إشعار رسالة صوتية)";
    }

    /// <summary>
    /// Lobby world-chat panel. The message feed is supplied by the Chat module host through
    /// <see cref="LiveLines"/>; absent that, offline, a fixed placeholder list shows.
    /// </summary>
    [PortOf("LobbyChatUI.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class LobbyChatUI : MonoBehaviour, IClickHandler
    {
        public const string PlaceholderSpeaker = "لاعب";

        // Two default messages until the Chat module host supplies a real feed, flat per
        // row: (speaker, type, content).
        public static readonly List<(string Speaker, Chat_EChatMsgType Msg, string Content)> PlaceholderChat =
            new List<(string, Chat_EChatMsgType, string)>
            {
                (PlaceholderSpeaker, Chat_EChatMsgType.Word, ""),
                (PlaceholderSpeaker, Chat_EChatMsgType.Word, ""),
            };

        // Provides live lines when the Chat module host is attached.
        public static System.Func<System.Collections.Generic.IList<(string Speaker, Chat_EChatMsgType Msg, string Content)>> LiveLines;

        static System.Action sOnLiveLines;

        /// <summary>
        /// Chat-module-host seam (ChatPlayer drives the lines): call after the host mutates
        /// its feed so panels holding the feed repaint.
        /// </summary>
        public static void NotifyLiveLinesChanged() => sOnLiveLines?.Invoke();

        static System.Collections.Generic.IList<(string Speaker, Chat_EChatMsgType Msg, string Content)> Lines()
        {
            // When live, an empty feed shows as empty and the placeholders are never shown.
            if (CloneApp.IsLive)
                return LiveLines?.Invoke() ?? new System.Collections.Generic.List<(string Speaker, Chat_EChatMsgType Msg, string Content)>();
            var live = LiveLines?.Invoke();
            return live != null && live.Count > 0 ? live : PlaceholderChat;
        }

        LuaHost mHost;
        List<GameObject> mItems;

        void Awake()
        {
            mHost = GetComponent<LuaHost>();
            // Row 0 is never hidden by ResetContent, and rows are filled from the end of this
            // list.
            mItems = mHost.GoArray("chatItems");
            // Subscribed for the whole lifetime, not just while enabled, so the panel can be
            // turned back on after it has hidden itself.
            PlayerSettingInfo.WorldChatSwitched += OnWorldChatSwitch;
        }

        void OnDestroy() => PlayerSettingInfo.WorldChatSwitched -= OnWorldChatSwitch;

        void OnEnable()
        {
            // Lua receiveEvent(ON_ENTER_LOBBY): hidden unless openWorldChat and the setting.
            if (CloneApp.Session == null || !CloneApp.Session.OpenWorldChat ||
                PlayerSettingInfo.GetWorldChatSwitch() != 1)
            {
                // Disabling runs OnDisable at once, which unsubscribes a handler that was never
                // added here; that is harmless.
                gameObject.SetActive(false);
                return;
            }
            // IsRegister(): subscribe this panel to live feed changes while active.
            sOnLiveLines += OnLiveLines;
            ResetContent();
            Refresh();
        }

        void OnDisable() => sOnLiveLines -= OnLiveLines;

        // Fire-and-forget RPCs can outlive the panel; never repaint a torn-down MonoBehaviour.
        void OnLiveLines()
        {
            // Unity's overloaded == treats a destroyed object as null.
            if (this == null) return;
            ResetContent();
            Refresh();
        }

        void ResetContent()
        {
            // Starts at 1, so the first row keeps its last content.
            for (int i = 1; i < mItems.Count; i++)
                if (mItems[i] != null) mItems[i].SetActive(false);
        }

        void Refresh()
        {
            var lines = Lines();
            // Lua data.table list: index 1 = oldest. Walk newest-first into rows bottom-up.
            for (int line = lines.Count - 1, row = 0; line >= 0 && row < mItems.Count; row++, line--)
            {
                var item = mItems[mItems.Count - row - 1]; // mUIGroup[i], i = Max - row
                var chatItem = item != null ? item.GetComponent<LobbyChatItem>() : null;
                if (chatItem != null)
                    chatItem.SetInfo(lines[line].Speaker, lines[line].Msg, lines[line].Content);
            }
        }

        void OnWorldChatSwitch(int isOn)
        {
            if (this == null) return;
            gameObject.SetActive(isOn == 1);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "OnClickBtn")
            {
                // Lua LobbyChatUI.lua OnClickBtn: TestOpenChat → ShowModuleWindow_call("ChatWindow").
                if (Clone.Runtime.Chat.ChatSocketClient.TestOpenChat(true))
                    Clone.Runtime.Chat.ChatWindow.Open();
                return;
            }
            if (!CloneApp.IsLive)
            {
                Toast.NotInCloneYet(clicked);
                return;
            }
        }
    }

    /// <summary>
    /// One chat line. The nickname row is sized to its text, capped at 100pt, and the
    /// content text shrinks by the growth.
    /// </summary>
    [PortOf("LobbyChatItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class LobbyChatItem : MonoBehaviour
    {
        public void SetInfo(string speaker, Chat_EChatMsgType msgType, string content)
        {
            var h = GetComponent<LuaHost>();
            var nickName = h.Obj<RTLTextMeshPro>("txtNickName");
            var msgText = h.Obj<RTLTextMeshPro>("txtContent");
            if (nickName == null || msgText == null) return;

            nickName.text = string.IsNullOrEmpty(speaker) ? " " : speaker;
            msgText.text = Clone.Core.Chat.Data.LobbyChatRules.ItemText(msgType, content, Clone.Runtime.Windows.Lang.Tr);

            nickName.ForceMeshUpdate();
            var nickWidth = nickName.preferredWidth;
            var nickRect = nickName.rectTransform;
            var origNickWidth = nickRect.sizeDelta.x;
            // Width is capped at 100: a 140-wide name gets 100, a 60-wide name gets 60.
            nickRect.sizeDelta = new Vector2(nickWidth < 100 ? nickWidth : 100, nickRect.sizeDelta.y);

            // Change in name width; the content shrinks by it. For example, going from 80 to 100
            // makes the content 20 narrower.
            var max = nickRect.sizeDelta.x - origNickWidth;
            var contentRect = msgText.rectTransform;
            // The shrink is measured from the current widths, so repeated calls keep adding up.
            contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x - max, contentRect.sizeDelta.y);

            if (!gameObject.activeSelf) gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Lobby chat red-pack entry. The whole red-pack system is hidden, so this bar stays
    /// hidden and a click only shows a notice.
    /// </summary>
    [PortOf("LobbyChatRedpackIcon.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class LobbyChatRedpackIcon : MonoBehaviour, IClickHandler
    {
        /// <summary>
        /// Hidden as soon as it wakes; nothing shown here turns it back on.
        /// </summary>
        void Awake() => gameObject.SetActive(false);

        public void OnButtonClick(string clicked, LuaHost target)
        {
            Toast.NotInCloneYet("red packet claim (reward grant disabled, D4)");
        }
    }
}
