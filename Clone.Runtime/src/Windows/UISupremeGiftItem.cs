/*
 * Renders one level entry in the gift list and handles its claim and shop buttons. UpdateFromModel
 * fills in the background, rebate text, level icon and effect from the level config, and picks
 * which one of the three buttons to show. BtnGet claims the level award from the server, updates
 * the local gift data and the button, and opens the award window, which refreshes the gift window
 * page when it closes. Nothing happens until the host has both bgImge and btnGetObj bound.
 */
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Numbers;
using Clone.Core.App.SupremeGift;
using Clone.Runtime.Lobby;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Clone.Runtime.Windows
{
    [PortOf("UISupremeGiftItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISupremeGiftItem : MonoBehaviour, IClickHandler
    {
        private LuaHost mHost;
        private LuaHost Host => mHost != null ? mHost : (mHost = LuaHost.Of(this));
        private bool Bound => Host.Get("bgImge") != null && Host.Go("btnGetObj") != null;

        private int mLevel;
        /// <summary>
        /// Stays 0 until UpdateFromModel runs; BtnGet sends this value.
        /// </summary>
        public int Level => mLevel;

        public void UpdateFromModel(SupremeGiftLevel data)
        {
            if (!Bound || data == null) return;
            List<GameObject> effs = Host.GoArray("effList");
            foreach (GameObject eff in effs) if (eff != null) eff.SetActive(false);
            SupremeGiftData gift = DataCenterSupremeGift.Data;
            List<Object> sprites = Host.Get("sprites")?.arr;
            Image image = Host.Obj<Image>("bgImge");
            // DisplayGear is 1-based for both the background sprite and the effect, so gear 2 uses
            // entry 1.
            int gear = data.DisplayGear;
            if (image != null && sprites != null && gear - 1 >= 0 && gear - 1 < sprites.Count)
                image.sprite = sprites[gear - 1] as Sprite;
            long scale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
            TMP_Text jqText = Host.Obj<TMP_Text>("txtJQ");
            if (jqText != null) jqText.text = NumberUtil.GetCommaString(NumberUtil.GetDisplayJQ(data.LevelRebate, scale));
            // All three buttons are hidden first, so exactly one is shown below.
            Active("btnGetObj", false); Active("btnRechargeObj", false); Active("btnGreyRechargeObj", false);
            mLevel = data.Level;
            Image levelImg = Host.Obj<Image>("levelImg");
            // Icon names are offset by one, so level 2 looks up zp_djtb3. A missing sprite leaves
            // the current image in place.
            Sprite sp = WindowRegistry.FindSprite("zp_djtb" + (mLevel + 1).ToString(CultureInfo.InvariantCulture));
            if (levelImg != null && sp != null) levelImg.sprite = sp;
            if (gear - 1 >= 0 && gear - 1 < effs.Count && effs[gear - 1] != null) effs[gear - 1].SetActive(true);
            // A reached, unclaimed level shows the claim button; a reached, claimed level shows
            // the grey button; a level not yet reached shows the recharge button.
            if (gift.GetCurLevel() >= data.Level)
            {
                if (!data.Gain) Active("btnGetObj", true);
                else Active("btnGreyRechargeObj", true);
            }
            else Active("btnRechargeObj", true);
        }

        private void Active(string param, bool on) { GameObject go = Host.Go(param); if (go != null) go.SetActive(on); }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (!Bound) return;
            switch (clicked)
            {
                case "BtnGet": BtnGet(); break;
                case "BtnRecharge": WindowLaunchers.Shop(); break;
            }
        }

        private void BtnGet()
        {
            JObject json;
            using (var _silent = AccountJQ.Silent())
            {
                json = CloneApp.Send("supremeGift/gainLevelAward.do", new System.Collections.Generic.Dictionary<string, string>() { ["level"] = mLevel.ToString(CultureInfo.InvariantCulture) });
                EngagementClaims.AfterClaim(json);
            }
            // A missing reply or a nonzero return code is reported through HttpResult.Ok and no
            // state changes.
            if (json == null || CloneApp.Ret(json) != 0) { HttpResult.Ok(json); return; }
            JObject data = json["data"] as JObject;
            int level = (int?)data?["gainLevel"] ?? 0;
            long awardJq = (long?)data?["awardJQ"] ?? 0;
            // A reply for another level is ignored, leaving the buttons and data as they were.
            if (level != mLevel) return;
            Active("btnGetObj", false); Active("btnRechargeObj", false); Active("btnGreyRechargeObj", true);
            SupremeGiftData gift = DataCenterSupremeGift.Data;
            // Both data updates run before the award window opens, so the gift window refresh on
            // close sees the claimed level.
            gift.ReduceUnCollectedLevel(level);
            gift.GainLevelAward(mLevel);
            GetAwardWindow.ShowAsync(win => win.SetInfo(new long[] { 0 }, new long[] { awardJq }, () => {
                Clone.Core.App.Windows.BaseWindow window = WindowSystem.Current?.UI.FindWindow("UISupremeGiftWindow");
                (window?.View as WindowHost)?.GetComponent<UISupremeGiftWindow>()?.SetPage();
            }), awardJq);
        }
    }

}
