/*
 * Shell for the private customer-service window that only chooses which display to show. It
 * exposes two static helpers: OpenerVisible decides from the play VIP level table whether the
 * entry button appears, and Show opens the window by name through the window system.
 */
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 专属客服壳窗体（源 <c>UIPrivateCustomerServiceWindow.lua</c>）。
    ///
    /// 壳本身零逻辑：只在 Awake 定屏幕分支，Windows 端显示 pcDisplay。
    /// 二维码与刷新见 <see cref="UIPrivateCustomerServicePc"/>。
    /// </summary>
    [PortOf("UIPrivateCustomerServiceWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIPrivateCustomerServiceWindow : MonoBehaviour, IWindowEvents
    {
        public const string WindowName = "UIPrivateCustomerServiceWindow";

        /// <summary>
        /// Fixed to true, so Awake always shows pcDisplay and hides phoneDisplay.
        /// </summary>
        const bool IsWindows = true;
        bool mAwoken;

        /// <summary>
        /// 按钮显示判定：等级配置里 customService 为真的最低等级，
        /// 玩家当前档 ≥ 它才显示。没有这样的等级 = MaxValue → 恒隐藏。
        /// </summary>
        public static bool OpenerVisible()
        {
            var openLevel = int.MaxValue;
            // Takes the level field of the first customService row in table order. For example,
            // levels 1 to 5 with customService from level 3 give openLevel 3, so the button is
            // visible from account level 3.
            foreach (var lv in PlayVipData.Levels)
                if (lv.customService) { openLevel = lv.level; break; }
            return PlayVipData.PlayVipLevelOfAccount >= openLevel;
        }

        /// <summary>
        /// 窗体入口。
        /// </summary>
        /// <returns>成功发起 Show；false = 窗体系统或窗体注册未就位。</returns>
        public static bool Show()
        {
            var sys = WindowSystem.Current;
            if (sys == null || !WindowRegistry.Has(WindowName)) return false;
            sys.Show(WindowName);
            return true;
        }

        void Awake()
        {
            // mAwoken limits the display switch to a single run.
            if (mAwoken) return;
            mAwoken = true;
            var host = LuaHost.Of(this);
            var pcDisplay = host.Go("pcDisplay");
            var phoneDisplay = host.Go("phoneDisplay");
            if (pcDisplay != null) pcDisplay.SetActive(IsWindows);
            if (phoneDisplay != null) phoneDisplay.SetActive(false);
        }

        public void BeforeShow() { }
        public void OnShow() { }
        public void BeforeHide() { }
        public void OnHide() { }
    }
}
