/*
 * Ban-list tab that lists every ban held by the current chat context's ban manager and redraws
 * when that manager reports a change. OnEnable draws first and subscribes once, remembering the
 * context so OnDisable unsubscribes from the same one. Refill rebuilds the rows, keeps the scroll
 * offset and shows the full-list marker once the count reaches the limit.
 */
using System.Collections.Generic;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Ban list tab: 黑名单 with remove actions.</summary>
    /// <port_of>UIFriendPageBans.lua</port_of>
    [PortOf("UIFriendPageBans.lua")]
    public class UIFriendPageBans : UIFriendPageBase
    {
        public const int MaxBansNum = 200;                    // Lua fallback

        /// <summary>
        /// The context subscribed to, or null when nothing is registered; it stops the callback
        /// being added twice.
        /// </summary>
        private ChatContext mSubbed;

        private CloneListView Osa => Host.Obj<CloneListView>("bansOsa");
        public int RowCount => Osa != null && Osa.gameObject.activeInHierarchy ? Osa.Count : 0;
        /// <summary>
        /// Read from the context's config, or 200 when there is no context.
        /// </summary>
        private int MaxBans => ChatContext.Current != null ? ChatContext.Current.Friends.GetConfig().maxBansNum : MaxBansNum;

        private void Awake()
        {
            var tip = Host.Obj<TMP_Text>("txtMaxBanTip");
            // Written once in Awake, so the limit shown is whatever MaxBans returned at that
            // moment.
            if (tip != null) tip.text = string.Format("الحد الاقصى للاعبين المحظوريين {0} لاعب", MaxBans);
        }

        private void OnEnable()
        {
            Refill();
            var ctx = ChatContext.Current;
            if (ctx != null && mSubbed == null)
            {
                mSubbed = ctx;
                ctx.Friends.GetMgrBans().onItem.AddLuaCB(OnBanItem);
            }
        }

        private void OnDisable()
        {
            if (mSubbed == null) return;
            mSubbed.Friends.GetMgrBans().onItem.RemoveLuaCB(OnBanItem);
            mSubbed = null;
        }

        private void OnBanItem(int itemIdx, LocalBanPlayerStruct st, bool isAdd)
        {
            if (this == null || Osa == null) return;               // Lua: IsDestroyed()
            // Changes past the drawn rows are ignored; with 10 rows, index 10 still redraws but 11
            // does not.
            if (itemIdx > Osa.Count) return;
            Refill();
        }

        private void Refill()
        {
            var items = new List<LocalBanPlayerStruct>();
            ChatContext.Current?.Friends.GetMgrBans().ForEachBan(info => items.Add(info));

            SetHaveDataView(Osa, Host.Go("goNoDataState"), items.Count > 0);
            FillKeepScroll(Osa, items.Count, (go, i) => go.GetComponentInChildren<UIFriendItemBan>(true)?.OnModelAttached(items[i]));
            TrySetFullDataView(items.Count);
        }

        private void TrySetFullDataView(int count)
        {
            var goFull = Host.Go("goFullData");
            if (goFull == null) return;
            // SetHaveDataView has just hidden the list if it is empty, so an empty list never
            // shows the full marker.
            if (Osa == null || !Osa.gameObject.activeSelf)
            {
                goFull.SetActive(false);
                return;
            }
            // With a limit of 200, the marker shows at 200 bans or more.
            goFull.SetActive(count >= MaxBans);
        }
    }
}
