using System.Collections.Generic;
using Clone.Core.App.Props;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>ExchangeCodeWindow.lua</c>: the redeem-code window. The player types a code,
    /// the window posts it to <c>welfare/useExchangeCode.do</c>, and on success it hands the
    /// returned award table to the shared <c>GetAwardWindow</c> overlay — the same
    /// "you got X" screen every other welfare claim uses.
    ///
    /// <para>The overlay is built through <see cref="GetAwardWindow.ShowAsync"/> with the reply's
    /// <c>data</c> as the award table and <c>data["0"]</c> as the amount.</para>
    /// </summary>
    [PortOf("ExchangeCodeWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ExchangeCodeWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        // Lua: self.mBtnConfirm, self.mInputCode.
        private LuaHost mHost;
        private Button mBtnConfirm;
        private TMP_InputField mInputCode;

        // ---------------- window binding ----------------

        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mBtnConfirm = mHost.Obj<Button>("btnConfirm");
            mInputCode = mHost.Obj<TMP_InputField>("inputCode");
        }

        // Lua: BtnConfirmListener added to btnConfirm.onClick at OnInit.
        private void Start()
        {
            EnsureInit();
            // Bound in code, so OnButtonClick deliberately ignores the confirm button.
            if (mBtnConfirm != null) mBtnConfirm.onClick.AddListener(OnClickConfirm);
        }

        // Lua: BtnConfirmListener removed from btnConfirm.onClick at OnDestroy.
        private void OnDestroy()
        {
            if (mBtnConfirm != null) mBtnConfirm.onClick.RemoveListener(OnClickConfirm);
        }

        // ---------------- the show/hide protocol ----------------

        public void BeforeShow()
        {
        }

        // Lua onShow: clear the input field so each open starts blank.
        public void OnShow()
        {
            EnsureInit();
            if (mInputCode != null) mInputCode.text = "";
        }

        public void BeforeHide()
        {
        }

        public void OnHide()
        {
        }

        // No OnButtonClick buttons: the confirm link is added above with AddListener.
        public void OnButtonClick(string clicked, LuaHost target)
        {
        }

        // ---------------- confirm ----------------

        // Lua: BtnConfirmListener:onClickAsync() + onClickHttp() — read the code, post it, and on
        // success build the GetAwardWindow overlay from the returned award table.
        public void OnClickConfirm()
        {
            EnsureInit();
            string exchangeCode = mInputCode != null ? mInputCode.text : "";
            // An empty code is stopped on the client and never sent.
            if (string.IsNullOrEmpty(exchangeCode))
            {
                WindowApi.ShowAlert(Lang.Tr("请输入兑换码"), null, null, null);
                return;
            }

            // The claim runs silent; the overlay below shows the award.
            JObject root;
            // The account's coin update is kept quiet for the duration of the claim, and the award
            // overlay shows the result instead.
            using (AccountJQ.Silent())
            {
                root = CloneApp.Send("welfare/useExchangeCode.do",
                    new Dictionary<string, string> { ["exchangeCode"] = exchangeCode }, auth: true);
                // Called inside the silent scope so the hall refresh also runs silent.
                EngagementClaims.AfterClaim(root);
            }
            if (!HttpResult.Ok(root)) return;

            // The award table is the reply's data; nothing to show when it is not an object.
            var data = root["data"];
            var awardData = data as Newtonsoft.Json.Linq.JObject;
            if (awardData == null) return;

            // The amount is data["0"], 0 when absent.
            long money = awardData["0"] != null ? (long)awardData["0"] : 0L;

            // awardData is the table the overlay's SetKVInfo walks.
            GetAwardWindow.ShowAsync(win =>
            {
                win.SetKVInfo(awardData);
            }, money);
        }
    }
}
