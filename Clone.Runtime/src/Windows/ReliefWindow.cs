/*
 * Presents the player's daily relief claims and routes the window's buttons into the claim flow.
 * ReliefWindow reads ReliefInfo through the ReliefWindowData singleton on each OnShow and picks
 * between the times-left and times-out layouts. Its receive button asks ReliefWindowData.GetRelief
 * to claim, but only when the balance qualifies. The result comes back only through
 * GetReliefEvent, which the window subscribes to in Start and drops in OnDestroy. ReliefWindowData
 * claims either through the current game round's relief claimer or with a direct user/getRelief.do
 * request, and raises the local ReceiveCount on success.
 */
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Clone.Core;
using Clone.Core.App;
using Clone.Core.Slot;
using Clone.Core.App.Numbers;
using Clone.Runtime.Slot;

namespace Clone.Runtime.Windows
{
    /// <summary>Relief window: shows the remaining free relief claims and handles the receive / confirm / close buttons.</summary>
    [PortOf("ReliefWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ReliefWindow : MonoBehaviour, IClickHandler, IWindowEvents
    {
        private LuaHost mHost;
        private ReliefWindowData mData;
        private static readonly bool TempIsOfficial = false;

        /// <summary>
        /// Start and OnShow both call this, so whichever runs first resolves the host.
        /// </summary>
        void EnsureInit() { if (mHost == null) mHost = LuaHost.Of(this); }
        void Start()
        {
            EnsureInit();
            mData = ReliefWindowData.Get();
            // The claim result reaches the window only through this subscription; GetRelief itself
            // returns nothing.
            mData.GetReliefEvent += OnGetRelief;
        }
        void OnDestroy()
        {
            // The data object is a process-wide singleton that outlives the window, so a
            // subscription left here would keep calling OnGetRelief on a destroyed component.
            if (mData != null) mData.GetReliefEvent -= OnGetRelief;
            mData = null;
        }

        public void BeforeShow() { }
        public void OnShow()
        {
            EnsureInit();
            var reliefData = ReliefWindowData.Get();
            var info = reliefData.GetSelfReliefInfo();
            // Without relief info the labels and groups keep whatever state they last had.
            if (info == null) { Debug.LogWarning("[Clone windows] 054: no relief info (no session)"); return; }
            var receiveOriginNum = reliefData.ReceiveOriginNum;

            // GoldScale defaults to 1 without a session; GetDisplayJQ turns the raw ReceiveJq into
            // the displayed amount with that scale.
            long scale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
            var item = mHost.Go("")?.GetComponent<Text>();
            if (item != null) item.text = NumberUtil.GetDisplayJQ(info.ReceiveJq, scale).ToString(CultureInfo.InvariantCulture);
            // Count labels get only the "/N)" tail, so a ReceiveCount of 2 writes "/2)".
            SetText("txtCount", "/" + info.ReceiveCount + ")");
            SetText("txtCountO", "/" + info.ReceiveCount + ")");
            SetText("txtMaxNum", info.ReceiveMaxNum.ToString());
            SetText("txtMaxNumO", info.ReceiveMaxNum.ToString());
            SetText("txtOriginNum", receiveOriginNum.ToString());
            SetText("txtOriginNumO", receiveOriginNum.ToString());
            SetText("txtTip", Lang.Tr("每天都可以免费领取{1}次哦", info.ReceiveMaxNum));
            // The max differs from the origin count when a limit applies; for example, max 3
            // against origin 5 gives true, which shows the max number and tip instead of the
            // origin number.
            var isLimit = info.ReceiveMaxNum != receiveOriginNum;

            // With claims left, the receive button replaces the close button; the times-out branch
            // leaves both buttons as they were.
            if (reliefData.HasReliefTimes())
            {
                Active("goTimesLeft", true);
                Active("goTimesOut", false);
                ActiveText("txtOriginNum", !isLimit);
                ActiveText("txtMaxNum", isLimit);
                ActiveText("txtTip", isLimit);
                Active("btnGet", true);
                Active("btnClose", false);
            }
            else
            {
                Active("goTimesLeft", false);
                Active("goTimesOut", true);
                ActiveText("txtOriginNumO", !isLimit);
                ActiveText("txtMaxNumO", isLimit);
            }
        }
        public void BeforeHide() { }
        public void OnHide() { }

        /// <summary>
        /// SetText and ActiveText act only when the param object exists and carries a TMP_Text, and
        /// Active only when the object exists, so missing UI is skipped silently.
        /// </summary>
        void SetText(string param, string text) { var c = mHost.Go(param)?.GetComponent<TMP_Text>(); if (c != null) c.text = text; }
        void Active(string param, bool on) => mHost.Go(param)?.SetActive(on);
        void ActiveText(string param, bool on) { var c = mHost.Go(param)?.GetComponent<TMP_Text>(); if (c != null) c.gameObject.SetActive(on); }
        void Hide() { GetComponent<WindowHost>()?.Hide(); }

        /// <summary>
        /// Unknown click names fall through to a not-yet-available toast.
        /// </summary>
        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnClickBtnReceive": OnClickBtnReceive(); break;
                case "OnClickBtnConfirm": OnClickBtnConfirm(); break;
                case "BtnClose": BtnClose(); break;
                default: Toast.NotInCloneYet(clicked); break;
            }
        }

        // ---- Receive ---------------------------------------------------------------------------------------------
        void OnClickBtnReceive()
        {
            var reliefData = ReliefWindowData.Get();
            // With no argument, qualification is checked against the round's or wallet's JQ plus
            // the wallet's safe gold.
            if (reliefData.GetIsReliefJQ())
            {
                // The claim runs inside the scope returned by AccountJQ.Silent, which ends when
                // GetRelief returns; a claim through the round's claimer can finish later through
                // its callback.
                using (AccountJQ.Silent()) reliefData.GetRelief();
            }
            else
            {
                // When the balance is over the limit, the alert hides the window on dismissal; the
                // this != null check skips Hide if the window was destroyed meanwhile.
                WindowApi.ShowAlert(Lang.Tr("金币超过上限"), () => { if (this != null) Hide(); });
            }
        }

        void OnGetRelief(bool isOk, string msg, int propId, long propNum)
        {
            // Unity's overloaded null check stops a late event from touching a destroyed window.
            if (this == null) return;
            // On failure the server message is shown, and dismissing it takes the fail path
            // without the shop.
            if (!isOk) { WindowApi.ShowAlert(msg, () => { if (this != null) OnGetReliefFail(false); }); return; }
            Hide();
            // A propId of 0 marks a gold award, so propNum is also passed as the second argument;
            // any other prop passes 0 there.
            GetAwardWindow.ShowAsync(win => win.SimpleSetInfo(propId, propNum), propId == 0 ? propNum : 0);
        }

        // ---- Confirm ---------------------------------------------------------------------------------------------
        static bool GetReliefOfficial()
        {
            var login = CloneApp.Session?.GameLogin;
            // Any missing level of the login JSON, or a null flag, yields false.
            return login?["officialGuide"]?["showReliefOfficialGuide"]?.Value<bool?>() ?? false;
        }

        void OnClickBtnConfirm()
        {
            if (TempIsOfficial) { OnGetReliefFail(true); return; }
            if (!GetReliefOfficial()) { OnGetReliefFail(true); return; }
            Hide();
            OnGetReliefFail(true);
        }

        /// <summary>Inside a game scene, goes back to the lobby; outside one, only dismisses the window.</summary>
        void OnGetReliefFail(bool showShop)
        {
            // Inside a game scene the window is not hidden here; loading the lobby replaces the
            // scene instead.
            if (SceneFlow.IsGameScene(SceneManager.GetActiveScene().name))
            {
                if (showShop) CloneApp.Note("relief: SetShowShop(true) (D4: no shop in the clone)");
                SceneFlow.LoadLobby();
            }
            else
            {
                if (showShop) Toast.NotInCloneYet("092 UIFirstGiftWindow (purchase disabled, D4)");
                Hide();
            }
        }

        void BtnClose() => Hide();
    }

