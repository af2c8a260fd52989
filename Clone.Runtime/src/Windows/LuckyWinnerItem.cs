/*
 * Fills one lucky-winner row from a JSON record with `winnerInfo` and `baseInfo` objects, and
 * starts a replay of that win when the replay button is clicked. `UpdateFromModel` keeps the
 * record and a shifted index, then `InitItem` writes icon, avatar, name, replay state and score
 * into the host's named slots. `RePlayClick` later reads the same stored record, so it does
 * nothing until `UpdateFromModel` has run.
 */
using Clone.Core.App.Numbers;
using Clone.Runtime.Lobby;
using Clone.Runtime.Slot;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>LuckyWinnerItem.lua</c> — one row in the lucky winner list. Shows the player's
    /// game, avatar, name, replay button and result amount.
    /// </summary>
    [PortOf("LuckyWinnerItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class LuckyWinnerItem : MonoBehaviour, IClickHandler
    {
        /// <summary>Port of <c>ITEM_GAME_ICON_SCALE</c> (LuckyWinnerItem.lua).</summary>
        const float GameIconScale = 0.38f;

        JObject mData;
        int mIndex;

        /// <summary>Port of <c>UpdateFromModel</c>: the stored replay index is <c>index + 2</c>.</summary>
        public void UpdateFromModel(JObject data, int index)
        {
            mData     = data;
            // The index is shifted by two before it is stored; for example, row 0 is kept as 2,
            // and `RePlayClick` passes that value to `SetRePlayIndex`.
            mIndex    = index + 2;
            InitItem(data);
        }

        /// <summary>Port of <c>InitItem</c>.</summary>
        void InitItem(JObject data)
        {
            var host = LuaHost.Of(this);

            var iconLoader = host.Port<GameEntryLoader>("gameIconLoader");
            var winnerInfo = data["winnerInfo"];
            var baseInfo   = data["baseInfo"];
            if (iconLoader != null)
            {
                // `gameId` here and `score` below use non-nullable casts, so they must be present.
                // The optional fields further down fall back to defaults instead.
                var icon = iconLoader.LoadOnlyForShow((int)winnerInfo["gameId"], "S");
                if (icon != null)
                    icon.transform.localScale = new Vector3(GameIconScale, GameIconScale, 0f);
            }

            // A missing `sexType` becomes 1 and a missing `headFrameId` becomes 0.
            WindowArt.SetAvatar(
                host.Go("avatar"),
                (string)baseInfo["iconUrl"],
                (int?)baseInfo["sexType"] ?? 1,
                (int?)baseInfo["headFrameId"] ?? 0);

            var nameText = host.Obj<TMP_Text>("nameText");
            if (nameText != null) nameText.text = (string)baseInfo["userName"];

            // The replay button only appears (and only lights up) when the winner has a replayable
            // record at all.
            bool hasRecord = (bool?)winnerInfo["hasRecord"] ?? false;
            // Without a record, the replay container is hidden and the `Button` component is
            // disabled, so the row cannot start a replay.
            host.Go("rePlayObj")?.SetActive(hasRecord);
            var replayButton = host.Go("rePlayBtn")?.GetComponent<Button>();
            if (replayButton != null) replayButton.enabled = hasRecord;

            // The raw score goes through `RankPage.DisplayJQ` first; only that result is
            // formatted, with 2 as the second argument.
            var goldText = host.Obj<TMP_Text>("goldText");
            if (goldText != null)
                goldText.text = NumberUtil.NumToSpriteStrWithKMB(
                    RankPage.DisplayJQ((long)winnerInfo["score"]), 2);
        }

        // -------------------------------------------------------------------
        // Clicks
        // -------------------------------------------------------------------

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Only `RePlayClick` is handled here; any other click name just shows a toast.
            switch (clicked)
            {
                case "RePlayClick":
                    RePlayClick();
                    break;
                default:
                    Toast.NotInCloneYet(clicked);
                    break;
            }
        }

        /// <summary>Port of <c>RePlayClick</c>.</summary>
        void RePlayClick()
        {
            // This guards clicks that arrive before `UpdateFromModel` has stored a record.
            if (mData == null) return;
            int gameId = DragonTigerRankData.GameId(mData);
            // An unknown game stops the replay before the replay index is written, so no shared
            // state changes.
            if (!DragonTigerRankData.GameExists(gameId)) return;

            // The index is set before `Replay` is called, so the replay flow can already read it.
            DragonTigerRankData.SetRePlayIndex(mIndex);

            GameReplayFlow.Replay(
                GameReplayFlow.EEnterReason.DTRank,
                false,
                gameId,
                (long)mData["winnerInfo"]["score"],
                (long?)mData["baseInfo"]["userId"] ?? 0);
        }
    }
}
