/*
 * Draws one invited friend's progress row from an InviteListItem. SetInfo asks
 * InviteRules.Evaluate for the friend's progress against the invite config at the server-local
 * time and returns without drawing when the result is null. Otherwise it picks the award icon and
 * amount from the level's award id, writes the progress text, sizes the fill bar, writes the name,
 * id and expiry time, and sets the three masks. Gold values go through NumberUtil.GetDisplayJQ
 * with the session's gold scale, but phone card values do not. Objects are looked up by name on
 * every call, and any that are missing are skipped.
 */
using System.Globalization;
using Clone.Core.App;
using Clone.Core.App.Invite;
using Clone.Core.App.Numbers;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Source: Assets/Scripts/Windows/UIInviteSubDetailEntry.lua
    /// One invited friend's row: the award of the level reached (phone card or gold),
    /// the progress towards it, the friend's name and id, the expiry time and the
    /// finished / expired masks.
    /// </summary>
    [PortOf("UIInviteSubDetailEntry.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIInviteSubDetailEntry : MonoBehaviour
    {
        /// <summary>
        /// These are the only two award ids SetInfo handles; a level with any other id leaves both
        /// icons hidden and the amount text as it was.
        /// </summary>
        private const int PropGold = 0;
        private const int PropPhoneCard = 7000;


        public void SetInfo(InviteListItem info)
        {
            DataCenterInvite center = InviteCenter.Get();
            InviteProgress? progress = InviteRules.Evaluate(
                center.Conf, info, center.ServerLocalNow());
            // On null nothing is written, so the row keeps whatever it showed before.
            if (progress == null)
            {
                return;
            }
            InviteProgress p = progress.Value;
            LuaHost host = LuaHost.Of(this);

            // The scale falls back to 1 when there is no session.
            long goldScale = (CloneApp.Session != null) ? CloneApp.Session.GoldScale : 1L;

            GameObject goldIcon = host.Go("goldIcon");
            GameObject phoneIcon = host.Go("phoneIcon");
            // Both icons are hidden first so that only the branch taken below turns one back on.
            if (goldIcon != null) { goldIcon.SetActive(false); }
            if (phoneIcon != null) { phoneIcon.SetActive(false); }

            TMPro.TMP_Text amount = host.Obj<TMPro.TMP_Text>("txtAwardChargeNum");
            if (p.Level.AwardId == PropPhoneCard)
            {
                if (phoneIcon != null) { phoneIcon.SetActive(true); }
                if (amount != null)
                {
                    // phone card: 1:1, shown with 2 decimals
                    amount.text = NumberUtil.Number2stringWithDecimalAndKilo(
                        p.Level.AwardNum, 2, 1000d, 1e6, 1e9);
                }
            }
            else if (p.Level.AwardId == PropGold)
            {
                if (goldIcon != null) { goldIcon.SetActive(true); }
                if (amount != null)
                {
                    amount.text = NumberUtil.Number2stringWithDecimalAndKilo(
                        NumberUtil.GetDisplayJQ(p.Level.AwardNum, goldScale), 2,
                        1000d, 1e6, 1e9);
                }
            }

            TMPro.TMP_Text progressText = host.Obj<TMPro.TMP_Text>("txtProgress");
            if (progressText != null)
            {
                progressText.text = string.Format("{0}/{1}",
                    NumberUtil.Number2stringWithDecimal(NumberUtil.GetDisplayJQ(p.LostAmount, goldScale), 2),
                    NumberUtil.Number2stringWithDecimal(NumberUtil.GetDisplayJQ(p.Level.LostAmount, goldScale), 2));
            }

            Image fill = host.Obj<Image>("imageFill");
            if (fill != null)
            {
                RectTransform fillRect = fill.rectTransform;
                // The fill's left edge moves in by the missing share of the parent's width.
                Vector2 offsetMin = fillRect.offsetMin;
                RectTransform parent = fillRect.parent as RectTransform;
                // Example: with Fraction 0.25 and a parent 400 wide, offsetMin.x = 0.75 × 400 =
                // 300, which leaves the right 100 units filled; when the parent is not a
                // RectTransform the edge goes to 0 and the bar shows full.
                offsetMin.x = (float)((1.0 - p.Fraction) * (parent != null ? parent.rect.width : 0f));
                fillRect.offsetMin = offsetMin;
            }

            TMPro.TMP_Text userName = host.Obj<TMPro.TMP_Text>("txtUserName");
            if (userName != null) { userName.text = info.FriendUserName; }
            TMPro.TMP_Text userId = host.Obj<TMPro.TMP_Text>("txtUserID");
            if (userId != null) { userId.text = info.FriendUserId; }
            TMPro.TMP_Text time = host.Obj<TMPro.TMP_Text>("txtTime");
            if (time != null)
            {
                // A fixed pattern with the invariant culture keeps the separators independent of
                // the locale, and HH gives a 24-hour clock.
                time.text = p.ExpireDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            }

            GameObject end = host.Go("goEndMask");
            GameObject goFinish = host.Go("goFinishMask");
            GameObject goExpire = host.Go("goExpireMask");
            // Finish takes priority over expiry: the end mask shows for either state, while the
            // expire mask shows only for a row that expired without finishing.
            if (end != null) { end.SetActive(p.IsExpire || p.IsFinish); }
            if (goFinish != null) { goFinish.SetActive(p.IsFinish); }
            if (goExpire != null) { goExpire.SetActive(!p.IsFinish && p.IsExpire); }
        }
    }
}
