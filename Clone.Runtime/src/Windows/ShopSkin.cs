/*
 * Builds the skin shop list and sends skin purchases. While enabled, ShopSkin listens for
 * ShopSkinData.OnGetEvent. GetData either requests the config when none is cached, or filters the
 * cached rows, fills the CloneListView and keeps the shown rows in Shown. MgrShopSkinAward allows
 * one purchase at a time: it shows a block window, sends shop/buyProp.do a frame later and, on a
 * successful buy, applies the reply to the live account and raises OnGet.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Clone.Core;
using Clone.Core.App;
using Clone.Core.App.Backend;
using Clone.Core.App.Props;
using Clone.Core.App.Shop;

namespace Clone.Runtime.Windows
{
    /// <summary>Fills the skin list with ShopSkinItem rows for the chosen skin type.</summary>
    [PortOf("ShopSkin.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ShopSkin : MonoBehaviour
    {
        /// <summary>
        /// The value is -1 until a type toggle calls RefreshData.
        /// </summary>
        int mShopSkinType = -1;
        CloneListView mOsa;
        readonly List<SkinConfigItem> mShown = new List<SkinConfigItem>();

        /// <summary>Panel contents in list row order.</summary>
        public IReadOnlyList<SkinConfigItem> Shown => mShown;
        /// <summary>Currently showing type filter.</summary>
        public int ShopSkinType => mShopSkinType;
        public CloneListView Osa
        {
            get
            {
                // The list view is looked up once and then cached.
                if (mOsa == null) mOsa = LuaHost.Of(this).Obj<CloneListView>("OSA");
                return mOsa;
            }
        }

        /// <summary>
        /// Only an enabled panel reacts to a config answer; disabling it unsubscribes.
        /// </summary>
        void OnEnable() => ShopSkinData.OnGetEvent += GetData;
        void OnDisable() => ShopSkinData.OnGetEvent -= GetData;

        public void RefreshData(int type) { mShopSkinType = type; GetData(); }

        public void GetData()
        {
            var config = ShopSkinData.Config;
            // An empty cache triggers a request and returns; the list is filled later, when
            // OnGetEvent calls GetData again.
            if (config == null || config.Count <= 0) { ShopSkinData.Get(); return; }
            // The shared config is copied, so filtering never changes what other panels read.
            var ready = new List<SkinConfigItem>(config);
            foreach (var c in ready)
                if (PropConfig.Get(c.PropId) == null) Debug.LogWarning($"[Clone shop] no local config for the skin prop {c.PropId} (lua/ShopSkin.lua:55: Util.LogErrFmt)");
            // Rows whose prop has no local config are logged above and dropped here.
            ReFreshPanel(ShopSkinRules.DropUnknown(ready, PropConfig.Get));
        }

        void ReFreshPanel(List<SkinConfigItem> ready)
        {
            var panel = ShopSkinRules.Panel(ready, mShopSkinType, PropConfig.Get);
            mShown.Clear();
            mShown.AddRange(panel);
            // Each row's ShopSkinItem, searched including inactive children, is bound to the panel
            // entry at its index.
            Osa.Fill(panel.Count, (go, i) => go.GetComponentInChildren<ShopSkinItem>(true)?.OnModelAttached(panel[i]));
        }
    }

    /// <summary>Sends a skin purchase request and applies the answer to the account.</summary>
    public static class MgrShopSkinAward
    {
        static bool sRequesting;
        public static event Action OnGet;
        /// <summary>
        /// Resetting on subsystem registration keeps the guard, the handlers and the counter from
        /// surviving a play session when domain reload is off.
        /// </summary>
        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.SubsystemRegistration)]
        static void ResetStatics() { sRequesting = false; OnGet = null; Buys = 0; }

        /// <summary>Purchase requests sent this run.</summary>
        public static int Buys { get; private set; }

        public static bool Get(SkinConfigItem data)
        {
            // Returns false, sending nothing, for null data or while a purchase is in flight.
            if (data == null || sRequesting) return false;
            sRequesting = true;
            Buys++;
            WindowApi.ShowBlockWindow();
            CloneRunner.Run(Answer(data));
            return true;
        }

        static System.Collections.IEnumerator Answer(SkinConfigItem data)
        {
            // The send waits one frame after the block window is shown.
            yield return null;
            var r = CloneApp.Send("shop/buyProp.do", QueryOf(ShopBuyRules.Buy(data.PropId)), true);
            WindowApi.HideBlockWindow();
            // The guard is cleared before the reply is classified, so a failed buy still allows
            // the next one.
            sRequesting = false;
            var result = ShopBuyRules.Classify(LiveAccount.ReplyOf(r));
            CloneApp.Note($"056 shop/buyProp.do propId {data.PropId} -> {(r == null ? "no answer" : "ret " + CloneApp.Ret(r))}");
            // A reply that is not a purchase goes to HttpResult.Ok, and diamonds are refetched
            // only when the classification asks for it.
            if (!result.Bought) { HttpResult.Ok(r); if (result.RefreshDiamonds) LiveAccount.RefreshFromServer(); yield break; }
            // The price is applied locally from the reply first; the server refresh follows.
            LiveAccount.Apply(ShopBuyRules.AfterBuy(LiveAccount.Current(), data.Price, LiveAccount.ReplyOf(r)));
            LiveAccount.RefreshFromServer();
            GetAwardWindow.ShowAsync(w => w.SimpleSetInfo(data.PropId, 1));
            OnGet?.Invoke();
        }

        static Dictionary<string, string> QueryOf(HttpRequest r)
        {
            var q = new Dictionary<string, string>();
            foreach (var kv in r.Query) q[kv.Key] = kv.Value;
            return q;
        }
    }
}
