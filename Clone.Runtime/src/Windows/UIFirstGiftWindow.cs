using Clone.Core.App.Numbers;
using Clone.Runtime.Lobby;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>UIFirstGiftWindow.lua</c>, the first-purchase gift window. It shows the
    /// original vs. discounted amount plus the discount rate.
    /// </summary>
    /// <remarks>
    /// <para><b>Purchases are disabled:</b> the buy button only counts the press and shows a
    /// "not available" toast; the price button reads "disabled".</para>
    /// <para><b>Hand-off to the shop:</b> when the <c>showFirstCZ</c> game control is on and
    /// the window was not opened directly, hiding it either opens the shop right away
    /// (<c>SetDirectShowShopWindow(true)</c>) or queues the shop window as the next popup.</para>
    /// </remarks>
    [PortOf("UIFirstGiftWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIFirstGiftWindow : MonoBehaviour, IClickHandler, IWindowEvents
    {
        /// <summary>The window's registry name.</summary>
        public const string WindowName = "UIFirstGiftWindow";
        private const string D4Toast = "092 UIFirstGiftWindow: purchases disabled (D4, play money)";

        private LuaHost mHost;
        private TMP_Text realText;
        private TMP_Text awardText;
        private TMP_Text btnText;
        private Image rateImage;

        private int mRateNum;
        private bool mDirectOpen;
        private bool mDirectShowShopWin;

        /// <summary>
        /// The number of buy-button presses the click handler swallowed.
        /// </summary>
        public static int BuyPresses { get; private set; }

        // The discount rate in percent shown by the last OnShow.
        public int RateNum => mRateNum;

        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            realText = mHost.Obj<TMP_Text>("realText");
            awardText = mHost.Obj<TMP_Text>("awardText");
            btnText = mHost.Obj<TMP_Text>("btnText");
            rateImage = mHost.Obj<Image>("rateImage");
        }

        /// <summary>
        /// The window's gate: <c>gameControlParams.showFirstCZ</c> of the login data; absent
        /// reads as false.
        /// </summary>
        public static bool PreCondition() => ((bool?)CloneApp.Session?.GameLogin?["gameControlParams"]?["showFirstCZ"]).GetValueOrDefault();

        /// <summary>
        /// Opens the window directly (marked as direct open) when the gate passes, otherwise
        /// the shop; returns false only when no window system or no registered window exists.
        /// </summary>
        public static bool ShowDirect()
        {
            var window = WindowSystem.Current;
            if (window == null || !WindowRegistry.Has(WindowName)) return false;
            if (!PreCondition())
            {
                WindowLaunchers.Shop();
                return true;
            }

            window.UI.ShowWindow(WindowName,
                w => ((w.View as WindowHost))?.GetComponent<UIFirstGiftWindow>()?.SetDirectOpen(true));
            return true;
        }

        private void OnEnable() => transform.localScale = Vector3.one;

        public void SetDirectOpen(bool b) => mDirectOpen = b;
        public void SetDirectShowShopWindow(bool isDirect) => mDirectShowShopWin = isDirect;

        // OnShow: original vs. discounted amount (scaled by the session's gold scale) and the
        // rounded discount rate.
        public void BeforeShow() { }

        public void OnShow()
        {
            EnsureInit();
            long goldScale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
            var firstGift = CloneApp.Session?.HallConfigs?["base"]?["firstCZ"] as JObject;
            long curRaw = (long?)firstGift?["curJQNum"] ?? 0;
            long originRaw = (long?)firstGift?["originJQNum"] ?? 0;

            string awardStr = NumberUtil.GetCommaString(NumberUtil.GetDisplayJQ(curRaw, goldScale));
            if (realText != null) realText.text = NumberUtil.GetCommaString(NumberUtil.GetDisplayJQ(originRaw, goldScale));
            if (awardText != null) awardText.text = NumberUtil.GetNumToSpriteStr(awardStr);

            mRateNum = originRaw != 0 ? (int)NumberUtil.NumToFixed(curRaw / (double)originRaw * 100, 0).ToDouble() : 0;
            // The rate sprite is looked up by name: THLB_zk_<rate>.
            Sprite rateSprite = WindowRegistry.FindSprite("THLB_zk_" + mRateNum);
            if (rateSprite != null && rateImage != null) rateImage.sprite = rateSprite;

            SetPrice();
        }

        // Purchases are disabled, so the price button only reads "disabled".
        private void SetPrice()
        {
            if (btnText != null) btnText.text = "disabled";
        }

        public void BeforeHide() { }

        public void OnHide()
        {
            // Hand-off to the shop when the gate is on and the window was not opened directly.
            if (PreCondition() && !mDirectOpen)
            {
                if (mDirectShowShopWin) WindowLaunchers.Shop();
                else WindowSystem.Current?.UI.PopUps.AddWinToNext("ShopWindow", null, _ =>
                {
                    WindowLaunchers.Shop();
                    return true;
                }, null, false);
            }
            mDirectOpen = false;
            mDirectShowShopWin = false;
        }

        private void Hide() => GetComponent<WindowHost>()?.Hide();

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnCloseClick":
                    Hide();
                    break;
                case "OnBuyClick":
                    // Purchases are disabled: count the press and show the toast.
                    if (!PreCondition()) return;
                    BuyPresses++;
                    Toast.NotInCloneYet(D4Toast);
                    break;
                default:
                    Toast.NotInCloneYet(clicked);
                    break;
            }
        }
    }
}
