using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>MailDetail.lua</c> — the mail detail popup: title, content, time, the
    /// receive/received pair and the attachment rows. Hidden again by the receive/close buttons.
    /// </summary>
    [PortOf("MailDetail.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class MailDetail : MonoBehaviour, IClickHandler
    {
        /// <summary>The pooled attachment rows spawned into the award layout.</summary>
        readonly List<GameObject> mAwardList = new List<GameObject>();

        JObject mInfo;

        /// <summary>Port of <c>OpenDetail(info)</c> (mailbox-tab shape: <c>info.mail</c>).</summary>
        public void OpenDetail(JObject info)
        {
            mInfo = info;
            var host = LuaHost.Of(this);
            // Expects the mailbox-tab shape; a missing mail, content or awardStatus throws before
            // the popup shows.
            var mail = (JObject)info["mail"];

            host.Obj<TMP_Text>("titleTxt").text = MailWindow.Title(mail);
            host.Obj<TMP_Text>("contextTxt").text = (string)mail["content"];
            host.Obj<TMP_Text>("timeTxt").text = MailWindow.Time(mail);

            // 0 means no attachments and hides everything, anything else shows the
            // receive/received pair.
            int award = (int)mail["awardStatus"];
            var awardGp = host.Go("awardBtnGp");
            if (award == 0)
            {
                awardGp.SetActive(false);
            }
            else
            {
                awardGp.SetActive(true);
                // Status 1 shows the receive button; any other non-zero status shows the received
                // marker instead.
                host.Go("receiveBtn").SetActive(award == 1);
                host.Go("receivedGO").SetActive(award != 1);
            }

            SetAwards(host, mail, award);
            // Activated only after all content is filled so the popup never shows the previous
            // mail's fields.
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Port of <c>SetAwards(mail, award)</c>: prepare (pool) one award item per attachment
        /// on the horizontal layout; an award-status-0 mail hides the layout entirely.
        /// </summary>
        void SetAwards(LuaHost host, JObject mail, int award)
        {
            var layout = host.Obj<HorizontalLayoutGroup>("awardGO");
            if (award == 0)
            {
                layout.gameObject.SetActive(false);
                return;
            }
            layout.gameObject.SetActive(true);

            // Every pooled row is hidden first, so rows beyond this mail's attachment count stay
            // hidden.
            foreach (var item in mAwardList) item.SetActive(false);
            var awards = MailWindow.Awards(mail);
            for (int i = 0; i < awards.Count; i++)
            {
                if (i >= mAwardList.Count)
                    mAwardList.Add(WindowRegistry.Spawn("MailAwardItem", layout.transform));
                // Spawn can return null or a row can be destroyed; later attachments are then left
                // unshown.
                if (mAwardList[i] == null)
                {
                    // The copy vanished -> drop the entry and stop setting this page up.
                    mAwardList.RemoveAt(i);
                    return;
                }
                mAwardList[i].SetActive(true);
                mAwardList[i].GetComponent<MailAwardItem>()?.SetInfo(awards[i].Kind, awards[i].Num);
            }
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnClickBtnReceive":
                    // The reward request uses the whole info object, and the popup closes at once
                    // without waiting for a reply.
                    MailWindowData.GetMailAward(mInfo);
                    gameObject.SetActive(false);
                    break;
                case "BtnClose":
                    gameObject.SetActive(false);
                    break;
            }
        }
    }
}
