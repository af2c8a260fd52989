using System.Collections.Generic;
using Clone.Runtime.Windows;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of UIGameEntryTexasMore.lua.
    /// The texas tile: every click opens the room chooser for the entry's second game mode —
    /// its own OnClick, not UIGameEntryMore's more-games route.</summary>
    [PortOf("UIGameEntryTexasMore.lua")]
    public class UIGameEntryTexasMore : UIGameEntryMore
    {
        /// <summary>UIGameEntryTexasMore.OnClick: `Boot.OpenRoomChoose(gameIds[0], {gameModes[1]})`.</summary>
        protected override void OnClick()
        {
            // Zero means no entry configured; tap ignored.
            if (entryId == 0)
            {
                return;
            }
            List<int> gameIds = GetGameIds();
            List<int> gameModes = GetGameModes();
            // Needs at least two modes because index 1 is read; fewer makes the tap a no-op rather
            // than throw.
            if (gameIds.Count == 0 || gameModes.Count < 2)
            {
                return;
            }
            // Only the second mode is handed on, so the room chooser's mode name comes from
            // gameModes[1].
            UIGameEntry.OpenRoomChoose(gameIds[0], new List<int> { gameModes[1] });
        }
    }
}
