/*
 * Shows an invite button for one friend. After an invite is sent, it shows a cooldown label that
 * counts down until the button returns. SetInfo stores the friend id and use type and asks the
 * invite manager whether inviting is allowed. If it is not, a coroutine polls the manager every
 * half second of real time and rewrites the remaining seconds until the manager allows inviting
 * again. A successful send records a deadline in the manager, and the same countdown then tracks
 * it, so the cooldown state is kept by the manager rather than by the row.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using TMPro;

namespace Clone.Runtime.Windows
{
    // Friend list item op button that invites a friend, with a
    // cooldown display per use type. Port of
    // UIFriendSubItemOpInvite.lua. The friend-room invitation use has
    // no sender, so that invite only logs a warning.
    [PortOf("UIFriendSubItemOpInvite.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIFriendSubItemOpInvite : MonoBehaviour, IClickHandler
    {
        private LuaHost mHost;
        private GameObject mGoInvite;
        private GameObject mGoInvited;
        private TMP_Text mTxtTime;
        private long mUid;
        /// <summary>
        /// Selects how an invite is sent. Only 3 actually sends; 2 logs a warning, and any value
        /// other than 3 ends in the failure log in BtnInvite.
        /// </summary>
        private int mUseType;
        /// <summary>
        /// At most one countdown runs per row, because SetCountDown stops the old one before
        /// starting another.
        /// </summary>
        private Coroutine mCoCountDown;

        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mGoInvite = mHost.Go("goInvite");
            mGoInvited = mHost.Go("goInvited");
            mTxtTime = mHost.Obj<TMP_Text>("txtTime");
        }

        // Test observation: the invite button is the shown state.
        public bool ShowsInvite { get { return mGoInvite != null && mGoInvite.activeSelf; } }
        public string TimeText { get { return mTxtTime != null ? mTxtTime.text : null; } }
        public long Uid { get { return mUid; } }

        public void SetInfo(long id, int useType)
        {
            EnsureInit();
            mUid = id;
            mUseType = useType;
            SetCountDown();
        }

        private void SetCountDown()
        {
            var ctx = Clone.Core.Chat.ChatContext.Current;
            if (ctx == null) return;
            var mgr = ctx.Friends.GetMgrInvite();
            // When the manager allows inviting, the invite view is shown and no countdown is
            // started.
            if (mgr.CanInviteAndUpdate(mUid, mUseType))
            {
                SetCanInviteView(true);
                return;
            }
            SetCanInviteView(false);
            if (mCoCountDown != null)
            {
                StopCoroutine(mCoCountDown);
                mCoCountDown = null;
            }
            // StartCoroutine cannot run on an inactive object, so a disabled row only gets the
            // remaining time written once, until the next SetInfo.
            if (isActiveAndEnabled)
            {
                mCoCountDown = StartCoroutine(CountDownCo(mgr));
            }
            else
            {
                RefreshTime(mgr);
            }
        }

        private IEnumerator CountDownCo(Clone.Core.Chat.Data.MgrFriendInvite mgr)
        {
            // One waiter is reused for every tick. Realtime waiting keeps the countdown
            // independent of Time.timeScale.
            var waiter = new WaitForSecondsRealtime(0.5f);
            while (true)
            {
                if (mgr.CanInviteAndUpdate(mUid, mUseType))
                {
                    SetCanInviteView(true);
                    break;
                }
                RefreshTime(mgr);
                yield return waiter;
            }
            // Cleared when the loop ends on its own, so the field only refers to a running
            // countdown.
            mCoCountDown = null;
        }

        private void RefreshTime(Clone.Core.Chat.Data.MgrFriendInvite mgr)
        {
            if (mTxtTime != null) mTxtTime.text = GetTimeStr(mgr.GetRestInviteTime(mUid, mUseType));
        }

        private void SetCanInviteView(bool canInvite)
        {
            if (mGoInvite != null) mGoInvite.SetActive(canInvite);
            if (mGoInvited != null) mGoInvited.SetActive(!canInvite);
        }

        public static string GetTimeStr(double time)
        {
            // Rounds up so that any fraction shows a whole second: 4.2 gives "(5s)" and 0.1 gives
            // "(1s)". The invariant culture keeps the digits fixed across locales.
            return "(" + ((long)Math.Ceiling(time)).ToString(CultureInfo.InvariantCulture) + "s)";
        }

        private void BtnInvite()
        {
            var ctx = Clone.Core.Chat.ChatContext.Current;
            if (ctx == null) return;
            var isSuc = false;
            // Use type 2 only warns and leaves isSuc false, so it falls through to the failure log
            // below.
            if (mUseType == 2)
            {
                Debug.LogWarning("[Clone windows] 100: the Invite use (friend-room invitation, UIFrdRoomReadyWindow) has no sender");
            }
            else if (mUseType == 3)
            {
                // A null share parameter is sent as an empty string.
                var param = ctx.Friends.chatShareParam != null ? ctx.Friends.chatShareParam.ToString() : "";
                isSuc = Clone.Core.Chat.Data.TxtPicShare.SendTxtPicShare(
                    ctx, param, Clone.Core.Chat.Messages.Chat_EChatChannel.Private, mUid);
            }
            var mgr = ctx.Friends.GetMgrInvite();
            if (isSuc)
            {
                // The deadline is the host's realtime clock plus the manager's cooldown. For
                // example, time 100 and inviteCd 30 give 130, and SetCountDown then counts the
                // seconds left.
                var deadTime = ctx.Host.RealtimeSinceStartup + mgr.inviteCd;
                mgr.SetInviteDeadTime(mUid, deadTime, mUseType);
                SetCountDown();
            }
            else
            {
                ctx.Host.LogError("Send to friend fail");
            }
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnInvite":
                    BtnInvite();
                    break;
                case "BtnInvited":
                    // The already-invited item has no action
                    break;
                default:
                    if (!CloneApp.IsLive) Toast.NotInCloneYet(clicked);
                    break;
            }
        }
    }
}
