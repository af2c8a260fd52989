/*
 * Fills the invite window's Present tab from the invite configuration and the current session.
 * EnsureInit resolves the named objects from the LuaHost on the first call from any entry point,
 * so Start, OnEnable and the pointer handlers do not depend on each other's order. Start writes
 * the user id and the bind-expiry tip. OnEnable applies the fixed panel layout each time the tab
 * is shown, then either requests the award configuration or writes the gold award rows. The share
 * buttons go through OnButtonClick and only raise a static counter and a toast, while the pointer
 * handlers show, hide or toggle the rule tip panel.
 */
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App;
using Clone.Core.App.Invite;
using Clone.Core.App.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Source: Assets/Scripts/Windows/UIInvitePresentPage.lua
    ///
    /// The Present tab of the invite window: share buttons, the player's own id,
    /// the bind-expiry rule tip and the award ladder, one row per gold award level.
    /// The PC panel is always shown, the mobile panel and the share banner stay hidden.
    /// </summary>
    [PortOf("UIInvitePresentPage.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIInvitePresentPage : MonoBehaviour, IClickHandler, ILuaPointerHandler
    {
        private const bool IsPc = true;
        /// <summary>
        /// Decides which of the two images OnEnable enables; while false, imageNotGoogle is shown
        /// and imageGoogle is hidden.
        /// </summary>
        private const bool IsGoogle = false;

        /// <summary>Share button presses this run.</summary>
        public static int SharePresses { get; private set; }

        /// <summary>
        /// Acts as the initialised flag, because EnsureInit returns early once it is non-null, so
        /// the lookups run once per component.
        /// </summary>
        private LuaHost mHost;
        private GameObject goPc;
        private GameObject goMobile;
        private GameObject goShareBtnBotBG;
        private GameObject goRuleTips;
        private Image imageNotGoogle;
        private Image imageGoogle;
        private TMPro.TMP_Text textUserId;
        private TMPro.TMP_Text textRuleTips;

        private void EnsureInit()
        {
            if (mHost != null)
            {
                return;
            }
            // Each stored reference below is checked for null before every use, so a host without
            // one of these names leaves that part of the page untouched.
            mHost = LuaHost.Of(this);
            goPc = mHost.Go("goPc");
            goMobile = mHost.Go("goMobile");
            goShareBtnBotBG = mHost.Go("goShareBtnBotBG");
            goRuleTips = mHost.Go("goRuleTips");
            imageNotGoogle = mHost.Obj<Image>("imageNotGoogle");
            imageGoogle = mHost.Obj<Image>("imageGoogle");
            textUserId = mHost.Obj<TMPro.TMP_Text>("textUserId");
            textRuleTips = mHost.Obj<TMPro.TMP_Text>("textRuleTips");
        }

        private void Start()
        {
            EnsureInit();
            if (textUserId != null)
            {
                // Without a session the id shows 0, and the invariant culture keeps the digits
                // independent of the device locale.
                textUserId.text = ((CloneApp.Session != null) ? CloneApp.Session.UserId : 0L)
                    .ToString(CultureInfo.InvariantCulture);
            }

            // Without a configured expiry the tip shows "n".
            long? expires = InviteCenter.Get().Conf.BindExpires;
            if (textRuleTips != null)
            {
                textRuleTips.text = Lang.Tr("好友关系绑定后会在{1}天失效，失效后该好友无法累计奖励。",
                    expires.HasValue ? expires.Value.ToString(CultureInfo.InvariantCulture) : "n");
            }
        }

        private void OnEnable()
        {
            EnsureInit();
            bool google = IsGoogle;
            if (goPc != null)
            {
                goPc.SetActive(true);
            }
            if (goMobile != null)
            {
                goMobile.SetActive(false);
            }
            if (imageGoogle != null)
            {
                imageGoogle.enabled = google;
            }
            if (imageNotGoogle != null)
            {
                imageNotGoogle.enabled = !google;
            }
            if (goShareBtnBotBG != null)
            {
                goShareBtnBotBG.SetActive(false);
            }

            // When the award ladder has not arrived, the page requests it and returns without
            // touching the rows, so the rows are written only on an OnEnable that finds the
            // configs already loaded.
            MgrInviteConf conf = InviteCenter.Get().Conf;
            if (!conf.HasInviteAwardConfigs())
            {
                InviteCenter.ReqInviteConf();
                return;
            }

            // Rows are matched to configs by the same index, not by a separate count of gold
            // entries, so rows at non-gold indexes keep their old content; for example, configs
            // [gold, other, gold] write only items[0] and items[2].
            List<GameObject> items = mHost.GoArray("awardItems");
            for (int i = 0; i < conf.AwardConfigs.Count; i++)
            {
                InviteAwardConfig award = conf.AwardConfigs[i];
                if (award.AwardId != 0)
                {
                    continue; // the gold rows are the only ones shown
                }

                // An index past the end of the row list, a null row or a row without
                // UIInviteAwardItem is skipped instead of failing.
                UIInviteAwardItem item = (i < items.Count && items[i] != null)
                    ? items[i].GetComponent<UIInviteAwardItem>()
                    : null;
                if (item != null)
                {
                    item.SetText(award.AwardNum, award.LostAmount);
                }
            }
        }

        // ---- share buttons ---------------------------------------------------------------

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Names not listed here fall through and do nothing.
            switch (clicked)
            {
                case "BtnFB": InviteToOtherApp("Facebook"); break;
                case "BtnTelegram": InviteToOtherApp("Telegram"); break;
                case "BtnMessenger": InviteToOtherApp("Messenger"); break;
                case "BtnWhatsApp": InviteToOtherApp("WhatsApp"); break;
            }
        }

        // Counts the press and only shows a toast; nothing is sent.
        private static void InviteToOtherApp(string app)
        {
            SharePresses++;
            Toast.NotInCloneYet("share to " + app + " (phone only, D4: nothing is sent)");
        }

        // ---- rule tips popup ---------------------------------------------------------------

        public void OnPointerEnter()
        {
            // Each pointer handler runs EnsureInit itself, so it works even if Start and OnEnable
            // have not run yet.
            EnsureInit();
            if (goRuleTips != null)
            {
                goRuleTips.SetActive(true);
            }
        }

        public void OnPointerExit()
        {
            EnsureInit();
            if (goRuleTips != null)
            {
                goRuleTips.SetActive(false);
            }
        }

        // toggle, same host as the enter/exit pair.
        public void OnPointerClick()
        {
            EnsureInit();
            if (goRuleTips != null)
            {
                // Flips the tip's own active flag, so a click after a pointer enter hides the tip
                // and the next click shows it again.
                goRuleTips.SetActive(!goRuleTips.activeSelf);
            }
        }
    }
}
