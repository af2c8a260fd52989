/*
 * Two lobby components that fill UI pieces from objects held by a LuaHost. PortalComp sets up its
 * portal items when enabled, shows the default object only if no item shows, and routes button
 * clicks by name to a window or a toast. RedDot reads its tree and node from RedDotInfo in Awake,
 * subscribes to count updates while enabled and drops the subscription when disabled or destroyed.
 * Each count update switches the badge on or off and sets its text.
 */
using System;
using Clone.Runtime.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Lobby
{
    /// <summary>
    /// The lobby's portal pages: each page item sets itself up, and the default object shows when no page does.
    /// </summary>
    [PortOf("PortalComp.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class PortalComp : MonoBehaviour, IClickHandler
    {
        private LuaHost mHost;

        private void Awake()
        {
            mHost = GetComponent<LuaHost>();
        }

        private void OnEnable()
        {
            bool anyShown = false;
            int shownCount = 0;
            foreach (GameObject go in mHost.GoArray("portalComps"))
            {
                // Null entries and entries without the item component are skipped, so they count
                // as not shown.
                LuckyWinnerPortalItem item = go != null ? go.GetComponent<LuckyWinnerPortalItem>() : null;
                if (item == null) continue;
                item.SetInfo();
                if (item.Show)
                {
                    anyShown = true;
                    shownCount++;
                }
            }
            GameObject defaultObj = mHost.Go("defaultObj");
            // With zero items showing, the default object turns on; with one or more showing, it
            // turns off.
            if (defaultObj != null) defaultObj.SetActive(!anyShown);
            if (shownCount >= 2)
                CloneApp.Note("PortalComp: >= 2 pages would start the carousel (not built: the mock never has two)");
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "LuckWinnerPage":
                    LuckyWinnerWindow.ShowDragonTiger(null);
                    return;
                case "LivePage":
                    LuckyWinnerWindow.ShowLive(null);
                    return;
                case "BingoPage":
                    Toast.NotInCloneYet("BingoLinkMainWindow");
                    return;
                default:
                    Toast.NotInCloneYet(clicked);
                    return;
            }
        }
    }

    /// <summary>
    /// A red-dot badge bound to a node of a red-dot tree: shows while the node's count is above 0, with the count as text.
    /// </summary>
    [PortOf("RedDot.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class RedDot : MonoBehaviour
    {
        private string mTree;
        private string mParent;
        private string mNode;
        /// <summary>
        /// Stops Init from subscribing twice and RemoveEvent from unsubscribing when nothing was
        /// added.
        /// </summary>
        private bool mListening;

        private void Awake()
        {
            // With no info, the three fields stay null, CheckValid fails, and Init shows a count
            // of 0.
            RedDotInfo info = LuaHost.Of(this, null).Obj<RedDotInfo>("info");
            if (info == null) return;
            mTree = info.tree;
            mParent = info.parent;
            mNode = info.node;
        }

        private void OnEnable()
        {
            Init();
        }

        private void OnDisable()
        {
            RemoveEvent();
        }

        private void OnDestroy()
        {
            RemoveEvent();
        }

        private void RemoveEvent()
        {
            if (!mListening) return;
            mListening = false;
            // The new delegate wraps the same method on the same instance, so it compares equal to
            // the one added in Init.
            LobbyRedDots.RemoveUpdateEvent(mTree, mNode, new Action<int>(OnRedDotUpdate));
        }

        /// <summary>Rebinds the badge to another node.</summary>
        public void ResetInfo(string tree, string parent, string node)
        {
            // Unsubscribing must come before the fields change, because RemoveEvent finds the old
            // subscription by mTree and mNode.
            RemoveEvent();
            mTree = tree;
            mParent = parent;
            mNode = node;
            Init();
        }

        private void Init()
        {
            if (!CheckValid())
            {
                // An unbound badge is hidden and its text is set to "0".
                OnRedDotUpdate(0);
                return;
            }
            // The current count is shown at once, so the badge is right before the first update
            // arrives.
            OnRedDotUpdate(LobbyRedDots.GetCount(mTree, mNode));
            if (mListening) return;
            mListening = true;
            LobbyRedDots.AddUpdateEvent(mTree, mNode, new Action<int>(OnRedDotUpdate));
        }

        public void OnRedDotUpdate(int v)
        {
            // A destroyed MonoBehaviour compares equal to null, which drops updates that arrive
            // after destruction.
            if (this == null) return;
            LuaHost host = LuaHost.Of(this, null);
            GameObject redDotGo = host.Go("redDotGo");
            // For example, v = 3 shows the badge with text "3", and v = 0 hides it.
            if (redDotGo != null) redDotGo.SetActive(v > 0);
            Text redDotText = host.Obj<Text>("redDotText");
            if (redDotText != null) redDotText.text = v.ToString();
        }

        private bool CheckValid()
        {
            // mParent must be set for the badge to bind, though only mTree and mNode are passed to
            // LobbyRedDots here.
            return !string.IsNullOrEmpty(mTree) && !string.IsNullOrEmpty(mParent) && !string.IsNullOrEmpty(mNode);
        }
    }

    /// <summary>The red-dot node a <see cref="RedDot"/> binds to.</summary>
    public class RedDotInfo : MonoBehaviour
    {
        public string tree;
        public string parent;
        public string node;
    }
}
