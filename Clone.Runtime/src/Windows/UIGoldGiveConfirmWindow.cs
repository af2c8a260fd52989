/*
 * Confirms a give of gold, diamonds or phone card to one user, and closes itself once the matching
 * give succeeds. Callers pass the user, amount and currency type to SetInfo before OnShow. OnShow
 * subscribes to the result event for that type only and fills in the id, nickname and formatted
 * amount. BtnGive sends the request through the gold-give data center. The result callback hides
 * the window and shows a success tip when the code is 0 and the user matches. The subscription is
 * undone on disable or destroy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using TMPro;

namespace Clone.Runtime.Windows
{
    // Modal confirm dialog shown by every gold give entrance, amounts
    // by currency type (0 gold, 1 diamonds, 2 phone card). Port of
    // UIGoldGiveConfirmWindow.lua. SetInfo is called on the shown
    // instance before OnShow fills in the texts.
    [PortOf("UIGoldGiveConfirmWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIGoldGiveConfirmWindow : MonoBehaviour, IClickHandler, IWindowEvents, IGoldGiveConfirm
    {
        public const string WindowName = "UIGoldGiveConfirmWindow";

        private LuaHost mHost;
        private TMP_Text txtId, tXtNickName, txtGoldNum;
        /// <summary>
        /// Indexed by currency type; only the icon whose index equals the type is active.
        /// </summary>
        private List<GameObject> icons;
        private long mUid;
        private long giveNum;
        /// <summary>
        /// 0 is gold, 1 diamonds, 2 phone card. Any other value subscribes to no event and sends no
        /// request.
        /// </summary>
        private int mType;
        // Sub/Unsub may run more than once (OnDisable and OnDestroy can
        // both land on teardown); the guard keeps the pair balanced.
        private bool mSubbed;

        public long Uid { get { return mUid; } }
        public long GiveNum { get { return giveNum; } }
        public int Type { get { return mType; } }
        // Number of give requests sent from this window in the process.
        public static int GivesAsked { get; private set; }

        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            txtId = mHost.Obj<TMP_Text>("txtId");
            tXtNickName = mHost.Obj<TMP_Text>("tXtNickName");
            txtGoldNum = mHost.Obj<TMP_Text>("txtGoldNum");
            icons = mHost.GoArray("icons");
        }

        private void SubEvent(bool sub)
        {
            // SubEvent picks the event by the current mType. mType must therefore not change
            // between subscribing and unsubscribing, or the removal targets a different event.
            if (sub == mSubbed) return;
            mSubbed = sub;
            var data = DataCenterGoldGive.Get();
            if (sub)
            {
                if (mType == 0) data.onGiveGold.AddLuaCB(OnGiveGold);
                else if (mType == 1) data.onGiveDiamond.AddLuaCB(OnGiveDiamond);
                else if (mType == 2) data.onGivePhone.AddLuaCB(OnGivePhone);
            }
            else
            {
                if (mType == 0) data.onGiveGold.RemoveLuaCB(OnGiveGold);
                else if (mType == 1) data.onGiveDiamond.RemoveLuaCB(OnGiveDiamond);
                else if (mType == 2) data.onGivePhone.RemoveLuaCB(OnGivePhone);
            }
        }

        public void SetInfo(long userId, long giveNum, int iconNum)
        {
            EnsureInit();
            // SetInfo has to run before OnShow, because OnShow subscribes using this type.
            mType = iconNum;
            for (var i = 0; i < icons.Count; i++)
            {
                // For example, type 1 with three icons activates icons[1] and hides icons[0] and
                // icons[2].
                if (icons[i] != null) icons[i].SetActive(iconNum == i);
            }
            mUid = userId;
            this.giveNum = giveNum;
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            EnsureInit();
            SubEvent(true);
            if (txtId != null) txtId.text = mUid.ToString(CultureInfo.InvariantCulture);
            var info = Clone.Core.Chat.ChatContext.Current?.Players.GetInfo(mUid);
            // The nickname falls back to an empty string when the player is unknown or has no
            // name.
            if (tXtNickName != null) tXtNickName.text = (info != null ? info.nickName : null) ?? "";
            // The scale defaults to 1 when there is no session. The amount text itself is built by
            // the shared currency rule.
            var goldScale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
            if (txtGoldNum != null)
                txtGoldNum.text = Clone.Core.App.GoldGive.GiveCurrencyRule.ConfirmAmountText(mType, giveNum, goldScale);
        }

        public void BeforeHide() { }
        public void OnHide() { }

        private void OnDisable()
        {
            SubEvent(false);
        }

        private void OnDestroy()
        {
            SubEvent(false);
        }

        private void Hide()
        {
            var host = GetComponent<WindowHost>();
            if (host != null) host.Hide();
        }

        private void BtnGive()
        {
            var data = DataCenterGoldGive.Get();
            // Counted before the type check, so a click with an unknown type still counts.
            GivesAsked++;
            if (mType == 0) data.GiveGold(mUid, giveNum);
            else if (mType == 1) data.GiveDiamond(mUid, giveNum);
            else if (mType == 2) data.GivePhone(mUid, giveNum);
        }

        private void OnGiveGold(int code, long userId, long jqNum)
        {
            // The extra amount in the gold result is not used; all three results go through
            // GiveDone.
            GiveDone(code, userId, 0);
        }

        private void OnGiveDiamond(int code, long userId)
        {
            GiveDone(code, userId, 1);
        }

        private void OnGivePhone(int code, long userId)
        {
            GiveDone(code, userId, 2);
        }

        private void GiveDone(int code, long userId, int type)
        {
            // A request may finish after the window was destroyed.
            if (this == null) return;
            // A nonzero code leaves the window open, and results for any other user are ignored.
            if (code != 0) return;
            if (userId != mUid) return;
            Hide();
            WindowApi.ShowTips(Lang.Tr(Clone.Core.App.GoldGive.GiveCurrencyRule.SuccessTipKey(type)), 2f, false);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnGive")
            {
                BtnGive();
                return;
            }
            // Any other button name shows the notice, in live builds too.
            Toast.NotInCloneYet(clicked);
        }
    }
}
