/*
 * Fills one leaderboard row from a JSON entry whose player fields sit under "detail". It picks
 * medal or plain-number styling for the rank, plays a staggered slide-and-fade entrance, and
 * handles avatar and replay clicks. The carousel maps an item index to a rank as itemIndex + 2 in
 * both UpdateFromModel and OnCreateViewsHolder. SetView stores the user id and score that the
 * click handlers use later. mItemIndex is shared between the entrance coroutine and later updates,
 * so a recycled cell does not finish an animation meant for a different index.
 */
using Clone.Core.App.Numbers;
using Clone.Runtime.Lobby;
using Clone.Runtime.Olympus;
using Clone.Runtime.Slot;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    // One row of the big-win leaderboard: rank, avatar, name, score, and a replay button.
    [PortOf("UISlotWinRankPlayerItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISlotWinRankPlayerItem : MonoBehaviour, IClickHandler
    {
        // How far right a row starts before sliding into place (px).
        public const float SlideFromX = 30.11f;

        /// <summary>
        /// Each row waits (index + 1) * StaggerSeconds before sliding: index 0 waits 0.1 s and
        /// index 3 waits 0.4 s.
        /// </summary>
        public const double TweenSeconds = 0.2;              // the slide / fade
        public const double StaggerSeconds = 0.1;            // between row n and row n+1

        // Top three
        private static readonly Color No1Color = Hex(0xAF1119);
        private static readonly Color No2Color = Hex(0x594E9A);
        private static readonly Color No3Color = Hex(0x1D6489);
        private static readonly Color NormalColor = Hex(0xC34426);

        /// <summary>
        /// Splits a 0xRRGGBB integer into its three bytes by shifting and masking, scales each to
        /// 0..1, and uses an alpha of 1.
        /// </summary>
        private static Color Hex(int rgb) =>
            new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f, 1f);

        /// <summary>
        /// Starts at -1 and is compared by Entrance to tell whether the cell still shows the index
        /// it was animating.
        /// </summary>
        private int mItemIndex = -1;
        private long mUserId;
        private long mScore;

        private Coroutine mCo;

        private void Awake()
        {
            // Hidden until we know the player has a replay
            LuaHost host = LuaHost.Of(this);
            GameObject goReplay = host.Go("goReplay");
            if (goReplay != null)
            {
                goReplay.SetActive(false);
            }
        }

        // The recycled carousel drives this cell.
        public void UpdateFromModel(JObject d, int itemIndex, bool atOsaSetTime, int rankType, int rankNumLimit)
        {
            // Only indices 0 and 1, which are ranks 2 and 3, keep the effect, and only at set
            // time.
            if (!atOsaSetTime || itemIndex > 1)
            {
                LuaHost.Of(this).Go("effSG")?.SetActive(false);
            }

            mItemIndex = itemIndex;
            // Index 0 shows rank 2, index 1 shows rank 3, and so on.
            int rank = itemIndex + 2;
            SetView(d, rank, false, rankType, rankNumLimit);
        }

        // UISlotWinRankPlayerItem.lua:SetView
        public void SetView(JObject d, int rank, bool isMe, int rankType, int rankNumLimit)
        {
            LuaHost host = LuaHost.Of(this);
            var detail = (JObject)d["detail"];

            // A missing userId or score becomes 0; OnAvatarClick treats 0 as "no user".
            mUserId = (long?)detail["userId"] ?? 0;
            mScore = (long?)d["score"] ?? 0;

            // Medal vs. plain text, plus the bar behind it for the top three
            SetRankView(host, rank, isMe, rankNumLimit);

            // The replay button only exists when the player actually has a replay to watch
            GameObject goReplay = host.Go("goReplay");
            if (goReplay != null)
            {
                goReplay.SetActive((bool?)d["record"] ?? false);
            }

            host.Obj<TMPro.TMP_Text>("txtName").text = (string)detail["userName"];

            // vip icon
            host.Port<UIVipIcon>("imgVip")?.LoadVipIcon((int?)detail["vipLevel"] ?? 0, false, true);

            // Without a session the score is shown at a scale of 1.
            long goldScale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
            host.Port<GoldTextComponent>("goldComp")?.SetText(NumberUtil.Number2stringWithDecimalAndKilo(
                NumberUtil.GetDisplayJQ((long)d["score"], goldScale)));

            // Time only shows on rank types 1 and 2; hide the label on the rest
            TMPro.TMP_Text txtTime = host.Obj<TMPro.TMP_Text>("txtTime");
            // On other rank types the label is only hidden; its old text stays.
            bool hasTime = rankType == 1 || rankType == 2;
            txtTime.gameObject.SetActive(hasTime);
            if (hasTime)
            {
                txtTime.text = (string)d["showTime"];
            }

            // Avatar, in its head frame
            GameObject goAvatar = host.Go("avatar");
            string iconUrl = (string)detail["iconUrl"];
            // Absent fields fall back to sex type 1 and head frame 0.
            int sexType = (int?)detail["sexType"] ?? 1;
            int headFrameId = (int?)detail["headFrameId"] ?? 0;
            WindowArt.SetAvatar(goAvatar, iconUrl, sexType, headFrameId);
        }

        // SetView's rank block.
        private void SetRankView(LuaHost host, int rank, bool isMe, int rankNumLimit)
        {
            // Every rank decoration is switched off first, so a reused cell drops the styling of
            // its previous rank before one branch turns its own back on.
            string[] hideWhenNormal =
            {
                "goBgRank1", "goBgRank2", "goBgRank3",
                "goRankIcon1", "goRankIcon2", "goRankIcon3", "lineObj",
            };
            foreach (string key in hideWhenNormal)
            {
                GameObject go = host.Go(key);
                if (go != null)
                {
                    go.SetActive(false);
                }
            }

            TMPro.TMP_Text txtRank = host.Obj<TMPro.TMP_Text>("txtRank");
            Image rankBg = host.Obj<Image>("rankBG");
            TMPro.TMP_Text txtName = host.Obj<TMPro.TMP_Text>("txtName");
            TMPro.TMP_Text txtTime = host.Obj<TMPro.TMP_Text>("txtTime");

            txtRank.gameObject.SetActive(false);
            rankBg.gameObject.SetActive(false);

            if (rank > 3 || isMe)                           // More than three places, or it's me: Normal
            {
                host.Go("lineObj")?.SetActive(true);
                // With rankNumLimit 100, rank 150 and rank 0 both show "100+", and rank 42 shows
                // "42".
                txtRank.text = (rank <= 0 || rank > rankNumLimit) ? rankNumLimit + "+" : rank.ToString();
                txtRank.gameObject.SetActive(true);
                // For the player's own row the name and time keep their current colours.
                if (!isMe)
                {
                    txtName.color = NormalColor;
                    txtTime.color = NormalColor;
                }
            }
            else                                            // Top three
            {
                LuaParam bgs = host.Get("goBgs");
                Color tColor = rank == 1 ? No1Color : rank == 2 ? No2Color : No3Color;

                host.Go("goBgRank" + rank)?.SetActive(true);
                host.Go("goRankIcon" + rank)?.SetActive(true);
                rankBg.gameObject.SetActive(true);
                // The background sprite changes only when goBgs has a Sprite at rank - 1;
                // otherwise the image keeps whatever sprite it already had.
                if (bgs != null && rank - 1 < bgs.arr.Count && bgs.arr[rank - 1] is Sprite bgSprite)
                {
                    rankBg.sprite = bgSprite;
                }

                txtName.color = tColor;
                txtTime.color = tColor;
            }
        }

        // The carousel's entrance animation
        public void OnCreateViewsHolder(int itemIndex, bool atOsaSetTime)
        {
            LuaHost host = LuaHost.Of(this);
            host.Go("effSG")?.SetActive(false);

            int rank = itemIndex + 2;
            CanvasGroup canvasGp = host.Go("canvasGp")?.GetComponent<CanvasGroup>();

            // Not at set time: show the row at once, without the entrance animation.
            if (!atOsaSetTime)
            {
                if (canvasGp != null)
                {
                    canvasGp.alpha = 1;
                }

                return;
            }

            // mItemIndex is recorded only when an entrance runs, and Entrance compares it after
            // its wait.
            mItemIndex = itemIndex;

            if (canvasGp != null)
            {
                canvasGp.alpha = 0;
            }

            // Hidden until the stagger has passed; Entrance turns it back on.
            host.Go("avatar")?.SetActive(false);

            // A previous entrance on this cell is stopped so that two staggered timers never race.
            if (mCo != null)
            {
                StopCoroutine(mCo);
            }

            mCo = StartCoroutine(Entrance(host, canvasGp, itemIndex, rank));
        }

        private System.Collections.IEnumerator Entrance(LuaHost host, CanvasGroup canvasGp, int tempIndex, int rank)
        {
            // The same wait is yielded twice for the top three, so the effect appears after twice
            // the delay. For index 1 (rank 3), the slide starts at 0.2 s and the effect at 0.4 s.
            var wait = new WaitForSeconds((float)((tempIndex + 1) * StaggerSeconds));

            yield return wait;

            // Still the cell this was started for? The carousel recycles them.
            if (mItemIndex == tempIndex)
            {
                Vector3 p = transform.localPosition;
                // The row jumps to SlideFromX, and FadeSlide then interpolates x back to 0 while
                // raising alpha to 1.
                transform.localPosition = new Vector3(SlideFromX, p.y, p.z);
                StartCoroutine(FadeSlide(canvasGp));
            }
            else if (canvasGp != null)
            {
                canvasGp.alpha = 1;
            }

            host.Go("avatar")?.SetActive(true);

            if (rank <= 3)
            {
                yield return wait;
                if (mItemIndex == tempIndex)
                {
                    host.Go("effSG")?.SetActive(true);
                }
            }

            mCo = null;
        }

        private System.Collections.IEnumerator FadeSlide(CanvasGroup canvasGp)
        {
            float a0 = canvasGp != null ? canvasGp.alpha : 1;
            float x0 = transform.localPosition.x;

            double t = 0;
            while (t < TweenSeconds)
            {
                yield return null;
                t += Time.deltaTime;
                // The fraction is clamped to 1, so on the frame that passes TweenSeconds the row
                // lands exactly at x = 0 and alpha 1.
                float a = (float)System.Math.Min(t / TweenSeconds, 1);

                if (canvasGp != null)
                {
                    canvasGp.alpha = Mathf.LerpUnclamped(a0, 1, a);
                }

                Vector3 p = transform.localPosition;
                transform.localPosition = new Vector3(Mathf.LerpUnclamped(x0, 0, a), p.y, p.z);
            }
        }

        // Dispatches on the clicked name
        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Any other name is passed to Toast.NotInCloneYet.
            switch (clicked)
            {
                case "BtnReplay": BtnReplay(); break;
                case "OnAvatarClick": OnAvatarClick(); break;
                default: Toast.NotInCloneYet(clicked); break;
            }
        }

        private void OnAvatarClick()
        {
            if (mUserId == 0)
            {
                return;
            }

            // Clicking the local player's own avatar does nothing.
            if (CloneApp.Session != null && CloneApp.Session.UserId == mUserId)
            {
                return;                                      // not your own avatar
            }

            UserInfoWindow.ShowUserInfoWindow(mUserId);
        }

        // UISlotWinRankPlayerItem.lua:BtnReplay
        public void BtnReplay()
        {
            ZeusGame game = ZeusGame.Current;
            // Nothing happens with no current game or while it reports busy.
            if (game == null || game.CheckGameBusy())
            {
                return;
            }

            // The score and user id come from the last SetView.
            GameReplayFlow.Replay(GameReplayFlow.EEnterReason.BRank, false, 2101, mScore, mUserId);
        }
    }
}
