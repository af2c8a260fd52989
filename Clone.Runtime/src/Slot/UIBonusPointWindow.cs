using System.Globalization;
using Clone.Core.App.Notice;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of UIBonusPointWindow.lua: the rank activity's bonus panel in a game scene. It opens at
    /// most once per server day; the day it opened is kept per account in PlayerPrefs.
    /// </summary>
    [PortOf("UIBonusPointWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIBonusPointWindow : MonoBehaviour, IClickHandler
    {
        public const string WindowName = "UIBonusPointWindow";

        private static string CacheKey =>
            ActivityNoticeRules.BonusOpenCacheKey + (CloneApp.Session?.UserId ?? 0).ToString(CultureInfo.InvariantCulture);

        /// <summary>Opens the panel with the bet's bonus, unless it already opened this server
        /// day; the day is stamped only when the window opened.</summary>
        public static void Open(int bet)
        {
            double now = CloneApp.Clock.Now;
            int timeZone = CloneApp.Session != null ? CloneApp.Session.TimeZone : 0;
            if (!ActivityNoticeRules.CheckBonusOpen(PlayerPrefs.GetString(CacheKey, ""), now, timeZone))
            {
                return;
            }

            WindowSystem sys = WindowSystem.Current;
            if (sys == null || !WindowRegistry.Has(WindowName))
            {
                Toast.NotInCloneYet("UIBonusPointWindow");
                return;
            }

            if (sys.UI.ShowWindow(WindowName, w =>
                (w.View as WindowHost)?.GetComponent<UIBonusPointWindow>()?.SetInfo(bet)) == null)
            {
                return;
            }

            PlayerPrefs.SetString(CacheKey, now.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>The bonus text, e.g. bet 150 shows "50%+".</summary>
        public void SetInfo(int bet)
        {
            TMP_Text text = LuaHost.Of(this).Obj<TMP_Text>("txtBonus");
            if (text != null)
            {
                text.text = ActivityNoticeRules.BonusText(bet);
            }
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnClose")
            {
                WindowHost wh = GetComponent<WindowHost>();
                if (wh != null) wh.Hide();
                return;
            }
            Toast.NotInCloneYet(clicked);
        }
    }
}
