/*
 * Renders one row of the giving history and lets the user delete that record. UpdateFromModel lays
 * out the row from a record and a row index, and shows the amount as gold, phone card or diamonds
 * depending on the record's prop id. A delete requester is created on each enable. When a delete
 * succeeds, its response shows a success tip, pulls the shared history again and flushes the data
 * center.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json.Linq;
using Clone.Core.App.GoldGive;
using Clone.Runtime.Lobby;

namespace Clone.Runtime.Windows
{
    // One row of the present/gold-gift giving history, created from
    // the prefab by the history window's list view. Port of
    // UIGoldGiveHistoryItem.lua.
    [PortOf("UIGoldGiveHistoryItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIGoldGiveHistoryItem : MonoBehaviour, IClickHandler
    {
        /// <summary>
        /// X positions of the time label with and without the delete button shown; the label's y is
        /// kept.
        /// </summary>
        private const float TimeXWithDelete = -139.2f;
        private const float TimeXWithoutDelete = -239.15f;

        private GameObject goBG, btndeletObj;
        private RectTransform timePosition;
        private TMP_Text txtTime, txtName;
        private CurrencyTextComponent compNum;
        private long mId;
        private long mGiveUserId;
        private GoldGiveRequester mDeleteReq;
        private bool mInit;

        public long RecordId { get { return mId; } }
        // External binding seam for the row's number display
        public CurrencyTextComponent Num { get { EnsureInit(); return compNum; } }

        private void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            var host = LuaHost.Of(this);
            goBG = host.Go("goBG");
            timePosition = host.Obj<RectTransform>("timePosition");
            txtTime = host.Obj<TMP_Text>("txtTime");
            txtName = host.Obj<TMP_Text>("txtName");
            compNum = host.Port<CurrencyTextComponent>("compNum");
            btndeletObj = host.Go("btndeletObj");
        }

        private void Awake()
        {
            EnsureInit();
            if (compNum != null)
                compNum.SetDecimalNum(3);
        }

        private void OnEnable()
        {
            // A new requester is built on every enable, and its handler is removed on disable, so
            // a disabled row does not handle its responses.
            mDeleteReq = new GoldGiveRequester("删除赠送记录", 1);
            mDeleteReq.onResponse += OnGetDelete;
        }

        private void OnDisable()
        {
            if (mDeleteReq != null)
                mDeleteReq.onResponse -= OnGetDelete;
        }

        public void UpdateFromModel(GoldGiveHistoryInfo hInfo, int idx)
        {
            EnsureInit();
            var yPos = timePosition != null ? timePosition.anchoredPosition.y : 0f;
            var canDelete = GoldGiveAccount.CanDeleteJQGiveRecord;
            if (btndeletObj != null) btndeletObj.SetActive(canDelete);
            // Only x changes: y is read first and written back.
            if (timePosition != null)
                timePosition.anchoredPosition = new Vector2(canDelete ? TimeXWithDelete : TimeXWithoutDelete, yPos);
            // The list passes a 1-based index, so the background shows on odd indexes, that is, on
            // every other row starting with the first.
            if (goBG != null) goBG.SetActive(idx % 2 != 0);
            mId = hInfo.id;
            mGiveUserId = hInfo.receiveUserId;
            if (txtTime != null) txtTime.text = hInfo.createDate;
            if (txtName != null) txtName.text = hInfo.receiveUserName;
            // Prop id 0 is shown as gold, 7000 as phone card and 1 as diamonds. For any other id
            // the number display is not updated.
            if (hInfo.propId == 0)
            {
                if (compNum != null) compNum.SetGoldNum(hInfo.JQNum);
            }
            else if (hInfo.propId == 7000)
            {
                if (compNum != null) compNum.SetPhoneCardNum(hInfo.JQNum);
            }
            else if (hInfo.propId == 1)
            {
                if (compNum != null) compNum.SetDiamondNum(hInfo.JQNum);
            }
        }

        private void BtnDelete()
        {
            if (mDeleteReq == null) return;
            // Sends only the record id; the result arrives in OnGetDelete.
            mDeleteReq.Request("vip/deleteGiveRecord.do",
                new Dictionary<string, string> { { "id", mId.ToString(CultureInfo.InvariantCulture) } });
        }

        private void OnGetDelete(int code, JObject info, object[] args)
        {
            // Nonzero codes are dropped without a message.
            if (code != 0) return;
            WindowApi.ShowTips(Lang.Tr("成功"), 2f, false);
            var data = DataCenterGoldGive.Get();
            // The history is pulled again, and the data center flushed, only after a successful
            // delete.
            data.mgrHistory.Pull();
            data.FlushContent();
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnDelete")
            {
                BtnDelete();
                return;
            }
            Toast.NotInCloneYet(clicked);
        }
    }
}
