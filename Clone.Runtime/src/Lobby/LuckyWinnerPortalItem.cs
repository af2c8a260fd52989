/*
 * Fills a lobby portal item with the session's lucky winner. SetInfo looks up its text and icon
 * widgets on the LuaHost on every call, activates the object and sets Show. It then either blanks
 * the texts and hides the gold icon when there is no winner, or fills in the avatar, the name and
 * a score converted with the session's gold scale.
 */
using Clone.Core.App;
using Clone.Core.App.Backend;
using Clone.Core.App.Lobby;
using Clone.Core.App.Numbers;
using Clone.Core.App.Wallet;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;
using RTLTMPro;
using UnityEngine;

namespace Clone.Runtime.Lobby
{
    [PortOf("LuckyWinnerPortalItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class LuckyWinnerPortalItem : MonoBehaviour
    {
        /// <summary>
        /// SetInfo sets this true even when there is no winner, and nothing here sets it back to
        /// false.
        /// </summary>
        public bool Show { get; private set; }

        /// <summary>Shows the session's lucky winner: avatar, name and score.</summary>
        public void SetInfo()
        {
            LuaHost h = GetComponent<LuaHost>();
            RTLTextMeshPro name = h.Obj<RTLTextMeshPro>("nameText");
            RTLTextMeshPro score = h.Obj<RTLTextMeshPro>("scoreText");
            GameObject icon = h.Go("goldIcon");

            JToken luckyWinner = CloneApp.Session?.LuckyWinner;
            // The item is activated before the null check, so a missing winner still shows an
            // empty item.
            gameObject.SetActive(true);
            Show = true;

            if (luckyWinner == null)
            {
                if (name != null) name.text = "";
                if (score != null) score.text = "";
                if (icon != null) icon.SetActive(false);
                return;
            }

            if (icon != null) icon.SetActive(true);

            JToken baseInfo = luckyWinner["baseInfo"];

            Avatar avatar = h.Port<Avatar>("avatar");
            if (avatar != null)
            {
                // Missing baseInfo fields fall back to an empty icon URL, sex type 1 and frame 0.
                avatar.Set(baseInfo?["iconUrl"]?.ToString() ?? "",
                           baseInfo?["sexType"]?.ToObject<int>() ?? 1,
                           baseInfo?["headFrameId"]?.ToObject<int>() ?? 0);
            }

            if (name != null)
            {
                name.text = baseInfo?["userName"]?.ToString() ?? "";
            }

            // The session is non-null here because luckyWinner was read from it; the raw score
            // goes through GetDisplayJQ with GoldScale, then through NumToSpriteStrWithKMB with 2
            // as its second argument.
            long jackpot = luckyWinner["winnerInfo"]?["score"]?.ToObject<long>() ?? 0L;
            long rate = CloneApp.Session.GoldScale;
            if (score != null)
            {
                score.text = NumberUtil.NumToSpriteStrWithKMB(NumberUtil.GetDisplayJQ(jackpot, rate), 2);
            }

        }
    }
}
