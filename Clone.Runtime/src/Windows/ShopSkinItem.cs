/*
 * Renders one skin row and handles its buttons. OnModelAttached resets the row's groups, then
 * looks up the prop config and asks ShopSkinRules.ItemState which groups to show; it fills in the
 * name, rarity sprite, validity days and price and keeps the state in State. Buying checks the
 * wallet's diamonds, confirms with a price built from sprite tags and, when live, hands the item
 * to MgrShopSkinAward. ShopSkinTypeToggle passes its skinType param to the linked ShopSkin panel,
 * and ShopItem is a plain data record.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Clone.Core;
using Clone.Core.App;
using Clone.Core.App.Props;
using Clone.Core.App.Shop;
using Clone.Core.App.Numbers;

namespace Clone.Runtime.Windows
{
    /// <summary>One skin row of the shop; UI objects are found by param name, missing ones are skipped.</summary>
    [PortOf("ShopSkinItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ShopSkinItem : MonoBehaviour, IClickHandler
    {
        SkinConfigItem mInfo;
        ShopSkinItemState mState;

        public SkinConfigItem Info => mInfo;
        /// <summary>Last state computed for this item's config.</summary>
        public ShopSkinItemState State => mState;

        LuaHost Host => LuaHost.Of(this);

        public void OnModelAttached(SkinConfigItem info)
        {
            var h = Host;
            // Groups are reset first, so an object bound again does not keep groups from the
            // previous item.
            RestInfo(h);
            mInfo = info;
            var awardIcon = h.Port<UIPropIcon>("awardIcon");
            awardIcon?.LoadPropIcon((int)info.PropId);
            var propInfo = PropConfig.Get(info.PropId);
            // Without prop config a state is still stored, but the row keeps its reset groups and
            // its name, rarity and time are left untouched.
            if (propInfo == null) { Debug.LogWarning("[Clone shop] no local prop config for the skin (lua/ShopSkinItem.lua:22: Util.Log)"); mState = ShopSkinRules.ItemState(info, null, false, null); return; }
            SetText(h, "propName", propInfo.Name);
            // An activity counts only when the id is nonzero and ActivityNowActive reports it as
            // active.
            var activityActive = info.ActivityId != 0 && ActivityNowActive(info.ActivityId);
            mState = ShopSkinRules.ItemState(info, propInfo, activityActive, selfGrade: 0);
            SetRarity(h, propInfo.Rarity);
            SetTimeText(h, info.ValidateTime);
            // The separate image is loaded only when the state asks for it, on top of the icon
            // already loaded above.
            if (mState.AloneImage) awardIcon?.AloneLoadImage((int)info.PropId);
            Show(h, "priceGpObj", mState.PriceGp);
            Show(h, "goGetGpObj", mState.GoGetGp);
            Show(h, "limitedGpObj", mState.LimitedGp);
            Show(h, "limitedGradeGpObj", mState.LimitedGradeGp);
            if (mState.LimitedGradeGp) SetText(h, "gradeText", Lang.Tr("未达到该段位"));
            // The price text is written only when the state shows the price; otherwise the label
            // keeps its earlier text.
            if (mState.ShowPrice) SetText(h, "priceText", info.Price.ToString(CultureInfo.InvariantCulture));
        }

        static bool ActivityNowActive(long activityId)
        {
            return false;
        }

        void RestInfo(LuaHost h)
        {
            Show(h, "priceGpObj", false);
            Show(h, "goGetGpObj", false);
            Show(h, "btnDetail", false);
            Show(h, "limitedGradeGpObj", false);
            // The limited group is the default shown state until ItemState decides otherwise.
            Show(h, "limitedGpObj", true);
        }

        static void Show(LuaHost h, string param, bool on) { var go = h.Go(param); if (go != null) go.SetActive(on); }
        static void SetText(LuaHost h, string param, string text) { var tmp = h.Obj<TMP_Text>(param); if (tmp != null) tmp.text = text; }

        /// <summary>Looks up the rarity sprite by name; a miss logs and leaves the image hidden.</summary>
        void SetRarity(LuaHost h, long rarity)
        {
            var rarityImage = h.Obj<Image>("rarityImage");
            if (rarityImage == null) return;
            // The image is hidden before the lookup, so a missing sprite leaves it hidden rather
            // than showing an old sprite.
            rarityImage.gameObject.SetActive(false);
            var sprite = WindowRegistry.FindSprite("rarity_" + rarity.ToString(CultureInfo.InvariantCulture));
            if (sprite == null) { Debug.LogWarning($"[Clone shop] no rarity sprite rarity_{rarity} (lua/ShopSkinItem.lua:70: Util.LogError)"); return; }
            rarityImage.sprite = sprite;
            rarityImage.SetNativeSize();
            rarityImage.gameObject.SetActive(true);
        }

        void SetTimeText(LuaHost h, long? seconds)
        {
            var timeText = h.Obj<TMP_Text>("timeText");
            if (timeText == null) return;
            timeText.gameObject.SetActive(false);
            // Without a validity time the label stays hidden.
            if (seconds == null) return;
            // ShopSkinRules.Days turns the seconds into the day count inserted at {1}.
            timeText.text = Lang.Tr("{1}天", ShopSkinRules.Days(seconds.Value));
            timeText.gameObject.SetActive(true);
        }

        /// <summary>
        /// Unlike ReliefWindow, unknown click names are ignored here.
        /// </summary>
        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnBuy": BtnBuy(); break;
                case "BtnGoActivity": BtnGoActivity(); break;
                case "BtnLimited": WindowApi.ShowAlert(Lang.Tr("该皮肤只能通过限时活动获得！敬请期待！")); break;
                case "BtnGradeLimited": BtnGradeLimited(); break;
                case "BtnDetail": BtnDetail(); break;
            }
        }

        void BtnBuy()
        {
            if (mInfo == null) return;
            var have = CloneApp.WalletView != null ? CloneApp.WalletView.Diamond : 0L;
            // For example, 50 diamonds against a price of 80 shows the top-up alert; a missing
            // wallet counts as 0 diamonds.
            if (have < mInfo.Price) { WindowApi.ShowAlert(Lang.Tr("当前钻石不足，请充值！")); return; }
            // The item is captured now, so the confirm callback buys the item that was shown when
            // the button was clicked.
            var info = mInfo;
            var cost = ReverseNumArtToStrDiamond(mInfo.Price);
            WindowApi.ShowAlert(Lang.Tr("是否花费{1}购买？", cost), null, () =>
            {
                // Only a live app sends the purchase; otherwise a toast is shown.
                if (CloneApp.IsLive) MgrShopSkinAward.Get(info);
                else Toast.Show("Shop: disabled (D4, play money)");
            });
        }

        /// <summary>A diamond sprite followed by the price's digits, in reverse order, as sprite tags.</summary>
        public static string ReverseNumArtToStrDiamond(long num)
        {
            // The formatted price is reversed character by character; if it were "12", the result
            // would be the diamond tag, then a "2" tag, then a "1" tag.
            var digits = NumberUtil.Number2stringWithDecimal(num, 2).ToCharArray();
            System.Array.Reverse(digits);
            var sb = new System.Text.StringBuilder("<sprite name=\"diamond\">");
            foreach (var d in digits) sb.Append("<sprite name=\"").Append(d).Append("\">");
            return sb.ToString();
        }

        void BtnGoActivity()
        {
            if (mInfo == null || mInfo.ActivityId == 0) return;
            // The second callback hides the ShopWindow if the current window system has one.
            WindowApi.ShowAlert(Lang.Tr("是否前往活动获得？"), () => { },
                () => { WindowSystem.Current?.Find("ShopWindow")?.Hide(); });
        }

        /// <summary>Rank levels 1..6 name Bronze..Legend; any other level is NoRank.</summary>
        void BtnGradeLimited()
        {
            // A row without a minimum rank shows no alert.
            if (mInfo == null || mInfo.MinRankLevel == null) return;
            string levelText;
            switch (mInfo.MinRankLevel.Value)
            {
                case 1: levelText = "Bronze"; break;
                case 2: levelText = "Silver"; break;
                case 3: levelText = "Gold"; break;
                case 4: levelText = "Master"; break;
                case 5: levelText = "Epic"; break;
                case 6: levelText = "Legend"; break;
                default: levelText = "NoRank"; break;
            }
            // The level name is translated on its own and then inserted at {1} of the unlock text.
            WindowApi.ShowAlert(Lang.Tr("{1}解锁", Lang.Tr(levelText)));
        }

        const long SelfRankGrade = 0;

        void BtnDetail()
        {
            if (mInfo == null) { Debug.LogWarning("[Clone shop] no propInfo id"); return; }
            var propInfo = PropConfig.Get(mInfo.PropId);
            if (propInfo == null) { Debug.LogWarning($"[Clone shop] no propInfo id found: {mInfo.PropId}"); return; }
            // Only warnings are logged; no preview window is opened.
            if (!WindowRegistry.Has("UISkinPreviewWindow")) Debug.LogWarning("[Clone shop] UISkinPreviewWindow has no prefab in the package (lua/ShopSkinItem.lua:153); the button is hidden in the original");
        }
    }

    /// <summary>Skin type toggle: when switched on, refreshes the shop skin panel with its skinType param.</summary>
    [PortOf("ShopSkinTypeToggle.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ShopSkinTypeToggle : UIToggle
    {
        protected override void SetToggle(bool on)
        {
            base.SetToggle(on);
            // Only switching on refreshes; a missing skinType param or missing panel leaves the
            // list as it is.
            if (!on) return;
            var host = LuaHost.Of(this);
            var skinType = host != null ? host.Get("skinType") : null;
            if (skinType == null) return;
            var win = host.Port<ShopSkin>("shopSkinWin");
            if (win != null) win.RefreshData(skinType.intVal);
        }
    }

    /// <summary>Shop item data record.</summary>
    public sealed class ShopItem
    {
        public int id;
        public long num;
        public double price;
        public int extraPercent;
    }
}