    /// <summary>Relief state and the relief claim request; results arrive through GetReliefEvent.</summary>
    public sealed class ReliefWindowData
    {
        /// <summary>
        /// A single instance shared by every relief window, so state such as ReceiveCount changes
        /// are seen by all of them.
        /// </summary>
        static readonly ReliefWindowData sInstance = new ReliefWindowData();
        public static ReliefWindowData Get() => sInstance;
        public const long TempVipRecoverJQ = 0;

        public event Action<bool, string, int, long> GetReliefEvent;

        /// <summary>ReliefChecker.Info — the only relief source.</summary>
        public ReliefInfo GetSelfReliefInfo() => ReliefChecker.Info;

        /// <summary>receiveOriginNum from the login's userReliefInfo, 0 when missing.</summary>
        public int ReceiveOriginNum => CloneApp.Session?.GameLogin?["userReliefInfo"] is JObject ri ? ri["receiveOriginNum"]?.Value<int?>() ?? 0 : 0;

        /// <summary>Claims through the current game round when it has a relief claimer; otherwise sends the request directly.</summary>
        public void GetRelief()
        {
            var z = Olympus.ZeusGame.Current;
            // The round's claimer answers later in OnClaimResult; the direct request below is used
            // only without one.
            if (z != null && z.Relief != null) { z.Relief.Claim(OnClaimResult); return; }
            var relief = GetSelfReliefInfo();
            var r = CloneApp.Send("user/getRelief.do", null, true);
            // A transport failure only writes a note and raises no event, so the window gets no
            // answer.
            if (r == null) { CloneApp.Note("user/getRelief.do: transport failure (NetIOLayer.HttpGetError)"); return; }
            if (CloneApp.Ret(r) == 0)
            {
                EngagementClaims.AfterClaim(r);
                // The local count is raised so that the next OnShow and HasReliefTimes see this
                // claim without fetching again.
                if (relief != null) relief.ReceiveCount += 1;
                CloneApp.Note($"user/getRelief.do ok: +{relief?.ReceiveJq} raw, count {relief?.ReceiveCount}/{relief?.ReceiveMaxNum}, wallet {CloneApp.WalletView?.Gold}");
                // Success reports propId 0 with the raw ReceiveJq as the amount, which OnGetRelief
                // shows as a gold award.
                GetReliefEvent?.Invoke(true, null, 0, relief != null ? relief.ReceiveJq : 0);
            }
            else GetReliefEvent?.Invoke(false, (string)r["msg"], 0, 0);
        }

