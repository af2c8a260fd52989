/*
 * Opens a report panel beside a chat message and sends a report of the chosen type. ShowFor opens
 * the registered window and passes the item to SetInfo through the show callback. SetInfo and
 * OnShow call Place, which moves the panel to the right of and above the item and then clamps its
 * y through ChatReportRules. Each of the six report buttons maps to a type through
 * ChatReportRules.TypeOfButton, and Send reports the item's message, shows a tip and hides the
 * window. EnsureInit fetches scene references lazily, so the properties and SetInfo work even
 * before Awake.
 */
using Clone.Core.App.Windows;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using UnityEngine;
using WindowRegistry = Clone.Runtime.Windows.WindowRegistry;

namespace Clone.Runtime.Chat
{
    /// <summary>Port of ChatReportWindow.lua.</summary>
    [PortOf("ChatReportWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatReportWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        /// <summary>Name the window registers (WindowResourceData assetPath).</summary>
        public const string WindowName = "ChatReportWindow";

        private RectTransform imgBg;
        private RectTransform contentRect;
        private ChatContentItem mContentItem;
        private bool mInit;

        public ChatContentItem ContentItem { get { return mContentItem; } }
        /// <summary>
        /// EnsureInit makes these readable before Awake has run.
        /// </summary>
        public Vector3 PanelLocalPosition { get { EnsureInit(); return contentRect.localPosition; } }
        public Vector2 PanelSize { get { EnsureInit(); return imgBg.sizeDelta; } }

        /// <summary>
        /// The item context-menu "report" action: open the window anchored next
        /// to <paramref name="item"/>. False when the window cannot open.
        /// </summary>
        public static bool ShowFor(ChatContentItem item)
        {
            WindowSystem system = WindowSystem.Current;
            // True only means the show was requested; SetInfo runs in the callback and is skipped
            // when the view is not a WindowHost carrying this component.
            if (system == null || !WindowRegistry.Has(WindowName))
            {
                return false;
            }
            system.UI.ShowWindow(WindowName, w =>
            {
                (w.View as WindowHost)?.GetComponent<ChatReportWindow>()?.SetInfo(item);
            });
            return true;
        }

        private void EnsureInit()
        {
            if (mInit)
            {
                return;
            }
            // The flag is set before the lookups, so calls made during init return at once.
            mInit = true;
            var host = LuaHost.Of(this);
            imgBg = host.Obj<RectTransform>("imgBg");
            contentRect = host.Obj<RectTransform>("contentRect");
        }

        private void Awake() { EnsureInit(); }

        /// <summary>
        /// -1 means "not read yet"; the first call caches the background height, and later size
        /// changes are not picked up.
        /// </summary>
        private float mBgH = -1;
        private float GetBgH()
        {
            if (mBgH < 0)
            {
                mBgH = imgBg.sizeDelta.y;
            }
            return mBgH;
        }

        private float mBgW = -1;
        private float GetBgW()
        {
            if (mBgW < 0)
            {
                mBgW = imgBg.sizeDelta.x;
            }
            return mBgW;
        }

        private float GetMaxY() { return ChatReportRules.MaxY(GetBgH()); }

        public void SetInfo(ChatContentItem cci)
        {
            EnsureInit();
            mContentItem = cci;
            Place();
        }

        private void Place()
        {
            if (mContentItem == null)
            {
                return;
            }
            // The item's world position is converted into this window's local space before the
            // offsets are added.
            Vector3 panelLocalPosition = transform.InverseTransformPoint(
                mContentItem.GetContentWorldPos());
            // Example: content width 200 and background width 100 give x += 150; content height 60
            // gives y += 30.
            panelLocalPosition.x += (mContentItem.GetContentW() + GetBgW()) / 2;
            panelLocalPosition.y += mContentItem.GetContentH() / 2;
            // Only y is clamped, against a maximum derived from the cached background height.
            panelLocalPosition.y = ChatReportRules.CheckPosBorderY(
                panelLocalPosition.y, GetMaxY());
            contentRect.localPosition = panelLocalPosition;
        }

        public void BeforeShow() { }
        /// <summary>
        /// Re-places the panel with the stored item on each show once init has run.
        /// </summary>
        public void OnShow() { if (mInit) { Place(); } }
        public void BeforeHide() { }
        public void OnHide() { }

        private void Hide() { GetComponent<WindowHost>()?.Hide(); }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnClickRePort1":  Send(ChatReportRules.TypeOfButton(1)); break;
                case "OnClickRePort2":  Send(ChatReportRules.TypeOfButton(2)); break;
                case "OnClickRePort3":  Send(ChatReportRules.TypeOfButton(3)); break;
                case "OnClickRePort4":  Send(ChatReportRules.TypeOfButton(4)); break;
                case "OnClickRePort5":  Send(ChatReportRules.TypeOfButton(5)); break;
                case "OnClickRePort6":  Send(ChatReportRules.TypeOfButton(6)); break;
                // Unmatched button names show a toast only when the app is not live.
                default:
                    if (!CloneApp.IsLive)
                    {
                        Toast.NotInCloneYet(clicked);
                    }
                    break;
            }
        }

        private void Send(int reportType)
        {
            // A null message is passed when no item has been set.
            ChatReportRules.Send(ChatContext.Current, mContentItem != null ? mContentItem.GetMsgStruct() : null, reportType);
            Windows.WindowApi.ShowTips(Windows.Lang.Tr("举报成功，我们会尽快处理"));
            Hide();
        }
    }
}
