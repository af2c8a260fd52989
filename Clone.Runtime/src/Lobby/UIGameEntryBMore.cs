using Clone.Runtime.Windows;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of UIGameEntryBMore.lua.
    /// Same as UIGameEntryMore plus the jackpot child.</summary>
    [PortOf("UIGameEntryBMore.lua")]
    public class UIGameEntryBMore : UIJackpotEntry
    {
        /// <summary>UIGameEntryBMore.OnClick: opens UIMoreGameWindow with the entry's Child group.</summary>
        protected override void OnClick()
        {
            // Style "s" is passed as in UIGameEntryMore; the jackpot child comes from the
            // UIJackpotEntry base.
            UIMoreGameWindow.Open(LobbyEntries.Children(entryId), "s");
        }
    }
}