        private void OnClaimResult(ReliefClaimResult r)
        {
            var relief = GetSelfReliefInfo();
            switch (r.Outcome)
            {
                case ReliefClaimOutcome.Paid:
                    if (relief != null) relief.ReceiveCount += 1;
                    // The server's amount wins when positive; otherwise the locally known
                    // ReceiveJq is used, or 0 without info.
                    var got = r.ReceiveJq > 0 ? r.ReceiveJq : (relief != null ? relief.ReceiveJq : 0L);
                    CloneApp.Note($"user/getRelief.do ok (order {r.OrderId} synced): +{got} raw, count {relief?.ReceiveCount}/{relief?.ReceiveMaxNum}");
                    GetReliefEvent?.Invoke(true, null, 0, got);
                    break;
                case ReliefClaimOutcome.Refused:
                    GetReliefEvent?.Invoke(false, r.Message, 0, 0);
                    break;
                // Outcomes other than Paid and Refused raise no event and show a network alert
                // instead.
                default:
                    CloneApp.Note("user/getRelief.do: " + r.Outcome + " (NetIOLayer.HttpGetError)");
                    WindowApi.ShowAlert(r.NetworkAlertText(Lang.Tr("网络连接失败，请检查网络后重试")));
                    break;
            }
        }

        /// <summary>Whether the self entry still has relief claims left.</summary>
        public bool HasReliefTimes() => GetSelfReliefInfo()?.HasReliefTimes ?? false;

        /// <summary>Whether the amount qualifies for relief on the self entry. <paramref name="jq"/> null means the
        /// account's JQ plus the wallet's safe gold.</summary>
        public bool GetIsReliefJQ(long? jq = null)
        {
            // For example, an account JQ of 500 plus safe gold of 200 checks IsReliefJq(700); a
            // missing wallet counts as 0 safe gold.
            var amount = jq ?? AccountJQ() + (CloneApp.WalletView != null ? CloneApp.WalletView.SafeGold : 0L);
            var info = GetSelfReliefInfo();
            return info != null && info.IsReliefJq(amount);
        }
        /// <summary>JQ of the current game round, else the wallet's gold.</summary>
        public static long AccountJQ()
        {
            var z = Olympus.ZeusGame.Current;
            // The round's JQ takes precedence over the wallet's gold, and without either the
            // result is 0.
            return z != null ? z.JQ : (CloneApp.WalletView != null ? CloneApp.WalletView.Gold : 0L);
        }

        /// <summary>Rewrites the self entry's JQ amount.</summary>
        public void ChangeReliefJQ(long jq) { var i = GetSelfReliefInfo(); if (i != null) i.ReceiveJq = jq; }
    }
}
