/*
 * Fills one shop row from a ShopItem. All optional parts are hidden first, so a row filled again
 * for the other currency keeps nothing from before. Gold rows switch on a position-based effect
 * and show the amount scaled by the session's gold scale. Diamond rows show the raw count. Both
 * pick a sprite by row position and show the fixed disabled label in place of a price.
 */
using Clone.Core.App.Numbers;
using Clone.Runtime.Lobby;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>Port of <c>ShopWindowItem.lua</c>: one price row + Buy button
    /// (disabled — no IAP port yet).</summary>
    [PortOf("ShopWindowItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ShopWindowItem : MonoBehaviour, IClickHandler
    {
        public void SetItemInfo(ShopItem item, int viewIndex, bool gold)
        {
            var host = LuaHost.Of(this);
            // Everything is hidden first, so exactly one of goldComp or diamondComp ends up
            // active, set by the branch below.
            host.Go("officialAdd").SetActive(false);
            host.Go("goldComp").SetActive(false);
            host.Go("diamondComp").SetActive(false);

            foreach (var eff in host.GoArray("effArr"))
                if (eff != null) eff.SetActive(false);
            // A missing click-effect object is allowed here.
            host.Go("btnClickEff")?.SetActive(false);

            string type = gold ? "gold_" : "diamond_";
            if (gold)
            {
                var effArr = host.GoArray("effArr");
                // Effects run in the reverse of row order. viewIndex 0 gives effIndex 7 and
                // viewIndex 7 gives 0, and any index outside effArr gets no effect.
                int effIndex = 8 - viewIndex - 1;                          // 0-based twin of CS `ef = 8 - i`
                if (effIndex >= 0 && effIndex < effArr.Count && effArr[effIndex] != null)
                {
                    effArr[effIndex].SetActive(true);
                    foreach (var img in effArr[effIndex].GetComponentsInChildren<Image>(true))
                        if (img.name.StartsWith("eff_itemImage")) img.enabled = false;  // CS enable = false
                }
                // The scale falls back to 1 without a session. GetDisplayJQ applies it to
                // item.num, and the result is formatted to two decimals with a TMP gold sprite tag
                // added.
                long scale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
                var goldNum = host.Port<GoldTextComponent>("itemNum");
                if (goldNum != null)
                    goldNum.SetText(NumberUtil.Number2stringWithDecimal(
                        NumberUtil.GetDisplayJQ(item.num, scale), 2) + "<sprite name=\"gold\">");
                host.Go("goldComp").SetActive(true);
            }
            else
            {
                var diamondNum = host.Port<DiamondTextComponent>("diamondNum");
                // Diamond counts are not scaled and are only formatted to two decimals.
                diamondNum?.SetText(NumberUtil.Number2stringWithDecimal(item.num, 2));
                host.Go("diamondComp").SetActive(true);
            }

            // The sprite name is the type plus (10 - viewIndex). Gold row 0 gives "gold_10" and
            // row 7 gives "gold_3". Diamond rows 0 to 3 give "diamond_10" to "diamond_7". If the
            // sprite is missing, the prefab's image is kept.
            var img2 = WindowRegistry.FindSprite(type + (10 - viewIndex).ToString());
            var itemImage = host.Obj<Image>("itemImage");
            if (itemImage != null && img2 != null) itemImage.sprite = img2;

            var price = host.Obj<TMP_Text>("buyPrice");
            // The price text never comes from item.price.
            if (price != null) price.text = ShopWindow.DisabledLabel;      // Buy disabled
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Any other button name is ignored, with no toast.
            if (clicked == "BtnBuy") Toast.Show("Shop: disabled (D4, play money)");
        }
    }
}
