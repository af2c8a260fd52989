using Clone.Runtime.Windows;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of UIGameEntryMore.lua.
    /// The "more games" tile: opens UIMoreGameWindow with its entry's Child group.</summary>
    [PortOf("UIGameEntryMore.lua")]
    public class UIGameEntryMore : UIGameLockEntry
    {
        /// <summary>UIGameEntryMore.OnClick: opens UIMoreGameWindow in style "s"; the entry's Child
        /// group is what the window lists.</summary>
        protected override void OnClick()
        {
            // The list comes from the entry's children, not its own game ids, so an empty group
            // opens the window with nothing to list.
            UIMoreGameWindow.Open(LobbyEntries.Children(entryId), "s");
        }
    }
}
