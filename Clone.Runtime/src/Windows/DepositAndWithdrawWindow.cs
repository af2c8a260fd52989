using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App;
using Clone.Core.App.Bank;
using Clone.Core.App.Numbers;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>DepositAndWithdrawWindow.lua</c>: the bank's deposit / withdraw dialog — a
    /// slider sets the amount, the three buttons jump it to fixed amounts, the confirm button
    /// posts to the server.
    ///
    /// <para>This class is the clicks and the network, and nothing else. What it <i>computes</i>
    /// — how far a button reaches, whether a given amount goes through, what a response does to
    /// the numbers in front of you — is <see cref="DepositAndWithdrawRule"/> and
    /// <see cref="Clone.Core.App.Bank.BankCalls.Settle"/>. A deposit goes to
    /// <c>user/saveSafeJQ.do</c>, a withdrawal to <c>user/withdrawSafeJQ.do</c>.</para>
    ///
    /// <para>Without a window system, or without the window registered,
    /// <see cref="ShowDeposit"/> refuses with nothing shown.</para>
    /// </summary>
    [PortOf("DepositAndWithdrawWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class DepositAndWithdrawWindow : MonoBehaviour, IClickHandler, IWindowEvents
    {
        /// <summary>The <c>WindowMgr.ShowWindow</c> key, which doubles as the prefab's name.</summary>
        public const string WindowName = "DepositAndWithdrawWindow";

        /// <summary>How many frames a request waits before it is sent.</summary>
        private const int TempResponseFrames = 1;

        private LuaHost mHost;

        private TMP_Text title;
        private TMP_Text btnConfirmText;
        private TMP_Text amount;
        private TMP_Text JQtext;
        private DepositAndWithdrawSlider sliderJQ;
        private readonly List<TMP_Text> btnAmountsText = new List<TMP_Text>();

        // Lua: mDepositOrWithdraw, mCurrentJQ, mJQ, mCanBtn, mBtnAmounts, mPassword, mRandomKey.
        private bool mDepositOrWithdraw;
        private double mCurrentJQ;
        private long mJQ;
        private bool mCanBtn;
        private readonly long[] mBtnAmounts = new long[3];

        /// <summary>The enter/exit nonce <c>SetInfo</c> stores — the withdraw request sends it.</summary>
        private string mPassword;
        private string mRandomKey;

        /// <summary>The amount on the slider, floored to whole units.</summary>
        public double CurrentJQ => mCurrentJQ;

        /// <summary>The slider, exposed as the typed component it is.</summary>
        public DepositAndWithdrawSlider SliderPort
        {
            get { EnsureInit(); return sliderJQ; }
        }

        /// <summary>How many bank requests the window has sent this run.</summary>
        public static int Requests { get; private set; }

        // ---------------- window binding ----------------

        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            title = mHost.Obj<TMP_Text>("title");
            btnConfirmText = mHost.Obj<TMP_Text>("btnConfirmText");
            amount = mHost.Obj<TMP_Text>("amount");
            JQtext = mHost.Obj<TMP_Text>("JQtext");
            sliderJQ = mHost.Port<DepositAndWithdrawSlider>("sliderJQ");
            btnAmountsText.Clear();
            foreach (var go in mHost.GoArray("btnAmountsText"))
                btnAmountsText.Add(go != null ? go.GetComponent<TMP_Text>() : null);
        }

        /// <summary>Opens the window as a deposit.</summary>
        public static bool ShowDeposit() => Show(true);

        /// <summary>Opens the window as a withdrawal.</summary>
        public static bool ShowWithdraw() => Show(false);

        private static bool Show(bool isDeposit)
        {
            // Refuses before anything is shown; without a window system or a registered key the
            // caller gets false and no window opens.
            var ws = WindowSystem.Current;
            if (ws == null || !WindowRegistry.Has(WindowName)) return false;
            ws.UI.ShowWindow(WindowName, w =>
            {
                // SetInfo runs in the show callback, so the deposit/withdraw mode is set before
                // OnShow calls Flushed, which reads it for the title and the slider maximum.
                var port = (w.View as WindowHost)?.GetComponent<DepositAndWithdrawWindow>();
                if (port != null) port.SetInfo(isDeposit);
            });
            return true;
        }

        private void Start()
        {
            EnsureInit();
            // The slider reports raw amounts; SetJQText floors them, so the amount sent is never
            // more than the slider shows.
            sliderJQ.SetOnValueChanged(v => SetJQText(v));
            // The slider can lock or unlock the buttons itself, and it does so through the same
            // mCanBtn flag that JudgeCanBtn consumes.
            sliderJQ.SetBtnsActive(b => SetJQChangable(b));

            // The amount line is "金额" plus the gold sprite.
            amount.text = Lang.Tr("金额") + "<sprite name=\"gold\">";
        }

        // ---------------- the show/hide protocol ----------------

        /// <summary>
        /// Lua <c>SetInfo(isDeposit, password, randomKey)</c>. They stay where <c>OnShow</c> finds
        /// them, so the withdraw can send the nonce the safe check got.
        /// </summary>
        public void SetInfo(bool isDeposit, string password = null, string randomKey = null)
        {
            mDepositOrWithdraw = isDeposit;
            mPassword = password;
            mRandomKey = randomKey;
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            EnsureInit();
            Flushed();
        }

        public void BeforeHide() { }

        public void OnHide() { }

        // ---------------- sliders ----------------

        /// <summary>The session's gold scale; 1 without a session.</summary>
        private static long Scale => CloneApp.Session == null ? 1L : CloneApp.Session.GoldScale;

        private void SetSliderMax()
        {
            var wallet = CloneApp.WalletView;
            // A deposit is limited by the wallet's gold and a withdrawal by the safe's gold. With
            // no wallet the maximum is 0, so every nonzero amount fails JudgeJQ.
            mJQ = wallet == null ? 0L : (mDepositOrWithdraw ? wallet.Gold : wallet.SafeGold);
            sliderJQ.SetSliderMax(mJQ);
        }

        /// <summary>
        /// The displayed coins — the floor of the slider, in display coins. Lua:
        /// <c>JQtext:SetText(NumberUtil.GetCommaString(NumberUtil.GetDisplayJQ(nJQ)))</c>.
        /// </summary>
        private void SetJQText(double v)
        {
            // Floored before it is stored, so mCurrentJQ is always a whole number. For example,
            // 1234.9 from the slider becomes 1234.
            var raw = (long)Math.Floor(v);
            JQtext.text = NumberUtil.GetCommaString(NumberUtil.GetDisplayJQ(raw, Scale));
            mCurrentJQ = raw;
        }

        /// <summary>The deposit form: <c>saveNum</c>, the floored amount in display coins.</summary>
        private Dictionary<string, string> CreateDepositQuery()
        {
            // The server takes display coins, not raw units, so the amount goes through the
            // session scale first (Scale is 1 without a session).
            var saveNum = NumberUtil.GetDisplayJQ((long)Math.Floor(mCurrentJQ), Scale);
            return new Dictionary<string, string>
            {
                ["saveNum"] = saveNum.ToString(CultureInfo.InvariantCulture),
            };
        }

        /// <summary>The withdraw form: <c>withdrawNum</c>, plus the enter/exit nonce.</summary>
        private Dictionary<string, string> CreateWithdrawQuery()
        {
            var withdrawNum = NumberUtil.GetDisplayJQ((long)Math.Floor(mCurrentJQ), Scale);
            return new Dictionary<string, string>
            {
                ["withdrawNum"] = withdrawNum.ToString(CultureInfo.InvariantCulture),

                // The strings are "nil" when the window was opened with none.
                ["randomKey"] = mRandomKey ?? "nil",
                ["password"] = mPassword ?? "nil",
            };
        }

        // ---------------- confirm ----------------

        /// <summary>
        /// Lua <c>GetResponse(result)</c>. A failed reply unlocks the buttons and the slider so
        /// the player can press confirm again; a good one shows a tip and resets the screen.
        /// </summary>
        private void GetResponse(bool success)
        {
            // Unity's overloaded null check: the window may be destroyed while the request
            // coroutine is still waiting, and this stops the reply from touching dead widgets.
            if (this == null) return;
            if (!success)
            {
                // Only a failure unlocks here; on success Flushed unlocks as part of resetting the
                // screen.
                mCanBtn = true;
                sliderJQ.SetSliderInteract(true);
                return;
            }

            WindowApi.ShowTips(Lang.Tr("成功"), 2f, false);
            Flushed();
        }

        /// <summary>
        /// Lua <c>buttonConfirm_onPointClickAsync</c>: checks the amount, locks the slider and
        /// sends the deposit or withdraw form; the answer is read in <see cref="Request"/>.
        /// </summary>
        private void BtnConfirm()
        {
            // JudgeCanBtn clears mCanBtn, which blocks a second confirm until a reply comes back
            // or the amount is rejected.
            if (!JudgeCanBtn()) return;
            if (!JudgeJQ(mCurrentJQ, true))
            {
                // A rejected amount sends nothing, so the button lock has to be released here or
                // the window would stay locked.
                mCanBtn = true;
                return;
            }

            sliderJQ.SetSliderInteract(false);
            WindowApi.ShowTips(Lang.Tr("正在接入中，请耐心等待"), 2f, false);

            // The mode and amount are captured now, so a later change to the window cannot alter
            // the request that is already queued.
            bool deposit = mDepositOrWithdraw;
            string path = deposit ? "user/saveSafeJQ.do" : "user/withdrawSafeJQ.do";
            var query = deposit ? CreateDepositQuery() : CreateWithdrawQuery();
            Requests++;
            StartCoroutine(Request(path, query, deposit, (long)Math.Floor(mCurrentJQ)));
        }

        /// <summary>Lua <c>Request</c>, delayed by <see cref="TempResponseFrames"/> frames.</summary>
        private IEnumerator Request(string path, Dictionary<string, string> query, bool deposit, long raw)
        {
            // The tip and the slider lock shown in BtnConfirm get one frame to appear before the
            // send starts.
            for (int i = 0; i < TempResponseFrames; i++) yield return null;

            var answer = CloneApp.Send(path, query, auth: true);
            CloneApp.Note($"020 {path} {string.Join("&", query.Keys)} -> ret {CloneApp.Ret(answer)}");

            bool ok = HttpResult.Ok(answer);
            // The local account is settled from the reply only in live mode and only on success,
            // using the floored raw amount captured at click time.
            if (ok && CloneApp.IsLive)
                LiveAccount.Apply(BankCalls.Settle(LiveAccount.Current(), deposit, raw,
                                                   LiveAccount.ReplyOf(answer)));

            GetResponse(ok);
        }

        /// <summary>Lua <c>FlushedBtnText</c> plus <c>OnShow</c>'s own reset — the numbers of a fresh screen.</summary>
        private void Flushed()
        {
            string text = mDepositOrWithdraw ? Lang.Tr("存入") : Lang.Tr("取出");
            title.text = text;
            btnConfirmText.text = text;

            // The slider is zeroed before SetSliderMax so the old value is never checked against a
            // new, smaller maximum.
            sliderJQ.SetValue(0);
            JQtext.text = "0";
            mCurrentJQ = 0;

            SetSliderMax();
            // The button amounts come from mJQ, so this must run after SetSliderMax has refreshed
            // it.
            SetBtnNum();
            mCanBtn = true;
            sliderJQ.SetSliderInteract(true);
        }

        private void SetJQChangable(bool isChangeable)
        {
            mCanBtn = isChangeable;
        }

        private void BtnMax()
        {
            if (JudgeCanBtn())
            {
                // BtnMax and BtnAmount take the lock only for the slider move and then hand it
                // straight back.
                sliderJQ.SetMax();
                mCanBtn = true;
            }
        }

        private bool JudgeCanBtn()
        {
            if (mCanBtn)
            {
                // Test-and-clear: the first caller wins and later callers get false until someone
                // sets mCanBtn back to true.
                mCanBtn = false;
                return true;
            }
            return false;
        }

        /// <summary>Lua <c>SetOnBtnClick(amountIndex)</c>: jump the slider to one of the three amounts.</summary>
        private void BtnAmount(int index)
        {
            if (JudgeCanBtn())
            {
                JudgeJQ(mBtnAmounts[index], false);
                mCanBtn = true;
            }
        }

        /// <summary>
        /// Lua <c>SetBtnNum</c>: the three buttons' values and their captions, the captions
        /// converted to display coins by the session's scale.
        /// </summary>
        private void SetBtnNum()
        {
            mBtnAmounts[0] = DepositAndWithdrawRule.SmallButton(mJQ);
            mBtnAmounts[1] = DepositAndWithdrawRule.MiddleButton(mJQ);
            mBtnAmounts[2] = DepositAndWithdrawRule.BigButton(mJQ);

            for (int i = 0; i < btnAmountsText.Count; i++)
            {
                // The buttons come from a GameObject array, and a slot without a TMP_Text is
                // skipped. Only the first three captions can be filled, because mBtnAmounts has
                // three entries.
                if (btnAmountsText[i] == null) continue;
                long dispJQ = NumberUtil.GetDisplayJQ(mBtnAmounts[i], Scale);
                btnAmountsText[i].text = NumberUtil.Number2stringWithDecimal(dispJQ, 2);
            }
        }

        /// <summary>
        /// Lua <c>JudgeJQ(num, onlyJudge)</c>. <paramref name="onlyJudge"/> answers the confirm
        /// button only; otherwise a good amount is what the slider moves to.
        /// </summary>
        private bool JudgeJQ(double num, bool onlyJudge)
        {
            var result = DepositAndWithdrawRule.JudgeJq(mJQ, num);
            if (result == JudgeJqResult.Ok)
            {
                if (!onlyJudge)
                {
                    // The SetIsBtn/CancelIsBtn pair marks this move as coming from a button; the
                    // slider may treat such moves differently from drags.
                    sliderJQ.SetIsBtn();
                    sliderJQ.SetValue(num);
                    sliderJQ.CancelIsBtn();
                }
                return true;
            }

            // Any result other than Ok shows a tip. InvalidInput gets its own message and every
            // other failure reads as not enough gold.
            WindowApi.ShowTips(result == JudgeJqResult.InvalidInput
                ? Lang.Tr("输入内容不合法")
                : Lang.Tr("当前金币不足"), 2f, false);
            return false;
        }

        // ---------------- buttons ----------------

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case nameof(BtnConfirm): BtnConfirm(); break;
                case nameof(BtnMax): BtnMax(); break;
                case "BtnSmall": BtnAmount(0); break;
                case "BtnMiddle": BtnAmount(1); break;
                case "BtnBig": BtnAmount(2); break;
                // Any name not listed here falls through to the not-in-clone toast.
                default: Toast.NotInCloneYet(clicked); break;
            }
        }
    }
}
