using UnityEngine;
using UnityEngine.UI;
using Clone.Runtime;

/*
 * 排行榜行的共用基础。子类只各自决定"怎么取数据"，这里统一做显示。
 *
 * 数据形状（SetItemInfo）：
 *
 *   info = { userId, userName, iconUrl, sexType, declaration,
 *            headFrameId, JQNum, rank }
 *
 * 显示规则：
 *   1. rowUserId = info.userId
 *   2. userName = (CloneApp.Session and CloneApp.Session.OpenNewGameJQRank)
 *                 ? RankTools.secretName(info.userName) or ""
 *                 : info.userName
 *   3. SetRankNum(rankNum, mgr):
 *        rankNum ~= 0 -> 显示 rank
 *        total <= 0 -> "-"
 *        else myJQ <= 0 and rankType ~= 1 -> "-"
 *        else 最多显示 "99+"
 *   4. SetProgress(info, mgr):
 *        rank1JQ == 0 -> inf
 *        progress = max(JQNum / rank1JQ, 0.08)
 *   5. SetState(state): 隐藏/显示名字、声明、进度，并根据 isGold 关闭另一侧显示。
 */
namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Unity base for queue/JQ rank rows. Subclasses only decide which data
    /// list they feed in; this component owns the shared display rules.
    /// </summary>
    [RequireComponent(typeof(LuaHost))]
    public abstract class UINewRankWindowItemBase : RankItemBase
    {
        /// <summary>
        /// Floor for the fill amount, so a row with little or no JQ still shows a short bar instead
        /// of an empty one.
        /// </summary>
        private const float MinProgressValue = 0.08f;

        /// <summary>
        /// A missing userId becomes 0, and a missing sexType or headFrameId falls back to 1 or 0,
        /// so a sparse row still renders.
        /// </summary>
        public override void SetItemInfo(Newtonsoft.Json.Linq.JObject info, int rankNum, RankData mgr)
        {
            rowUserId = (long?)info["userId"] ?? 0;


            LuaHost host = LuaHost.Of(this);

            // New-game rank hides the real nickname unless the build/config
            // explicitly opts out.
            host.Obj<TMPro.TMP_Text>("txtName").text = (CloneApp.Session != null
                && CloneApp.Session.OpenNewGameJQRank)
                ? Clone.Core.App.Windows.RankNameRule.SecretName((string)info["userName"]) ?? ""
                : (string)info["userName"];

            // Rank text comes before the avatar and declaration, and it returns early only when
            // the txtRankNum label is missing.
            SetRankNum(host, rankNum, mgr);

            WindowArt.SetAvatar(host.Go("avatar"), (string)info["iconUrl"],
                (int?)info["sexType"] ?? 1, (int?)info["headFrameId"] ?? 0);
            SetDeclaration(host, (string)info["declaration"]);
        }

        /// <summary>Lua: rankNum==0 用「rank」缺失时的兜底规则 (99+ / -).</summary>
        private void SetRankNum(LuaHost host, int rankNum, RankData mgr)
        {
            TMPro.TMP_Text num = host.Obj<TMPro.TMP_Text>("txtRankNum");
            if (num == null) return;

            // A nonzero rankNum is shown as-is in invariant culture, so digits never pick up
            // locale grouping.
            if (rankNum != 0)
            {
                num.text = rankNum.ToString(
                    System.Globalization.CultureInfo.InvariantCulture);
                return;
            }

            int total = mgr.total;
            // With no entries, or with no own JQ on any board whose rankType is not 1, the rank
            // shows "-".
            if (total <= 0 || (mgr.myJQ <= 0L && mgr.rankType != 1))
            {
                num.text = "-";
                return;
            }

            // The count is capped at 99 before the plus sign, so 42 shows "42+" and 350 shows
            // "99+".
            num.text = (total > 99 ? 99 : total) + "+";
        }

        private void SetDeclaration(LuaHost host, string declaration)
        {
            GameObject d = host.Go("declaration");
            if (d == null) return;
            // Visibility follows the global description switch; the text is set even while hidden.
            d.SetActive(UIRankWindow.CheckDescription());
            TMPro.TMP_Text desc = d.GetComponent<LuaHost>()?
                .Obj<TMPro.TMP_Text>("txtNormal");
            if (desc != null) desc.text = declaration ?? "";
        }

        /// <summary>
        /// Lua InitInfo: 进度条最小值 0.08 —— 保证名次低的人也有一小截长度,
        /// 不至于完全空着。
        /// </summary>
        protected static float MinProgress(float realValue)
        {
            return Mathf.Max(realValue, MinProgressValue);
        }

        /// <summary>
        /// Fill is JQNum over rank1JQ, clamped below by 0.08. For example, 300 over 1200 gives
        /// 0.25, and 50 over 1200 gives 0.08.
        /// </summary>
        protected static void SetProgress(LuaHost host, Newtonsoft.Json.Linq.JObject info, RankData mgr)
        {
            // rank1JQ==0 时按无穷大处理，进度落到最小值。
            double rank1 = mgr.rank1JQ == 0 ? double.PositiveInfinity
                                            : (double)mgr.rank1JQ;
            Image progress = host.Obj<Image>("imgProgress");
            if (progress != null)
                progress.fillAmount = MinProgress((float)((long)info["JQNum"] / rank1));
        }

        /// <summary>
        /// Lua: UINewRankWindowItemBase:SetState。
        /// 把名字/声明/金额/进度作为同一组状态切换。
        /// </summary>
        public override void SetState(bool state)
        {
            LuaHost host = LuaHost.Of(this);
            host.Obj<TMPro.TMP_Text>("txtName")?.gameObject.SetActive(state);
            host.Go("declaration")?.SetActive(state);

            // 金额和进度各取自己的父节点
            GameObject goldObj = host.Obj<TMPro.TMP_Text>("goldNum")
                ?.transform.parent.gameObject;
            GameObject progObj = host.Obj<Image>("imgProgress")
                ?.transform.parent.gameObject;
            // Both gold and progress first follow state, then the override below hides whichever
            // one does not match isGold.
            if (goldObj != null) goldObj.SetActive(state);
            if (progObj != null) progObj.SetActive(state);

            // 只显示当前榜单类型对应的那一种进度/金额。
            if (host.Bool("isGold"))
            {
                if (progObj != null) progObj.SetActive(false);
            }
            else
            {
                if (goldObj != null) goldObj.SetActive(false);
            }
        }
    }
}
