/*
 * Shows one row of the recent-recipients list. UpdateFromModel reads the prop id of the last give.
 * That id decides which of three info groups (gold, phone card, diamond) is visible and which text
 * component shows the amount; the recipient uid is then stored. Clicking BtnOpenGiveWindow uses
 * the same id to pick a setup window. It first checks that the player holds enough of that item,
 * and gold also goes through GoldGiveSetupRule.CheckGold. The window then opens with the uid
 * delivered through UIGoldGiveSetupWindow.SetInfo.
 */
using System.Collections.Generic;
using Clone.Core.App.GoldGive;
using Clone.Core.App.Numbers;
using Clone.Runtime.Lobby;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>最近赠送玩家列表里的一行（UIGoldGiveToPlayerItem.lua）。
    /// 显示最近一次赠送的道具与数量，并打开对应的赠送设置窗口。</summary>
    [PortOf("UIGoldGiveToPlayerItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIGoldGiveToPlayerItem : MonoBehaviour, IClickHandler
    {
        private const int PropGold = 0;
        private const int PropDiamond = 1;
        /// <summary>
        /// These ids are compared against giveInfo.propId to choose the group, the text and the
        /// setup window.
        /// </summary>
        private const int PropPhoneCard = 7000;

        private List<GameObject> goGoldInfos;
        private List<GameObject> goPhoneInfos;
        private List<GameObject> goDiamondInfos;
        private GoldTextComponent txtLastGiveNum;
        private PhoneTextComponent txtLastGivePhoneNum;
        private DiamondTextComponent txtLastGiveDiamondNum;
        private UIGoldGiveToPlayerItemInfo baseInfo;

        private long mUid;
        /// <summary>
        /// -1 matches none of the three ids, so a click before UpdateFromModel opens nothing.
        /// </summary>
        private int mIsType = -1;
        public long Uid { get { return mUid; } }
        public int PropType { get { return mIsType; } }

        private bool mInit;
        private void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            LuaHost host = LuaHost.Of(this);
            goGoldInfos = host.GoArray("goGoldInfos");
            goPhoneInfos = host.GoArray("goPhoneInfos");
            goDiamondInfos = host.GoArray("goDiamondInfos");
            txtLastGiveNum = host.Port<GoldTextComponent>("txtLastGiveNum");
            txtLastGivePhoneNum = host.Port<PhoneTextComponent>("txtLastGivePhoneNum");
            txtLastGiveDiamondNum = host.Port<DiamondTextComponent>("txtLastGiveDiamondNum");
            baseInfo = host.Port<UIGoldGiveToPlayerItemInfo>("baseInfo");
        }

        private static void SetActive(List<GameObject> gos, bool active)
        {
            foreach (GameObject go in gos) if (go != null) go.SetActive(active);
        }

        /// <summary>Lua UpdateInfo：按道具类型显示对应的一组信息（金币 / 话费 / 钻石），
        /// 再由对应 TextComponent 显示最近一次赠送的数量。</summary>
        public void UpdateFromModel(GoldGivePlayerInfo d)
        {
            EnsureInit();
            mIsType = d.giveInfo.propId;
            // Each group is shown only on an exact id match; an unknown id hides all three groups
            // and writes no amount.
            SetActive(goPhoneInfos, mIsType == PropPhoneCard);
            SetActive(goGoldInfos, mIsType == PropGold);
            SetActive(goDiamondInfos, mIsType == PropDiamond);

            if (mIsType == PropGold) txtLastGiveNum?.SetNum(d.giveInfo.JQNum, false);
            else if (mIsType == PropPhoneCard) txtLastGivePhoneNum?.SetNum(d.giveInfo.JQNum, false);
            else if (mIsType == PropDiamond) txtLastGiveDiamondNum?.SetNum(d.giveInfo.JQNum, false);

            baseInfo?.SetBasicInfo(d.basicInfo);
            // A missing userId becomes 0.
            mUid = d.basicInfo.userId ?? 0L;
        }

        private void BtnOpenGiveWindow()
        {
            if (mIsType == PropGold) { ShowGoldSetupWindow(); return; }
            if (mIsType == PropPhoneCard) { ShowPhoneSetupWindow(); return; }
            if (mIsType == PropDiamond) { ShowDiamondSetupWindow(); }
        }

        private void ShowPhoneSetupWindow()
        {
            // The held amount is compared with the configured single-give amount; for example, 3
            // cards with a single amount of 5 shows a tip and opens nothing.
            long phoneCardNum = BagWindowData.GetPhoneCardNum();
            long singleNum = DataCenterGoldGive.Get().GetGivePhoneSingleNum();
            if (phoneCardNum < singleNum)
            {
                WindowApi.ShowTips(Lang.Tr("话费券不足"), 2);
                return;
            }
            ShowSetup("UIPhoneGiveSetupWindow", "119 UIPhoneGiveSetupWindow");
        }

        private void ShowDiamondSetupWindow()
        {
            // With no wallet view, the diamond count is treated as zero, so the check passes only
            // when the single amount is zero or less.
            long diamondNum = CloneApp.WalletView != null ? CloneApp.WalletView.Diamond : 0L;
            long singleNum = DataCenterGoldGive.Get().GetGiveDiamondSingleNum();
            if (diamondNum < singleNum)
            {
                WindowApi.ShowTips(Lang.Tr("您的钻石不足"), 2);
                return;
            }
            ShowSetup("UIDiamondGiveSetupWindow", "091 UIDiamondGiveSetupWindow");
        }

        private void ShowGoldSetupWindow()
        {
            if (!CheckGold()) return;
            ShowSetup("UIGoldGiveSetupWindow", "106 UIGoldGiveSetupWindow");
        }

        /// <summary>打开赠送设置窗口，显示后经 <see cref="UIGoldGiveSetupWindow.SetInfo"/> 传入对方 uid。</summary>
        private void ShowSetup(string windowName, string label)
        {
            WindowSystem ws = WindowSystem.Current;
            if (ws == null || !WindowRegistry.Has(windowName))
            {
                Toast.NotInCloneYet(label);
                return;
            }
            // The uid is copied into a local, so the callback uses the value from click time even
            // if this row is updated before the window is shown.
            long uid = mUid;
            ws.UI.ShowWindow(windowName, w =>
            {
                WindowHost host = w.View as WindowHost;
                // GetComponent also matches subclasses, so the phone and diamond windows receive
                // the uid only if their host carries UIGoldGiveSetupWindow or a type derived from
                // it.
                host?.GetComponent<UIGoldGiveSetupWindow>()?.SetInfo(uid);
            });
        }

        /// <summary>Lua CheckGold+CheckAccounting，返回是否允许打开赠送窗口。</summary>
        private bool CheckGold()
        {
            // The rule receives the config, the account and a predicate telling whether AllJq is
            // below a needed amount; the result's Check chooses the message and NeedJq carries
            // that amount.
            GoldGiveCheckResult check = GoldGiveSetupRule.CheckGold(DataCenterVip.Config, GoldGiveAccount.Instance,
                need => GoldGiveAccount.Instance.AllJq < need);
            switch (check.Check)
            {
                case GoldGiveCheck.DayLimit:
                    // Reaching the daily limit shows a close alert rather than a timed tip.
                    WindowApi.ShowCloseAlert(Lang.Tr("今日金币给予已达上限，请明天再来！"), null, null);
                    return false;
                case GoldGiveCheck.SafeGoldTip:
                    GoldGiveAccount.CheckSafeJQ(check.NeedJq);
                    return false;
                case GoldGiveCheck.NotEnoughGold:
                    string jqTxt = NumberUtil.Number2stringWithDecimal(GoldGiveAccount.Display(check.NeedJq));
                    // NeedJq is converted through Display and formatted before it fills the {1}
                    // placeholder in the message.
                    WindowApi.ShowTips(Lang.Tr("当前金币小于{1}，无法给予", new object[] { jqTxt }), 2);
                    return false;
                default: return true;
            }
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnOpenGiveWindow") BtnOpenGiveWindow();
            else Toast.NotInCloneYet(clicked);
        }
    }
}
