using UnityEngine;
using Clone.Core.App;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of UIJackpotEntry.lua.
    /// The jackpot tile variant: scales the child jackpot down when the BGameScore icon is shown
    /// and hides the jackpot under the "lobby" parent when the lobby jackpot is closed.</summary>
    [PortOf("UIJackpotEntry.lua")]
    public class UIJackpotEntry : UIGameLockEntry
    {
        // props
        protected UIJackpot jackpot;

        /// <summary>UIJackpotEntry.OnCreate: the child UIJackpot.</summary>
        protected override void Awake()
        {
            base.Awake();
            jackpot = GetComponentInChildren<UIJackpot>(true);
        }

        protected override void OnEnable()
        {
            // Base runs first so the lock state is set before the jackpot scale and visibility are
            // decided.
            base.OnEnable();
            OnActiveChanged();
            if (jackpot == null)
            {
                return;
            }
            // a tile under the "lobby" parent hides its jackpot while the lobby jackpot is closed.
            if (transform.parent != null && transform.parent.gameObject.name == "lobby"
                && !LobbyJackpotData.IsOpen(CloneApp.Session))
            {
                // Only ever hidden here; nothing in this method shows it again, so it stays off
                // across later enables.
                jackpot.gameObject.SetActive(false);
            }
        }

        /// <summary>UIJackpotEntry.OnActiveChanged: `MoveToLeft` while the BGameScore icon is active in the hierarchy.</summary>
        protected void OnActiveChanged()
        {
            if (jackpot != null)
            {
                // Because OnControlParamChange hides the icon in OnEnable, this is false then and
                // the scale is 1.
                jackpot.MoveToLeft(mBGameScoreIcon != null && mBGameScoreIcon.activeInHierarchy);
            }
        }
    }
}
