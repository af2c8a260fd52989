/*
 * Holds the rank window and the shared row logic for leaderboard entries.
 * UIRankWindow.CheckDescription reads session settings to decide whether the declaration column
 * shows, and both the window title and every row call it. UIRankWindowItemBase.SetItemInfo fills
 * the name, avatar and declaration, and SetRankNum picks either a rank number or a crown and a
 * four-colour theme. The in-game subclasses add alpha, avatar and effect toggling, and the leaf
 * rows set their own value (a gold amount or a progress bar) before calling into the base.
 */
#nullable disable
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Clone.Runtime;
using Clone.Runtime.Lobby;


namespace Clone.Runtime.Windows
{
    /// <summary>Port of <c>LuaPackage/UI/UIRankWindow.lua</c>.</summary>
    [PortOf("UIRankWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRankWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        /// <summary>
        /// Opens the registered rank window if a window system is running. Otherwise it shows a
        /// not-available toast.
        /// </summary>
        public static void ShowGold()
        {
            var ws = WindowSystem.Current;
            if (ws != null && WindowRegistry.Has("UIRankWindow"))
            { ws.Show("UIRankWindow"); return; }
            Toast.NotInCloneYet("123 UIRankWindow");
        }

        /// <summary>Port of UIRankWindow.CheckDescription — show the
        /// declaration column when declarations are enabled and the new
        /// game rank is off.</summary>
        public static bool CheckDescription()
        {
            // A missing session, login data or "openDeclaration" key gives a null bool, and
            // GetValueOrDefault turns that into false. The column is hidden whenever
            // OpenNewGameJQRank is true.
            return ((bool?)CloneApp.Session?.GameLogin?["gameControlParams"]?["openDeclaration"])
                       .GetValueOrDefault()
                && CloneApp.Session?.OpenNewGameJQRank != true;
        }

        public void BeforeShow(){}

        public void OnShow()
        {
            // Only the title's visibility follows CheckDescription. Each row checks it again in
            // SetDeclaration.
            var th = LuaHost.Of(this).Go("declarationTitle");
            if (th != null)
                th.SetActive(CheckDescription());
        }

        public void BeforeHide(){}
        public void OnHide(){}

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Any other button name only shows the not-available toast.
            if (clicked == "BtnClose")
            { GetComponent<WindowHost>()?.Hide(); return; }
            Toast.NotInCloneYet(clicked);
        }
    }

    /// <summary>
    /// Port of <c>UIRankWindowItemBase.lua</c> — shared rank row.
    /// </summary>
    public abstract class UIRankWindowItemBase : RankItemBase
    {
        /// <summary>
        /// The smallest fill amount a progress bar shows, so a very small value still shows a
        /// visible sliver.
        /// </summary>
        const float MinProgressValue = 0.08f;

        public override void SetItemInfo(JObject info, int rankNum, RankData mgr)
        {
            // A missing userId is stored as 0.
            rowUserId = (long?)info["userId"] ?? 0;

            var host = LuaHost.Of(this);
            var txtName = host.Obj<TMP_Text>("txtName");
            if (txtName != null)
                txtName.text = (string)info["userName"];

            // Compares against the session user ID. A row with no userId gives null, which never
            // equals it.
            var isMyRank = CloneApp.Session != null
                           && (long?)info["userId"] == CloneApp.Session.UserId;
            SetRankNum(host, rankNum, isMyRank, mgr);

            var avatar = host.Go("avatar");
            WindowArt.SetAvatar(avatar, (string)info["iconUrl"],
                (int?)info["sexType"] ?? 1, (int?)info["headFrameId"] ?? 0);
            SetDeclaration(host, (string)info["declaration"]);
        }

        /// <summary>
        /// Ranks above 3, and rank 0, show a number text and hide the crown objects. Ranks 1 to 3
        /// clear the text and show only the crown at index rank-1. For example, rank 2 turns on
        /// crowns[1] and crownsBg[1] and turns the others off. Each branch then applies its own
        /// colour set through Colors.
        /// </summary>
        void SetRankNum(LuaHost host, int rankNum, bool isMe, RankData mgr)
        {
            var crownImgsObj = host.Go("crownImgsObj");
            var crownImgsBGObj = host.Go("crownImgsBGObj");
            var txtRankNum = host.Obj<TMP_Text>("txtRankNum");
            if (rankNum > 3 || rankNum == 0)
            {
                crownImgsObj?.SetActive(false);
                crownImgsBGObj?.SetActive(false);
                if (txtRankNum != null)
                    txtRankNum.text = rankNum == 0
                        ? MyRankNumText(mgr)
                        : rankNum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                // The player's own row and rank 0 share one colour set, and other plain ranks use
                // another.
                if (isMe || rankNum == 0)
                    Colors(host, 0xD89F53, 0xF3C686, 0xB84A30, 0xB15E1F);
                else
                    Colors(host, 0xFBC99D, 0xFFF6EA, 0xC34426, 0xB47756);
                return;
            }
            if (txtRankNum != null)
                txtRankNum.text = "";

            var crowns = host.GoArray("crownImgs");
            var crownsBg = host.GoArray("crownImgsBg");
            for (int i = 1; i <= 3; i++)
            {
                if (i - 1 < crowns.Count && crowns[i - 1] != null)
                    crowns[i - 1].SetActive(rankNum == i);
                if (i - 1 < crownsBg.Count && crownsBg[i - 1] != null)
                    crownsBg[i - 1].SetActive(rankNum == i);
            }
            if (rankNum == 1) Colors(host, 0xF08942, 0xFFD097, 0xAF1119, 0xC04312);
            else if (rankNum == 2) Colors(host, 0xB6B8DA, 0xE3E5FF, 0x594E9A, 0x6054AC);
            else Colors(host, 0xABCCDC, 0xE1F3FB, 0x1D6489, 0x216B91);

            crownImgsBGObj?.SetActive(true);
            crownImgsObj?.SetActive(true);
        }

