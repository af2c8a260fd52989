using System.Globalization;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Chat
{
    /// <summary>
    /// Port of ChatContentUnRead.lua: the "new messages" button over a chat list. It counts the messages
    /// that arrived while the list was scrolled up; a click takes the page to the bottom.
    /// </summary>
    [PortOf("ChatContentUnRead.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatContentUnRead : MonoBehaviour, IClickHandler
    {
        private TMP_Text mTxtCount;
        private ChatPageBase mPage;
        private int mCount;
        private bool mInit;

        private void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            mTxtCount = LuaHost.Of(this).Obj<TMP_Text>("txtCount");
        }

        private void Awake() { EnsureInit(); }

        /// <summary>One more unread message on <paramref name="page"/>; the page a click scrolls is the last one counted.</summary>
        public void AddUnRead(ChatPageBase page)
        {
            EnsureInit();
            mPage = page;
            mCount++;
            if (mTxtCount != null) mTxtCount.text = mCount.ToString(CultureInfo.InvariantCulture);
            gameObject.SetActive(true);
        }

        /// <summary>Hides the button and forgets the count.</summary>
        public void Hide()
        {
            mCount = 0;
            mPage = null;
            gameObject.SetActive(false);
        }

        public bool GetActive() { return gameObject.activeSelf; }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Whatever button of this object was clicked, it means "to the end".
            ChatPageBase page = mPage;
            Hide();
            if (page != null) page.ScrollToEnd();
        }
    }
}
