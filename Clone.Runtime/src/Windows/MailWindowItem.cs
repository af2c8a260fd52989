/*
 * Binds one mail row: the title, text, time and sender icon, the award widgets, and one action
 * shown by the mail's award and read state. Row clicks open the detail panel and mark the mail
 * read, or claim its award through MailWindowData, whose OnGetData refresh rebinds the whole list.
 */
namespace Clone.Runtime.Windows
{
    using Clone.Runtime;
    using Newtonsoft.Json.Linq;
    using TMPro;
    using UnityEngine;

    // MailWindowItem.lua — one mail row of the list OSA (3487b: HTTP port). Awards show as mini
    // gold/diamond/phone-card widgets; the action button depends on mail.awardStatus /
    // mail.readState. Reward grants are server-authoritative (locals only).
    [PortOf("MailWindowItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class MailWindowItem : MonoBehaviour, IClickHandler
    {
        /// <summary>
        /// The cached mail wrapper from MailWindowData; its nested "mail" object is the one the
        /// data calls edit.
        /// </summary>
        private JObject mInfo;
        private MailWindow mWindow;

        public void SetItemInfo(JObject info, MailWindow window)
        {
            this.mInfo = info;
            this.mWindow = window;

            LuaHost host = LuaHost.Of(this);
            JObject mail = (JObject)info["mail"];

            host.Obj<TMP_Text>("titleText").text = MailWindow.Title(mail);
            host.Obj<TMP_Text>("contextText").text = (string)mail["content"];
            host.Obj<TMP_Text>("receiveTime").text = MailWindow.Time(mail);
            host.Port<MailIcon>("msgTypeIcon")?.LoadMailIcon(mail);

            SetAwardState(host, mail);

            // An unclaimed award takes priority: awardStatus 2 with readState 0 shows the read
            // button, while awardStatus 1 shows the claim button whatever readState is.
            int awardStatus = (int)mail["awardStatus"];
            int readState = (int)mail["readState"]; // 0 = unread, 1 = read
            // All action widgets are reset first because pooled rows keep state from whatever mail
            // they showed before.
            host.Go("getAwardBtn").SetActive(false);
            host.Go("readBtn").SetActive(false);
            host.Go("readImg").SetActive(false);
            host.Go("coverImg").SetActive(false);
            if (awardStatus == MailWindowData.Unclaimed)
            {
                host.Go("getAwardBtn").SetActive(true);
            }
            else if (readState == 0)
            {
                host.Go("readBtn").SetActive(true);
            }
            else
            {
                host.Go("readImg").SetActive(true);
                host.Go("coverImg").SetActive(true);
            }

            // The dot stays lit while the mail is unread or has an unclaimed award.
            host.Go("redDot").SetActive(awardStatus == MailWindowData.Unclaimed || readState == 0);
        }

        /// <summary>
        /// Hides all three widgets, then shows one per award kind 0, 1 or 2; other kinds are
        /// ignored, and a repeated kind reuses its widget, so the last amount wins.
        /// </summary>
        private static void SetAwardState(LuaHost host, JObject mail)
        {
            GameObject gold = host.Go("goldItem");
            GameObject diamond = host.Go("diamondItem");
            GameObject phoneCard = host.Go("phoneCardItem");
            gold.SetActive(false);
            diamond.SetActive(false);
            phoneCard.SetActive(false);
            // Mails with no award keep all three widgets hidden.
            if ((int)mail["awardStatus"] == MailWindowData.NoAward)
            {
                return;
            }

            foreach ((int kind, long num) in MailWindow.Awards(mail))
            {
                GameObject item = kind switch { 0 => gold, 1 => diamond, 2 => phoneCard, _ => null };
                if (item != null)
                {
                    item.SetActive(true);
                    item.GetComponent<MailAwardItem>()?.SetInfo(kind, num);
                }
            }
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                // Clicking the row and clicking the read button both open the detail.
                case "ClickOpenInfo":
                case "BtnRead":
                    this.OpenInfo();
                    break;
                case "BtnGetAward":
                    MailWindowData.GetMailAward(this.mInfo);
                    break;
            }
        }

        private void OpenInfo()
        {
            if (this.mWindow != null)
            {
                this.mWindow.ShowMailDetail(this.mInfo);
            }

            // Only unread mail is sent to ReadMail, which refreshes the list so this row shows as
            // read.
            if ((int)this.mInfo["mail"]["readState"] == 0)
            {
                MailWindowData.ReadMail(this.mInfo);
            }
        }
    }
}
