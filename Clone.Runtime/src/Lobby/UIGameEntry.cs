using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Clone.Core.App;
using Clone.Runtime.Windows;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of UIGameEntry.lua.
    /// Each lobby game tile's root controller: hot/new badges from the lobby config and the
    /// room chooser on click. Awake/OnEnable run OnControlParamChange + OnGetLobbyConfig directly.</summary>
    [PortOf("UIGameEntry.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIGameEntry : MonoBehaviour, IClickHandler
    {
        /// <summary>The one game whose OpenRoomChoose routes into Olympus.</summary>
        public const int OlympusGameId = 2101;

        // export
        public int entryId;

        // props
        protected LuaHost mHost;
        /// <summary>
        /// Resolved once in Awake; a tile without a goHot or goNew binding leaves these null, and
        /// every later use checks for that.
        /// </summary>
        protected GameObject mHot;
        protected GameObject mNew;
        protected GameObject mBGameScoreIcon;
        protected bool mOnlyShow;

        protected virtual void Awake()
        {
            mHost = GetComponent<LuaHost>();
            // A non-zero entryId set in the inspector wins; only zero falls back to the host's
            // "entryId" parameter.
            if (entryId == 0)
            {
                entryId = mHost.Int("entryId", 0);
            }
            mHot = mHost.Go("goHot");
            mNew = mHost.Go("goNew");
            // path from the entry root; not a root search.
            Transform icon = transform.Find("OnClick/Corner/IconList/BGameScoreActivity");
            if (icon != null)
            {
                mBGameScoreIcon = icon.gameObject;
            }
        }

        protected virtual void OnEnable()
        {
            // Runs on every enable, so badges and the icon are re-synced each time the tile
            // reappears, not only once.
            OnControlParamChange();
            OnGetLobbyConfig();
        }

        /// <summary>UIGameEntry.OnControlParamChange: the BGameScoreActivity icon stays hidden.</summary>
        protected void OnControlParamChange()
        {
            if (mBGameScoreIcon != null)
            {
                mBGameScoreIcon.SetActive(false);
            }
        }

        protected void OnGetLobbyConfig()
        {
            // With no session both stay false, so neither badge shows.
            bool isHot = false;
            bool isNew = false;
            SessionInfo session = CloneApp.Session;
            if (session != null)
            {
                // Badges are OR-ed over all of the entry's modes: one hot mode makes the whole
                // tile hot.
                foreach (int modeId in GetGameModes())
                {
                    session.IsHotNew(modeId, out bool hot, out bool @new);
                    isHot |= hot;
                    isNew |= @new;
                }
            }
            if (mHot != null)
            {
                mHot.SetActive(isHot);
            }
            if (mNew != null)
            {
                // Hot outranks new; a tile that is both shows only the hot badge.
                mNew.SetActive(!isHot && isNew);
            }
        }

        public virtual void SetOnlyShow()
        {
            // Latched for the tile's lifetime; UIGameLockEntry.OnEnable reads it to skip the
            // lock-state pass.
            mOnlyShow = true;
            foreach (GameObject extra in mHost.GoArray("extraGo"))
            {
                if (extra != null)
                {
                    extra.SetActive(false);
                }
            }
        }

        public List<int> GetGameModes()
        {
            return LobbyEntries.GameModes(entryId);
        }

        public List<int> GetGameIds()
        {
            return LobbyEntries.GameIds(entryId);
        }

        /// <summary>UIGameEntry.OnButtonClick: dispatch of the tapped button's name — "OnClick" ->
        /// OnClick, "BtnLock" -> BtnLock; any other click shows the not-in-clone toast.</summary>
        public virtual void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnClick":
                    OnClick();
                    break;
                case "BtnLock":
                    BtnLock();
                    break;
                default:
                    Toast.NotInCloneYet(clicked);
                    break;
            }
        }

        /// <summary>UIGameEntry.OnClick: opens the room chooser for the entry's first game id.</summary>
        protected virtual void OnClick()
        {
            // Zero means no entry was configured, so a tap does nothing.
            if (entryId == 0)
            {
                return;
            }
            List<int> gameIds = GetGameIds();
            if (gameIds.Count == 0)
            {
                return;
            }
            // Only the first game id is used; every mode of the entry is passed along, but only
            // the first names the mode in the toast.
            OpenRoomChoose(gameIds[0], GetGameModes());
        }

        /// <summary>Base BtnLock is a no-op; the lock specialisations override.</summary>
        protected virtual void BtnLock()
        {
        }

        /// <summary>Boot.OpenRoomChoose: Olympus (2101) remembers the last room type and loads its
        /// scene; every other game shows the not-in-clone toast.</summary>
        protected static void OpenRoomChoose(int gameId, List<int> gameModes)
        {
            if (gameId == OlympusGameId)
            {
                SessionInfo session = CloneApp.Session;
                if (session != null)
                {
                    // Keyed per user id, so each account on the device keeps its own last room
                    // type.
                    PlayerPrefs.SetString(
                        "LastRoomType_" + session.UserId, OlympusGameId.ToString());
                }
                CloneApp.Note("OpenRoomChoose(2101) -> GameEntryZeusSlot:CoEnterGame -> QuickEnter -> "
                    + "172 ZeusSlotScene");
                SceneFlow.LoadOlympus();
                return;
            }
            // An empty mode list asks for the name of mode 0; a null name drops the bracketed part
            // from the toast.
            string mode = LobbyText.GameModeName(gameModes.Count > 0 ? gameModes[0] : 0);
            Toast.NotInCloneYet("game " + gameId + (mode != null ? " (" + mode + ")" : ""));
        }
    }
}
