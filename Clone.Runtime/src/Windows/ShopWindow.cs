/*
 * A shop window that shows the wallet and three toggles which switch between a gold price list, a
 * diamond price list and a skin panel. EnsureInit resolves every reference from the LuaHost,
 * either in Awake or at the first OnShow. OnShow hooks the toggle handlers and the skin-award
 * event, refreshes the wallet, then forces the gold toggle on. The gold and diamond handlers set
 * mGold and refill the list from ShopCatalogue in reverse order. OnHide and OnDisable both unhook
 * everything, and mSubscribed makes sure each handler is removed only once.
 */
using System.Collections.Generic;
using Clone.Runtime.Lobby;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>Port of <c>ShopWindow.lua</c>: wallet readout + gold/diamond
    /// price panels + quick-buy icon (Buy is inert in play-money mode).</summary>
    [PortOf("ShopWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ShopWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        /// <summary>
        /// Text that ShopWindowItem writes into every row's price field in place of a price.
        /// </summary>
        public const string DisabledLabel = "disabled";

        LuaHost mHost;
        CloneListView mOsa;
        GameObject mSkinOsa;
        GameObject mPlayerDiamond;
        GameObject mDiamondGpType;
        GoldTextComponent mGoldNum;
        DiamondTextComponent mDiamondNum;
        /// <summary>
        /// Kept in toggleArr order: index 0 is gold, 1 is diamond and 2 is skin. Null entries are
        /// kept so the indices stay aligned, and Subscribe reads indices 0 to 2 directly.
        /// </summary>
        readonly List<UIToggle> mToggles = new List<UIToggle>();
        /// <summary>
        /// Chooses which catalogue ReFreshPanel shows, and is passed to each row so it picks its
        /// gold or diamond layout.
        /// </summary>
        bool mGold = true;
        /// <summary>
        /// OnShow can run many times, and both OnHide and OnDisable call Unsubscribe, so this flag
        /// pairs each add with exactly one remove.
        /// </summary>
        bool mSubscribed;

        /// <summary>
        /// mHost being set marks the work as done. Calling this from both Awake and OnShow means
        /// OnShow still works if it arrives first.
        /// </summary>
        void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mOsa = mHost.Obj<CloneListView>("osa");
            mSkinOsa = mHost.Go("skinOSA");
            mPlayerDiamond = mHost.Go("playerDiamond");
            mDiamondGpType = mHost.Go("diamondGpType");
            mGoldNum = mHost.Port<GoldTextComponent>("goldNum");
            mDiamondNum = mHost.Port<DiamondTextComponent>("diamondNum");
            mToggles.Clear();
            foreach (var t in mHost.GoArray("toggleArr"))
                mToggles.Add(t != null ? t.GetComponent<UIToggle>() : null);
        }

        void Awake() => EnsureInit();

        void OnDisable() => Unsubscribe();

        /// <summary>
        /// With no session this is false, so both diamond readouts stay hidden.
        /// </summary>
        bool OpenDiamond => CloneApp.Session != null && CloneApp.Session.OpenDiamond;   // lobby.lua OpenDM

        void Subscribe()
        {
            if (mSubscribed) return;
            mSubscribed = true;
            mToggles[0].OnValueChange += ChooseGold;
            mToggles[1].OnValueChange += ChooseDiamond;
            mToggles[2].OnValueChange += ChooseSkin;
            MgrShopSkinAward.OnGet += SetWallet;
        }

        void Unsubscribe()
        {
            if (!mSubscribed) return;
            mSubscribed = false;
            // The static event is detached before the count check, so it is released even when the
            // toggle list is short.
            MgrShopSkinAward.OnGet -= SetWallet;
            // Unity destroys scene objects in an unspecified order: a toggle may
            // already be gone when this window's object is destroyed.
            if (mToggles.Count < 3) return;
            mToggles[0].OnValueChange -= ChooseGold;
            mToggles[1].OnValueChange -= ChooseDiamond;
            mToggles[2].OnValueChange -= ChooseSkin;
        }

        public void BeforeShow() { }

        /// <summary>
        /// Subscribe runs before the Select below, so the gold handler is attached when the toggle
        /// fires.
        /// </summary>
        public void OnShow()
        {
            EnsureInit();
            mPlayerDiamond.SetActive(OpenDiamond);
            mDiamondGpType.SetActive(OpenDiamond);
            Subscribe();
            // skin only on the lobby scene.
            mToggles[2].gameObject.SetActive(SceneManager.GetActiveScene().name == "LobbyScene");
            SetWallet();

            // If toggle 0 was still selected from an earlier show, Select alone would make no
            // change. Unselecting first gives the change that runs ChooseGold, which refills the
            // list.
            mToggles[0].Unselect();
            // lobby.lua ChooseGold(true) — OnValueChange fires only on an edge.
            mToggles[0].Select();
        }

        // The wallet readout, again after each skin bought here.
        void SetWallet()
        {
            // With no wallet view, both readouts show 0.
            long gold = CloneApp.WalletView != null ? CloneApp.WalletView.Gold : 0L;
            long diamond = CloneApp.WalletView != null ? CloneApp.WalletView.Diamond : 0L;
            mGoldNum.SetNum(gold, false);
            mDiamondNum.SetNum(diamond, false);
        }

        // lobby.lua ChangeButtonState: each toggle drives group + osa.
        void ChooseGold(bool value)
        {
            // Toggles also fire with false when they lose selection, and only selection should
            // switch the view.
            if (!value) return;
            mGold = true;
            mSkinOsa.SetActive(false);
            mOsa.gameObject.SetActive(true);
            ReFreshPanel();
        }

        void ChooseDiamond(bool value)
        {
            if (!value) return;
            mGold = false;
            mSkinOsa.SetActive(false);
            mOsa.gameObject.SetActive(true);
            ReFreshPanel();
        }

        void ChooseSkin(bool value)
        {
            if (!value) return;
            // mGold is left as it is, so the list keeps its last currency for the next time it is
            // shown.
            mOsa.gameObject.SetActive(false);
            mSkinOsa.SetActive(true);
        }

        void ReFreshPanel()
        {
            // Row i shows items[Length-1-i]. With the 8 gold items, row 0 shows id 1008 and row 7
            // shows id 1001, so the catalogue's first entry lands in the last row.
            var items = mGold ? ShopCatalogue.Gold : ShopCatalogue.Diamond;
            mOsa.Fill(items.Length, (go, i) =>
            {
                var item = go.GetComponent<ShopWindowItem>();
                // Rows without a ShopWindowItem are left blank and no error is raised.
                if (item != null) item.SetItemInfo(items[items.Length - 1 - i], i, mGold);
            });
            mOsa.ScrollToEnd();
        }

        public void BeforeHide() { }

        public void OnHide() => Unsubscribe();

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Only the close button has an action here; any other button name just shows a toast.
            if (clicked == "BtnClose") { GetComponent<WindowHost>()?.Hide(); return; }
            Toast.NotInCloneYet(clicked);
        }
    }
}
