using System;
using System.Collections.Generic;
using Clone.Core.App.Windows;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// RankData.lua -- one rank tab's data manager. Pages the server 10 at a
    /// time. Data survives the window closing.
    /// </summary>
    public sealed partial class RankData
    {
        /// <summary>
        /// Rank tab type ids, passed in through the constructor.
        /// </summary>
        public const int Gold = 1;
        public const int CZ = 2;
        public const int Give = 3;
        public const int BGame = 4;

        /// <summary>Rows per page.</summary>
        public const int PageCount = 10;

        public readonly int rankType;
        public List<JObject> data = new List<JObject>();
        public int myRank;
        public int total;
        public long rank1JQ;
        public long myJQ;
        public event Action onGetData;

        readonly SequencePager mReq = new SequencePager(PageCount);
        string mTimeFlag = "";

        public RankData(int rankType) { this.rankType = rankType; }

        public void ReqFirstPage()
        {
            data = new List<JObject>();
            // Upgrade is called on each reset, so a restart sets the pager back before page 1 is
            // asked for.
            mReq.Upgrade();
            mTimeFlag = "";
            // Fetches only when the pager accepts page 1; an earlier list is dropped either way.
            if (mReq.ReqByPage(1)) Fetch(1);
        }

        /// <summary>False when the list is exhausted.</summary>
        public bool ReqNextPage()
        {
            // A page of 0 means there is nothing more to request.
            int page = mReq.ReqNextPage();
            if (page == 0) return false;
            Fetch(page);
            return true;
        }

        void Clear()
        {
            rank1JQ = 0;
            total = 0;
            myRank = 0;
            myJQ = 0;
            mReq.Upgrade();
            data = new List<JObject>();
            mTimeFlag = "";
            // Listeners are notified after the fields reset, so they draw an empty rank.
            onGetData?.Invoke();
        }

        /// <summary>
        /// The podium shows rows 1-3; the rest go in the scrollview. Null when
        /// 3 or fewer rows exist.
        /// </summary>
        public List<JObject> RestAfterTopThree()
        {
            // Example: 5 rows give rows 4 and 5, that is indexes 3-4; 3 or fewer give null rather
            // than an empty list.
            return data.Count >= 4 ? data.GetRange(3, data.Count - 3) : null;
        }
    }

    /// <summary>
    /// RankItemBase.lua -- the rank items' shared half: the avatar click and
    /// the SetItemInfo/SetState interface.
    /// </summary>
    [RequireComponent(typeof(LuaHost))]
    public abstract class RankItemBase : MonoBehaviour, IClickHandler
    {
        /// <summary>The row's user id; 0 when unset.</summary>
        [NonSerialized] public long rowUserId;

        public abstract void SetItemInfo(JObject info, int rankNum, RankData mgr);

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // The avatar tap opens the user's profile; the local player's own
            // row shows none.
            if (clicked == "OnAvatarClick")
            {
                // A row with user id 0 or the local player's own id opens no profile.
                if (rowUserId != 0 && !UserProfileData.IsSelf(rowUserId))
                    UserInfoWindow.ShowUserInfoWindow(rowUserId);
            }
            else Toast.NotInCloneYet(clicked);
        }

        public virtual void SetState(bool state) { }
    }
}
