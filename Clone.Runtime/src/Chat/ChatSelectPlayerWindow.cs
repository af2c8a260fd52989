/*
 * Shows a per-player action menu whose arrow points at a given world position. ShowFor opens the
 * registered window and hands the position, offset and user id to SetInfo. SetInfo stores them,
 * shows or hides rows from the window channel and the player's friend and ban state through
 * ChatSelectPlayerRules.Buttons, and then places the panel. Placement has to follow the row
 * choice, because the panel height counts active rows. OnShow places the panel again from the
 * stored values while mHasPlacement is set, and OnHide clears it. Each click handler acts on
 * mUserId and then hides the window.
 */
using Clone.Core.App.Windows;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using UnityEngine;
using UnityEngine.UI;
using WindowRegistry = Clone.Runtime.Windows.WindowRegistry;

namespace Clone.Runtime.Chat
{
    /// <summary>Port of ChatSelectPlayerWindow.lua.</summary>
    [PortOf("ChatSelectPlayerWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatSelectPlayerWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        /// <summary>Name the window registers (WindowResourceData assetPath).</summary>
        public const string WindowName = "ChatSelectPlayerWindow";

        private RectTransform panel;
        private RectTransform rtfArrow;
        private VerticalLayoutGroup panelLayOutV;
        private GameObject goInfo;
        private GameObject goAddFriend;
        private GameObject goPrivateChat;
        private GameObject goRemovePrivate;
        private GameObject goMute;
        /// <summary>
        /// Row height read once at init from goInfo, passed to the placement rules.
        /// </summary>
        private float mItemH;
        private long mUserId;
        private Vector3 mPos;
        private Vector2 mOffset;
        /// <summary>
        /// True from SetInfo until OnHide, so OnShow reuses the position only for the current
        /// opening.
        /// </summary>
        private bool mHasPlacement;
        private bool mInit;

        public long UserId { get { return mUserId; } }
        /// <summary>
        /// The last row set computed by SetBtn.
        /// </summary>
        public ChatSelectPlayerButtons Rows { get; private set; }

        /// <summary>
        /// Open the window for the player <paramref name="userId"/>, with its
        /// arrow pointing at <paramref name="worldPos"/> (plus
        /// <paramref name="offset"/>). False when the window cannot open (no
        /// window system, or the menu was never wired into this build).
        /// </summary>
        public static bool ShowFor(Vector3 worldPos, Vector2 offset, long userId)
        {
            WindowSystem system = WindowSystem.Current;
            // Returns false without a window system or a registered name; true only means the show
            // was requested.
            if (system == null || !WindowRegistry.Has(WindowName))
            {
                return false;
            }
            system.UI.ShowWindow(WindowName, w =>
            {
                (w.View as WindowHost)?.GetComponent<ChatSelectPlayerWindow>()
                    ?.SetInfo(worldPos, offset, userId);
            });
            return true;
        }

        private void EnsureInit()
        {
            if (mInit)
            {
                return;
            }
            // Set before the lookups, so a nested call returns at once.
            mInit = true;
            var host = LuaHost.Of(this);
            panel = host.Obj<RectTransform>("panel");
            rtfArrow = host.Obj<RectTransform>("rtfArrow");
            panelLayOutV = host.Obj<VerticalLayoutGroup>("panelLayOutV");
            goInfo = host.Go("goInfo");
            goAddFriend = host.Go("goAddFriend");
            goPrivateChat = host.Go("goPrivateChat");
            goRemovePrivate = host.Go("goRemovePrivate");
            goMute = host.Go("goMute");
            mItemH = goInfo.GetComponent<RectTransform>().sizeDelta.y;
        }

        private void Awake() { EnsureInit(); }

        public void SetInfo(Vector3 pos, Vector2 offset, long uid)
        {
            EnsureInit();
            mUserId = uid;
            mPos = pos;
            mOffset = offset;
            mHasPlacement = true;
            SetBtn();
            SetPanelPos(pos, offset);
        }

        private void SetBtn()
        {
            var context = ChatContext.Current;
            // Only window channel 3 counts as being in private chat for the row choice.
            bool isInPrivate = context.ChatData.GetCurWindowChannel() == 3;
            bool isFriend = context.Friends.GetMgrFriends().IsFriend(mUserId);
            bool isBan = context.Friends.GetMgrBans().IsBanPlayer(mUserId);

            // Only these four rows are toggled; goInfo keeps whatever active state it already has.
            ChatSelectPlayerButtons rows = ChatSelectPlayerRules.Buttons(isInPrivate, isFriend, isBan);
            Rows = rows;
            goPrivateChat.SetActive(rows.PrivateChat);
            goRemovePrivate.SetActive(rows.RemovePrivate);
            goAddFriend.SetActive(rows.AddFriend);
            goMute.SetActive(rows.Mute);
        }

        private void SetPanelPos(Vector3 pos, Vector2 offset)
        {
            // Transforms the position as a point, applying this transform's translation, like
            // the report window's point transform.
            Vector3 panelLocalPosition = transform.InverseTransformPoint(pos);
            // The offset is added in local space, after the transform.
            panelLocalPosition.x += offset.x;
            panelLocalPosition.y += offset.y;

            // The height depends on which rows SetBtn just activated, so SetBtn must run first.
            float panelHeight = GetPanelHeight();
            Vector2 arrowSize = rtfArrow.sizeDelta;
            ChatSelectPlayerPlacement place = ChatSelectPlayerRules.Place(
                panelLocalPosition.x, panelLocalPosition.y,
                arrowSize.x, mItemH, panelHeight);

            // The arrow is positioned by localPosition, while the panel is positioned by
            // anchoredPosition.
            rtfArrow.localPosition = new Vector3(place.ArrowX, place.ArrowY, 0);
            panel.anchoredPosition = new Vector2(place.PanelX, place.PanelY);
        }

        /// <summary>
        /// Reads the computed panel height from the scene
        /// (ChatSelectPlayerWindow.lua:GetPanelHeight).
        /// </summary>
        private float GetPanelHeight()
        {
            int visibleRows = 0;
            for (int i = 0; i < panel.childCount; i++)
            {
                // Counts children with activeSelf, so a row counts even when a parent is inactive.
                if (panel.GetChild(i).gameObject.activeSelf)
                {
                    visibleRows++;
                }
            }
            // Reads goInfo's height again here rather than using the value cached in mItemH.
            float rowHeight = goInfo.GetComponent<RectTransform>().sizeDelta.y;
            return ChatSelectPlayerRules.PanelHeight(visibleRows, rowHeight,
                panelLayOutV.padding.top, panelLayOutV.padding.bottom, panelLayOutV.spacing);
        }

        /// <summary>
        /// The window's last placement, for a test: the arrow's local position,
        /// the panel's anchored position and the panel height.
        /// </summary>
        public (Vector2 ArrowPosition, Vector2 PanelPosition, float PanelHeight) Measure()
        {
            EnsureInit();
            // Returns the current positions and a freshly computed height, not cached values.
            return (rtfArrow.localPosition, panel.anchoredPosition, GetPanelHeight());
        }

        public void BeforeShow() { }
        public void OnShow()
        {
            // lets SetInfo run before the scene exists
            if (mHasPlacement && mInit)
            {
                SetPanelPos(mPos, mOffset);
            }
        }
        public void BeforeHide() { }
        /// <summary>
        /// Cleared so a later show without SetInfo does not reuse the old position.
        /// </summary>
        public void OnHide() { mHasPlacement = false; }

        private void Hide() { GetComponent<WindowHost>()?.Hide(); }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnAddFriendClick":    OnAddFriendClick(); break;
                case "OnInfoClick":         OnInfoClick(); break;
                case "OnPrivateChatClick":  OnPrivateChatClick(); break;
                case "OnRemovePrivateClick":OnRemovePrivateClick(); break;
                case "OnMuteClick":         OnMuteClick(); break;
                default:
                    if (!CloneApp.IsLive)
                    {
                        Toast.NotInCloneYet(clicked);
                    }
                    break;
            }
        }

        private void OnAddFriendClick()
        {
            Windows.AddFriendWindow.ShowFor(mUserId);
            Hide();
        }

        private void OnInfoClick()
        {
            Windows.UserInfoWindow.ShowUserInfoWindow(mUserId);
            Hide();
        }

        private void OnPrivateChatClick()
        {
            // Starts a private chat with this player through the shared chat data, then closes the
            // menu.
            ChatContext.Current.ChatData.GetPrivateData().StartPrivateChat(mUserId);
            Hide();
        }

        private void OnRemovePrivateClick()
        {
            // Removes this player's private conversation, which the private page's OnRemovePrivate
            // callback handles.
            ChatContext.Current.ChatData.GetPrivateData().RemovePrivate(mUserId);
            Hide();
        }

        private void OnMuteClick()
        {
            // The ban is added only in the confirm callback, but the menu hides at once whatever
            // the answer.
            Windows.WindowApi.ShowAlert(Windows.Lang.Tr("是否屏蔽该玩家的所有消息"), null, () =>
            {
                ChatContext.Current.Friends.GetMgrBans().AddBan(mUserId);
            });
            Hide();
        }
    }
}
