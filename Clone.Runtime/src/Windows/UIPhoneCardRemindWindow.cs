/*
 * Hosts the phone-card reminder bubble inside a window, recording the requested placement before
 * the window shows and applying it afterwards. ShowAt asks the window system to open the window,
 * and its open callback hands position, direction, offset and close delay to SetPos, which only
 * stores them. OnShow then ensures redeem data is loaded, clears the slot and, if a position was
 * stored, loads a UIPhoneCardReminder into the slot and forwards the stored values to it. With no
 * stored position the slot stays empty and Reminder stays null.
 */
using UnityEngine;
using Clone.Runtime;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 话费券 / 小金话费提醒窗口，hall 主界面上话费券按钮顶上那个小气泡就是这窗口里
    /// 挂的 UIPhoneCardReminder 子界面。
    ///
    /// 只有一个 slot：SetPos 把要显示的位置存起来，OnShow 里再挂上气泡并把位置交给它。
    /// </summary>
    [PortOf("UIPhoneCardRemindWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIPhoneCardRemindWindow : MonoBehaviour, IWindowEvents
    {
        public const string WindowName = "UIPhoneCardRemindWindow";

        /// <summary>
        /// Looked up on the first OnShow and reused on later shows.
        /// </summary>
        private UITableSlot mSlot;

        /// <summary>OnShow 之后持有提醒气泡的引用——测试和 Hall 侧要喊它关掉。</summary>
        public UIPhoneCardReminder Reminder { get; private set; }

        // 待显示的位置 / 方向 / 偏移 / 自动关闭时间，OnShow 里消费
        private Vector3? mShowPos;
        private bool mUp;
        private Vector2? mOffset;
        private float? mDelayClose;

        /// <summary>Lua `UIPhoneCardRemindWindow.openWindow`。</summary>
        /// <returns>
        /// false = 没有窗口系统或窗口未注册，已吐司提示。
        /// </returns>
        public static bool ShowAt(Vector3 pos, bool pointUp, Vector2? offset,
                                  float? delayCloseTime)
        {
            WindowSystem sys = WindowSystem.Current;
            // 根本没有窗口系统 / 这个窗口名没注册 —— 退化成吐一句话。
            if (sys == null || !WindowRegistry.Has(WindowName))
            {
                Toast.NotInCloneYet("118 UIPhoneCardRemindWindow");
                return false;
            }

            // The callback reaches this component through the window's view; if the view is not a
            // WindowHost or lacks the component, SetPos is skipped and OnShow finds no position.
            sys.UI.ShowWindow(WindowName, w =>
            {
                (w.View as WindowHost)?.GetComponent<UIPhoneCardRemindWindow>()?
                    .SetPos(pos, pointUp, offset, delayCloseTime);
            });
            return true;
        }

        /// <summary>Lua `SetPos(pos, bjUp, offset, delayCloseTime)`。</summary>
        public void SetPos(Vector3 pos, bool pointUp, Vector2? offset, float? delayCloseTime)
        {
            mShowPos = pos;
            mUp = pointUp;
            mOffset = offset;
            mDelayClose = delayCloseTime;
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            // 气泡体内部会读 DataCenterRedeem，所以要先保证本局数据已拉取。
            DataCenterRedeem.EnsureLoaded();

            if (mSlot == null) mSlot = LuaHost.Of(this).Port<UITableSlot>("slot");
            // The slot is cleared and Reminder reset on every show, before the position check, so
            // a show without a position leaves no bubble attached.
            RedeemTableSlot.Clear(mSlot);
            Reminder = null;
            if (mShowPos == null) return;

            // Lua：mSlot:appoint("UIPhoneCardReminder")——这个窗口只挂这一个子窗口
            Reminder = RedeemTableSlot.Load<UIPhoneCardReminder>(mSlot, "UIPhoneCardReminder");
            if (Reminder == null) { Debug.LogError("[Clone redeem] no reminder!"); return; }

            // 坐标直接交给气泡
            Reminder.SetPos(mShowPos.Value, mUp, mOffset, mDelayClose);
        }

        public void BeforeHide() { }

        public void OnHide() { }
    }
}
