/*
 * Fills one row of a notice list. OnUpdateViewsHolder looks up the row's notice in the current
 * scene's notice list and writes its title into both button labels. It lights the select image
 * only on the row whose index equals the stored shown index, and that row also pushes the list to
 * NoticeWindow. A BtnSelect click stores this row's index as the shown one, then asks the window
 * to refresh its info and its rows.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    [PortOf("NoticeWindowItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class NoticeWindowItem : MonoBehaviour, IClickHandler
    {
        /// <summary>
        /// Both fields are cached by OnUpdateViewsHolder and reused by BtnSelect, so a click before
        /// the first update works on a null list and index 0.
        /// </summary>
        List<JObject> mData;
        int mIndex;

        public void OnUpdateViewsHolder(int itemIndex)
        {
            var host = LuaHost.Of(this);
            mData = NoticeWindowData.GetNowSceneNoticeInfo();
            mIndex = itemIndex;

            // defensive read: missing info logs the index
            JObject info = (mData != null && mIndex >= 0 && mIndex < mData.Count)
                ? mData[mIndex] : null;
            if (info == null)
            {
                Debug.LogWarning(
                    $"[Clone windows] 052: notice info missing at {mIndex}");
                return;
            }

            // A string title is taken as is and any other token type becomes its JSON text. A
            // missing title becomes an empty string.
            string title = info["title"]?.Type == JTokenType.String
                ? (string)info["title"] : info["title"]?.ToString() ?? "";
            TMP_Text both = host.Obj<TMP_Text>("textBtn");
            TMP_Text sel = host.Obj<TMP_Text>("textBtnSelect");
            if (both != null) both.text = title;
            if (sel != null) sel.text = title;

            GameObject selectImg = host.Go("selectImage");
            // Every row that is not the shown one clears its image, so a reused row does not keep
            // an old highlight.
            if (itemIndex == NoticeWindowData.GetShowNoticeIndex())
            {
                if (selectImg != null) selectImg.SetActive(true);
                host.Port<NoticeWindow>("noticeWindow")?.RefreshInfo(mData);
            }
            else if (selectImg != null)
                selectImg.SetActive(false);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnSelect") BtnSelect();
        }

        void BtnSelect()
        {
            var host = LuaHost.Of(this);
            // The index is stored before the refresh calls, so any row passed through
            // OnUpdateViewsHolder afterwards compares against the new index.
            NoticeWindowData.SetShowNoticeIndex(mIndex);
            host.Go("selectImage")?.SetActive(true);
            var win = host.Port<NoticeWindow>("noticeWindow");
            win?.RefreshInfo(mData);
            win?.RefreshRows();
        }
    }
}
