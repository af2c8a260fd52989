using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>Game/View/Social/MailSocialDetailItem.lua</c> — one cached social/announcement
    /// image in the carousel. The RawImage is hidden before being set, so a missing saved copy leaves
    /// it hidden with only a warning. Its button only reports the activity link.
    /// </summary>
    [PortOf("MailSocialDetailItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class MailSocialDetailItem : MonoBehaviour, IClickHandler
    {
        MailSocialInfo data;

        /// <summary>Whether the cached image was found and shown (smoke parity).</summary>
        public bool ImageShown { get; private set; }

        public void SetInfo(MailSocialInfo d)
        {
            data = d;
            var raw = LuaHost.Of(this).Go("image")?.GetComponent<RawImage>();
            if (raw == null) return;

            string url = (string)d.activityInfo?["imgUrl"];
            // With no image url the image keeps whatever it showed before and ImageShown keeps its
            // old value.
            if (string.IsNullOrEmpty(url)) return;

            raw.enabled = false;   // hide first: a missing cache copy must not show the previous page's image
            var cached = CdnImage.Load(url);
            ImageShown = cached != null;
            if (cached == null)
            {
                Debug.LogWarning("[Clone windows] 051 social page: no saved copy of " + url);
                return;
            }
            raw.texture = cached;
            raw.enabled = true;
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnClick":
                    // The link is only reported in a toast; a missing linkUrl reads as "the
                    // activity link".
                    Toast.NotInCloneYet("open " + ((string)data?.activityInfo?["linkUrl"] ?? "the activity link")
                        + " (no network in the clone)");
                    break;
                default:
                    Toast.NotInCloneYet(clicked);
                    break;
            }
        }
    }
}
