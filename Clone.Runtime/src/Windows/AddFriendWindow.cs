/*
 * Shows another chat player's card and lets the local player send that player a friend request
 * with an optional remark. ShowFor opens the window only when the window system exists, the window
 * is registered and the chat data already knows the player, and it then hands the uid to SetInfo.
 * OnShow looks that uid up again to fill the card. The send click posts an Apply operation for
 * that uid and closes the window.
 */
using TMPro;
using Clone.Core.App.Windows;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;
using Clone.Runtime.Lobby;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// AddFriendWindow.lua: the player card (name/id/gender, avatar) with
    /// the remark input; Send turns it into a friend-ask operation.
    /// The uid the window shows is SetInfo's.
    /// </summary>
    [PortOf("AddFriendWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class AddFriendWindow : MonoBehaviour, IClickHandler, IWindowEvents
    {
        public const string WindowName = "AddFriendWindow";

        /// <summary>
        /// Friend requests built and sent.
        /// </summary>
        public static int Sent { get; private set; }

        private LuaHost mHost;
        private TMP_Text txtName;
        private TMP_Text txtId;
        private Image imgGender;
        private Avatar avatar;
        private TMP_InputField inputTxt;

        /// <summary>
        /// Zero until SetInfo runs; OnShow and the send click both read it.
        /// </summary>
        private long mUid;

        /// <summary>
        /// Binds the named children once; a non-null mHost marks the work as done, so repeated
        /// calls cost nothing.
        /// </summary>
        private void EnsureInit()
        {
            if (mHost != null)
            {
                return;
            }
            mHost = LuaHost.Of(this);
            txtName = mHost.Obj<TMP_Text>("txtName");
            txtId = mHost.Obj<TMP_Text>("txtId");
            imgGender = mHost.Obj<Image>("imgGender");
            avatar = mHost.Port<Avatar>("avatar");
            inputTxt = mHost.Obj<TMP_InputField>("inputTxt");
        }

        public static bool ShowFor(long userId)
        {
            WindowSystem sys = WindowSystem.Current;
            // Unlike the helpers in AccountBind, a missing window here returns false without a
            // toast.
            if (sys == null || !WindowRegistry.Has(WindowName))
            {
                return false;
            }
            if (ChatContext.Current?.Players.GetInfo(userId) == null)
            {
                Debug.LogWarning("[Clone windows] 011: player not in the chat data");
                return false;
            }
            sys.UI.ShowWindow(WindowName, w =>
                ((w.View as WindowHost)?.GetComponent<AddFriendWindow>())
                    ?.SetInfo(userId));
            return true;
        }

        public void SetInfo(long uid)
        {
            mUid = uid;
        }

        public void BeforeShow()
        {
        }

        public void OnShow()
        {
            EnsureInit();
            PlayerBasicInfo info = ChatContext.Current?.Players.GetInfo(mUid);
            // An unknown uid returns before any field is written, so the card keeps whatever the
            // last show put there.
            if (info == null)
            {
                return;
            }
            UIFriendSubItemInfo.SetImgGender(imgGender, info.gender);
            if (txtId != null)
            {
                txtId.text = info.userId.GetValueOrDefault().ToString();
            }
            if (txtName != null)
            {
                txtName.text = info.nickName;
            }
            if (inputTxt != null)
            {
                // Clearing the remark stops text typed for one player from carrying over to the
                // next.
                inputTxt.text = "";
            }
            avatar?.Set(info.avatarUrl, info.gender.GetValueOrDefault(),
                info.avatarFrameId.GetValueOrDefault());
        }

        public void BeforeHide()
        {
        }

        public void OnHide()
        {
        }

        private void Hide()
        {
            GetComponent<WindowHost>()?.Hide();
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnCloseClick":
                    Hide();
                    break;
                case "OnSendClick":
                    string remark = inputTxt != null ? inputTxt.text : "";
                    // The remark is sent as typed, or empty when the input field is absent, and
                    // the result of the send is not checked.
                    FriendMsgLayer.SendFriendOp(
                        Chat_EFriendOperationMsgType.Apply,
                        mUid, remark);
                    // Counts every send click, whatever the send's outcome; nothing in this class
                    // resets it.
                    Sent++;
                    Hide();
                    break;
                default:
                    // Any other button name only toasts its label.
                    Toast.NotInCloneYet(clicked);
                    break;
            }
        }
    }
}
