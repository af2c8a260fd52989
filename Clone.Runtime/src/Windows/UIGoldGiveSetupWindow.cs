/*
 * Lets the player choose an amount of gold to give to another player. SetInfo stores the target
 * uid. OnShow writes the nickname and ID, then RefreshInfo asks GoldGiveSetupRule for the step,
 * the window maximum and the initial amount, sets the slider range, and shows the limits and tax
 * rates. Slider drags, the +/- buttons, Max and the quick buttons all change the slider value. The
 * slider's callback runs SetGiveNum, which updates mCurrencyNum, the amount text and the +/-
 * button states. BtnGive hides this window and opens the confirm window with the uid and the
 * amount.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.GoldGive;
using Clone.Core.App.Numbers;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Runtime.Lobby;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>金币赠送设置（UIGoldGiveSetupWindow.lua）。确认赠送时通过静态 <see cref="ShowConfirm"/>
    /// 打开 UIGoldGiveConfirmWindow，并经 <see cref="IGoldGiveConfirm"/> 传入赠送信息。
    /// </summary>
    [PortOf("UIGoldGiveSetupWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIGoldGiveSetupWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "UIGoldGiveSetupWindow";
        public const string ConfirmWindowName = "UIGoldGiveConfirmWindow";

        // 字段在 EnsureInit 集中初始化
        protected LuaHost mHost;
        protected CurrencyTextComponent txtCurrencyNum;
        protected UIGoldGiveSlider slider;
        private TMP_Text txtBtnNumAdd1, txtBtnNumAdd2;
        private TMP_Text txtBtnNumMinus1, txtBtnNumMinus2;
        private TMP_Text txtId, txtName, txtCanGive, txtTodayGiven, txtOriginTax, txtNowTax;
        private GameObject goBtnAdd, goBtnMinus, goBtnDisabledAdd, goBtnDisabledMinus;
        private GameObject goOriginTax;
        private List<GameObject> txtSetBtn;

        /// <summary>GoldGiveSetupRule 产出的步长 / 本窗口上限（Lua 的 mSingleGiveNum /
        /// mThisWindowMaxCanGiveNum）。</summary>
        protected double mSingleGiveNum;
        /// <summary>
        /// The step and the maximum are kept as doubles for the slider and cast back to long for
        /// button-state checks.
        /// </summary>
        protected double mThisWindowMaxCanGiveNum;
        protected long mCurrencyNum;
        protected long mUid;

        /// <summary>当前输入的赠送数量。</summary>
        public long CurrencyNum => mCurrencyNum;

        /// <summary>赠送对象的玩家 ID。</summary>
        public long Uid => mUid;

        /// <summary>slider 引用。</summary>
        public UIGoldGiveSlider SliderPort { get { EnsureInit(); return slider; } }
        public double WindowMax => mThisWindowMaxCanGiveNum;

        private bool mInit;
        protected void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            mHost = LuaHost.Of(this);
            txtCurrencyNum = mHost.Port<CurrencyTextComponent>("txtCurrencyNum");
            txtBtnNumAdd1 = mHost.Obj<TMP_Text>("txtBtnNumAdd1");
            txtBtnNumAdd2 = mHost.Obj<TMP_Text>("txtBtnNumAdd2");
            txtBtnNumMinus1 = mHost.Obj<TMP_Text>("txtBtnNumMinus1");
            txtBtnNumMinus2 = mHost.Obj<TMP_Text>("txtBtnNumMinus2");
            goBtnAdd = mHost.Go("goBtnAdd");
            goBtnMinus = mHost.Go("goBtnMinus");
            goBtnDisabledAdd = mHost.Go("goBtnDisabledAdd");
            goBtnDisabledMinus = mHost.Go("goBtnDisabledMinus");
            txtId = mHost.Obj<TMP_Text>("txtId");
            txtName = mHost.Obj<TMP_Text>("txtName");
            txtCanGive = mHost.Obj<TMP_Text>("txtCanGive");
            txtTodayGiven = mHost.Obj<TMP_Text>("txtTodayGiven");
            txtOriginTax = mHost.Obj<TMP_Text>("txtOriginTax");
            goOriginTax = mHost.Go("goOriginTax");
            txtNowTax = mHost.Obj<TMP_Text>("txtNowTax");
            slider = mHost.Port<UIGoldGiveSlider>("slider");
            txtSetBtn = mHost.GoArray("txtSetBtn");
        }
        /// <summary>
        /// Initialising in Awake means the fields are ready for Start and OnShow in either order.
        /// </summary>
        protected virtual void Awake() { EnsureInit(); }

        protected virtual void Start()
        {
            EnsureInit();
            // The callback passes the already-snapped value with bSyncSlider false, so SetGiveNum
            // does not write back into the slider and start another change event.
            slider.SetOnValueChanged(v => SetGiveNum(v, false));

            // 快捷按钮标签：按显示值以千位缩写格式显示
            for (int i = 0; i < txtSetBtn.Count; i++)
            {
                TMP_Text lbl = txtSetBtn[i] != null ? txtSetBtn[i].GetComponent<TMP_Text>() : null;
                if (lbl == null) continue;
                // Label i reads QuickValues[i], the same entry BtnQuick(i) applies; the Btn100,
                // Btn50 and Btn10 clicks map to indexes 0, 1 and 2.
                double display = GoldGiveAccount.Display(GoldGiveSetupRule.QuickValues[i]);
                lbl.text = NumberUtil.Number2stringWithDecimalAndKilo(display, 2);
            }
        }

        // -------------------- 静态工厂 --------------------

        /// <summary>打开确认页（UIGoldGiveConfirmWindow），窗口显示后经 <see cref="IGoldGiveConfirm"/>
        /// 传入对方 ID、赠送数量与图标编号。</summary>
        public static bool ShowConfirm(long userId, long giveNum, int iconNum)
        {
            WindowSystem ws = WindowSystem.Current;
            if (ws == null || !WindowRegistry.Has(ConfirmWindowName))
            {
                Toast.NotInCloneYet("103 UIGoldGiveConfirmWindow");
                return false;
            }
            // The callback hands the values to whichever component on the shown window's host
            // implements IGoldGiveConfirm; if there is none, nothing is passed.
            ws.UI.ShowWindow(ConfirmWindowName, w =>
            {
                WindowHost host = w.View as WindowHost;
                host?.GetComponent<IGoldGiveConfirm>()?.SetInfo(userId, giveNum, iconNum);
            });
            return true;
        }

        /// <summary>
        /// UIGoldGiveToPlayerItem.ShowSetup calls this from its window-shown callback with the
        /// recipient's uid.
        /// </summary>
        public void SetInfo(long uid) { mUid = uid; }

        protected void SetUserInfo()
        {
            // 对方的基础信息（昵称）从 ChatContext 的玩家数据中获取
            PlayerBasicInfo basic = ChatContext.Current?.Players.GetInfo(mUid);
            if (txtName != null && basic != null) txtName.text = basic.nickName;
            if (txtId != null) txtId.text = "(" + mUid + ":ID)";
        }

        protected void SetBtnTxt(bool isEnlarge)
        {
            // With isEnlarge true the step is treated as a raw account amount and converted
            // through Display; with false it is formatted unchanged. RefreshInfo passes true.
            string num = NumberUtil.Number2stringWithDecimal(isEnlarge ? GoldGiveAccount.Display((long)mSingleGiveNum) : mSingleGiveNum);
            string Label1 = num + "+";
            string Label2 = num + "-";
            if (txtBtnNumAdd1 != null) txtBtnNumAdd1.text = Label1;
            if (txtBtnNumAdd2 != null) txtBtnNumAdd2.text = Label1;
            if (txtBtnNumMinus1 != null) txtBtnNumMinus1.text = Label2;
            if (txtBtnNumMinus2 != null) txtBtnNumMinus2.text = Label2;
        }

        // -------------------- IWindowEvents --------------------
        public virtual void BeforeShow() { }
        public virtual void OnShow()
        {
            EnsureInit();
            SetUserInfo();
            RefreshInfo();
        }
        public virtual void BeforeHide() { }
        public virtual void OnHide() { }

        private void RefreshInfo()
        {
            string trans(long v) => NumberUtil.Number2stringWithDecimal(v);

            VipGoldGiveConfig conf = DataCenterVip.Config;
            GoldGiveAccount account = GoldGiveAccount.Instance;

            // The slider range must be set before SetGiveNum syncs the slider, because Unity
            // clamps a Slider value to its current min and max.
            GoldGiveSetupRule.Init(conf, account, out long single, out long maxCan, out long init);
            mSingleGiveNum = single;
            mThisWindowMaxCanGiveNum = maxCan;
            SetSliderGear();
            SetGiveNum(init, true);

            SetBtnTxt(true);

            // The value returned by GoldGiveLimits.Left is what the can-give label shows.
            long received = GoldGiveLimits.Left(conf, account);
            if (txtCanGive != null) txtCanGive.text = trans(GoldGiveAccount.Display(received));
            if (txtTodayGiven != null)
            {
                // Shows today's given amount over the daily maximum, both converted through
                // Display.
                txtTodayGiven.text = trans(GoldGiveAccount.Display(account.DayGiveGold)) + "/"
                    + trans(GoldGiveAccount.Display(GoldGiveLimits.DayMax(conf, account)));
            }

            if (txtOriginTax != null) txtOriginTax.text = conf.control.originTaxFactor.ToString(CultureInfo.InvariantCulture) + "%";
            if (txtNowTax != null) txtNowTax.text = conf.control.taxFactor.ToString(CultureInfo.InvariantCulture) + "%";
            if (goOriginTax != null)
                goOriginTax.SetActive(conf.control.originTaxFactor != conf.control.taxFactor);
        }

        protected void SetSliderGear() => slider.SetMinMax(mSingleGiveNum, mThisWindowMaxCanGiveNum);

        protected void SetGiveNum(double num, bool bSyncSlider)
        {
            // Floor drops any fractional slider value: 2.7 becomes 2, and -0.5 becomes -1.
            mCurrencyNum = (long)Math.Floor(num);
            SetCurrencyTxt();
            CheckBtnState();
            // Writing to the slider fires its change listener if the value differs, so SetGiveNum
            // runs again with the snapped value and bSyncSlider false.
            if (bSyncSlider) slider.SetValue(num);
        }

        protected virtual void SetCurrencyTxt()
        {
            txtCurrencyNum?.SetGoldNum(mCurrencyNum);
        }

        protected void CheckBtnState()
        {
            // The long casts truncate the step and the maximum; the rule decides from the current
            // amount whether minus and add are allowed.
            GoldGiveSetupRule.ButtonState(mCurrencyNum, (long)mSingleGiveNum, (long)mThisWindowMaxCanGiveNum,
                out bool canMinus, out bool canAdd);
            if (goBtnDisabledMinus != null) goBtnDisabledMinus.SetActive(!canMinus);
            if (goBtnMinus != null) goBtnMinus.SetActive(canMinus);
            if (goBtnDisabledAdd != null) goBtnDisabledAdd.SetActive(!canAdd);
            if (goBtnAdd != null) goBtnAdd.SetActive(canAdd);
        }

        /// <summary>
        /// Both buttons change the amount only through the slider, which clamps to its range and
        /// whose callback updates mCurrencyNum.
        /// </summary>
        protected void BtnMinus() => slider.SetValue(mCurrencyNum - mSingleGiveNum);
        protected void BtnAdd() => slider.SetValue(mCurrencyNum + mSingleGiveNum);

        /// <summary>隐藏本窗口（经 <see cref="WindowHost"/>）。</summary>
        public void Hide()
        {
            GetComponent<WindowHost>()?.Hide();
        }

        protected virtual void BtnGive()
        {
            // The current mCurrencyNum is sent to the confirm window with icon number 0.
            Hide();
            ShowConfirm(mUid, mCurrencyNum, 0);
        }
        private void BtnMax() => slider.SetMax();
        private void BtnQuick(int i)
        {
            if (!CheckQuickBtn(GoldGiveSetupRule.QuickValues[i])) return;
            // SafeSetValue ignores a quick amount above the slider's maximum, so only amounts the
            // rule accepted and the range allows are applied.
            slider.SafeSetValue(GoldGiveSetupRule.QuickValues[i]);
        }

        private bool CheckQuickBtn(long num)
        {
            // The current balance Jq is passed in, and the lambda reports whether the whole
            // balance AllJq is below an amount the rule asks about.
            switch (GoldGiveSetupRule.CheckQuickBtn(num, (long)mThisWindowMaxCanGiveNum, GoldGiveAccount.Instance.Jq,
                        need => GoldGiveAccount.Instance.AllJq < need))
            {
                case GoldGiveQuick.OverDayLimit:
                    WindowApi.ShowTips(Lang.Tr("赠送超日上限"), 2);
                    return false;
                case GoldGiveQuick.SafeGoldTip:
                    // In the safe-gold case, CheckSafeJQ receives the quick amount and the slider
                    // is left unchanged.
                    GoldGiveAccount.CheckSafeJQ(num);
                    return false;
                case GoldGiveQuick.NotEnoughGold:
                    WindowApi.ShowTips(Lang.Tr("当前金币不足"), 2);
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>集中的按钮分派：按按钮名 switch 派发到对应处理方法。</summary>
        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnMinus": BtnMinus(); break;
                case "BtnAdd": BtnAdd(); break;
                case "BtnGive": BtnGive(); break;
                case "BtnMax": BtnMax(); break;
                case "Btn100": BtnQuick(0); break;
                case "Btn50": BtnQuick(1); break;
                case "Btn10": BtnQuick(2); break;
                // Any other button name shows the placeholder toast.
                default: Toast.NotInCloneYet(clicked); break;
            }
        }
    }
}