        /// <summary>
        /// The line colours are applied only when both line images exist. All TMP texts under
        /// "declaration", including inactive ones, get the declaration colour.
        /// </summary>
        static void Colors(LuaHost host, int left, int right, int name,
            int declaration)
        {
            var lLine = host.Obj<Image>("leftLineChange");
            var rLine = host.Obj<Image>("rightLineChange");
            if (lLine != null && rLine != null)
            {
                lLine.color = Hex(left);
                rLine.color = Hex(right);
            }
            var txtName = host.Obj<TMP_Text>("txtName");
            if (txtName != null) txtName.color = Hex(name);
            var decl = host.Go("declaration");
            if (decl != null)
                foreach (var decl_text in decl.GetComponentsInChildren<TMP_Text>(true))
                    decl_text.color = Hex(declaration);
        }

        /// <summary>
        /// Splits a 0xRRGGBB integer into opaque channels. For example, 0x123456 gives r = 18/255,
        /// g = 52/255 and b = 86/255, with alpha 1.
        /// </summary>
        static Color Hex(int c) => new Color(
            ((c & 0xFF0000) >> 16) / 255f, ((c & 0xFF00) >> 8) / 255f,
            (c & 0xFF) / 255f, 1f);

        /// <summary>
        /// The declaration object and its divider line follow CheckDescription. An empty or null
        /// declaration leaves the old text in place.
        /// </summary>
        static void SetDeclaration(LuaHost host, string declaration)
        {
            var decl = host.Go("declaration");
            if (decl == null)
                return;
            bool show = UIRankWindow.CheckDescription();
            decl.SetActive(show);
            host.Go("declarationLine")?.SetActive(show);
            if (!show)
                return;
            var txt = decl.GetComponent<LuaHost>()?.Obj<TMP_Text>("txtNormal");
            if (txt != null && !string.IsNullOrEmpty(declaration))
                txt.text = declaration;
        }

        /// <summary>
        /// A total of zero or less gives "-". A non-positive myJQ also gives "-", except on rank
        /// type 1. Otherwise the text is the total followed by "+", so a total of 100 gives "100+".
        /// </summary>
        static string MyRankNumText(RankData mgr)
        {
            if (mgr.total <= 0)
                return "-";
            if (mgr.myJQ <= 0 && mgr.rankType != 1)
                return "-";
            return mgr.total + "+";
        }

        protected static float MinProgress(float realValue) =>
            Mathf.Max(realValue, MinProgressValue);

        /// <summary>
        /// Fill is the row's JQNum divided by rank1JQ, clamped from below. JQNum 500 against 1000
        /// gives 0.5. A rank1JQ of 0 divides by infinity, which gives 0, so the bar shows the 0.08
        /// minimum.
        /// </summary>
        protected static void SetProgress(LuaHost host, JObject info, RankData mgr)
        {
            var rank1 = mgr.rank1JQ == 0
                ? double.PositiveInfinity
                : (double)mgr.rank1JQ;
            var imgProgress = host.Obj<Image>("imgProgress");
            if (imgProgress != null)
                imgProgress.fillAmount = MinProgress(
                    (float)((long)info["JQNum"] / rank1));
        }
    }

    public abstract class UIRankWindowItemInGame : UIRankWindowItemBase
    {
        public override void SetItemInfo(JObject info, int rankNum, RankData mgr)
        {
            base.SetItemInfo(info, rankNum, mgr);
            var host = LuaHost.Of(this);
            var canvasGp = host.Obj<CanvasGroup>("canvasGp");
            // Alpha and avatar visibility are reset every time because row objects are reused by
            // the list.
            if (canvasGp != null) canvasGp.alpha = 1;
            host.Go("avatar")?.SetActive(true);
            var effSG = host.Go("effSG");
            if (effSG != null)
                effSG.SetActive(rankNum >= 1 && rankNum <= 3);
        }
    }

    /// <summary>Port of <c>UIRankWindowGoldItemInGame.lua</c>.</summary>
    [PortOf("UIRankWindowGoldItemInGame.lua")]
    public class UIRankWindowGoldItemInGame : UIRankWindowItemInGame
    {
        public override void SetItemInfo(JObject info, int rankNum, RankData mgr)
        {
            // The gold amount is written before the shared fill. A missing "JQNum" makes the long
            // cast throw before the base fill runs.
            LuaHost.Of(this).Port<GoldTextComponent>("goldNum")?
                .SetNum((long)info["JQNum"], false);
            base.SetItemInfo(info, rankNum, mgr);
        }
    }

    /// <summary>Port of <c>UIRankWindowCZItemInGame.lua</c>.</summary>
    [PortOf("UIRankWindowCZItemInGame.lua")]
    public class UIRankWindowCZItemInGame : UIRankWindowItemInGame
    {
        public override void SetItemInfo(JObject info, int rankNum, RankData mgr)
        {
            SetProgress(LuaHost.Of(this), info, mgr);
            base.SetItemInfo(info, rankNum, mgr);
        }
    }

    /// <summary>Port of <c>UIRankWindowGiveItemInGame.lua</c>.</summary>
    [PortOf("UIRankWindowGiveItemInGame.lua")]
    public class UIRankWindowGiveItemInGame : UIRankWindowItemInGame
    {
        public override void SetItemInfo(JObject info, int rankNum, RankData mgr)
        {
            SetProgress(LuaHost.Of(this), info, mgr);
            base.SetItemInfo(info, rankNum, mgr);
        }
    }
}
