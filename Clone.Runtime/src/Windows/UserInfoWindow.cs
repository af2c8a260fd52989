/*
 * Runs the shared profile window for any player. ShowUserInfoWindow opens it through WindowSystem
 * and passes the userId to SetInfo, and OnShow then activates either UserInfoSelfInfo or
 * UserInfoOtherInfo. Those panes call back into it to paint level, avatar, icon row, dealer name
 * and background, to show or hide the wait indicator and to close the window. Reset runs on every
 * enable and every SetInfo; it hides both panes and the declaration block and restores the
 * placeholder avatar and level, so activating a pane in OnShow runs that pane's OnEnable again.
 * BeforeShow can refuse the opening for other players, and the only handled click copies the shown
 * id to the clipboard.
 */
using System.Globalization;
using Clone.Core;
using Clone.Core.App.Windows;
using Clone.Runtime.Lobby;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of UserInfoWindow.lua — the player-profile window. Self and other
    /// players share one shell; which info pane shows is decided in OnShow
    /// from the userId passed to <see cref="ShowUserInfoWindow"/>.
    /// </summary>
    [PortOf("UserInfoWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UserInfoWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "UserInfoWindow";

        /// <summary>
        /// Fixed height that SetDeclaration gives the declaration block; its width is kept as laid
        /// out.
        /// </summary>
        private const float DeclarationHeight = 266;

        /// <summary>
        /// Local position SetDeclaration gives the icon row.
        /// </summary>
        private static readonly Vector3 ScrollMyPosition = new Vector3(-315, 89, 0);
        private static readonly Vector3 ScrollOtherPosition = new Vector3(-315, 123, 0);
        private static readonly Vector3 DeclarationPosition = new Vector3(0, 158, 0);

        /// <summary>
        /// The default personal background prop, used for the self pane.
        /// </summary>
        public const int DefaultUserBgPropId = 4300;

        /// <summary>
        /// Background prop id that marks the vip background.
        /// </summary>
        public const int UserVipBgPropIdNil = int.MinValue;

        private LuaHost mHost;
        private RectTransform mRectTrRoot;
        private RectTransform mTranDeclaration;
        private RectTransform mRectIcon;
        private RTLTextMeshPro mTextId;
        private RTLTextMeshPro mTxtLevel;
        private RTLTextMeshPro mTxtDealerName;
        private GameObject mAvatar;
        private GameObject mObjDeclarationButton;
        private GameObject mObjDealer;
        private GameObject mToggleGroup;
        private GameObject mGoVipBg;
        private GameObject mGoNormalBg;
        private UserInfoSelfInfo mSelfInfo;
        private UserInfoOtherInfo mOtherInfo;
        private PlayerIconScroll mIconScroll;
        private UIToggle mUserInfoToggle;
        private UIToggle mBagToggle;

        /// <summary>
        /// Set only by SetInfo; the panes read it through GetUserId.
        /// </summary>
        private long mUserId;
        /// <summary>
        /// Computed once in SetInfo from UserProfileData.IsSelf.
        /// </summary>
        private bool mIsSelf;
        /// <summary>
        /// Awake can be reached several times, so this flag keeps the lookups to the first call.
        /// </summary>
        private bool mAwake;

        /// <summary>
        /// Open the window for another player (or self when
        /// userId == UserProfileData.UserId); returns false when the window
        /// is not registered or already open.
        /// </summary>
        public static bool ShowUserInfoWindow(long userId)
        {
            // Without a window system or a registered window, a toast is shown and false returned.
            WindowSystem sys = WindowSystem.Current;
            if (sys == null || !WindowRegistry.Has(WindowName))
            {
                Toast.NotInCloneYet("155 UserInfoWindow");
                return false;
            }
            // An open window is not retargeted; the call returns false and keeps showing the
            // current player.
            if (sys.UI.IsActiveWindow(WindowName)) return false;
            // The callback receives the window model; SetInfo runs only when its view is a
            // WindowHost that carries this component.
            sys.UI.ShowWindow(WindowName, model =>
            {
                (model.View as WindowHost)?.GetComponent<UserInfoWindow>()
                    ?.SetInfo(userId);
            });
            // Records whether the request was for self or another player.
            CloneApp.Note("ShowUserInfoWindow("
                + (UserProfileData.IsSelf(userId) ? "self" : "other") + ")");
            return true;
        }

        private void Awake()
        {
            // Reachable from SetInfo, AvatarNode, OnEnable and OnShow, any of which may come
            // before Unity's own Awake.
            if (mAwake) return;
            mAwake = true;
            mHost = LuaHost.Of(this);
            // A missing root/Scale node, or one that is not a RectTransform, leaves mRectTrRoot
            // null and OnShow then skips the scale reset.
            Transform root = transform.Find("root/Scale");
            mRectTrRoot = root as RectTransform;
            mAvatar = mHost.Go("avatar");
            mTextId = mHost.Obj<RTLTextMeshPro>("textId");
            mTxtLevel = mHost.Obj<RTLTextMeshPro>("txtLevel");
            mIconScroll = mHost.Port<PlayerIconScroll>("iconScroll");
            mSelfInfo = mHost.Port<UserInfoSelfInfo>("selfInfo");
            mOtherInfo = mHost.Port<UserInfoOtherInfo>("otherInfo");
            mTranDeclaration =
                mHost.Go("tranDeclaration")?.transform as RectTransform;
            mObjDeclarationButton = mHost.Go("objDeclarationButton");
            mTxtDealerName = mHost.Obj<RTLTextMeshPro>("txtDealerName");
            mObjDealer = mHost.Go("objDealer");
            mRectIcon = mHost.Go("rectIcon")?.transform as RectTransform;
            mUserInfoToggle = mHost.Port<UIToggle>("userInfoToggle");
            mBagToggle = mHost.Port<UIToggle>("bagToggle");
            mToggleGroup = mHost.Go("toggleGroup");
            mGoVipBg = mHost.Go("goVipBg");
            mGoNormalBg = mHost.Go("goNormalBg");
        }

        public void SetInfo(long userId)
        {
            // References must exist before Reset touches them.
            Awake();
            // Reset hides both panes before the id is stored. Each pane reads GetUserId in its
            // OnEnable, which runs when OnShow activates it, so SetInfo has to come before OnShow.
            Reset();
            mUserId = userId;
            mIsSelf = UserProfileData.IsSelf(userId);
        }

        public long GetUserId()
        {
            return mUserId;
        }

        public GameObject AvatarNode
        {
            // Runs Awake first so a pane can reach the avatar even before this window woke.
            get { Awake(); return mAvatar; }
        }

        public bool GetIsSelf()
        {
            return mIsSelf;
        }

        private void OnEnable()
        {
            Awake();
            // Hiding the panes here makes OnShow's activation trigger their OnEnable afresh.
            Reset();
        }

        public void BeforeShow()
        {
            // Self always passes; other players only while the private
            // domain is closed.
            BaseWindow model =
                GetComponent<WindowHost>()?.Model;
            // Acts only on a precondition that is still true; a false one stays false. A missing
            // session counts as a closed private domain, so the window may open.
            if (model != null && model.ShowPrecondition)
            {
                model.ShowPrecondition =
                    mIsSelf || CloneApp.Session?.OpenPrivateDomain != true;
            }
        }

        public void OnShow()
        {
            Awake();
            mUserInfoToggle?.Select();
            mBagToggle?.Unselect();
            // The tab toggles show only when the id equals the viewer's own UserId.
            mToggleGroup?.SetActive(mUserId == UserProfileData.UserId);

            bool openDeclaration = UserProfileData.IsOpenDeclaration;
            mTranDeclaration?.gameObject.SetActive(openDeclaration);
            if (openDeclaration)
            {
                bool hasDeclaredTxt =
                    !string.IsNullOrEmpty(UserProfileData.DeclarationRich);
                // The declaration button shows only on the self pane when no rich declaration is
                // stored; while declarations are closed its state is left untouched.
                mObjDeclarationButton?.SetActive(mIsSelf && !hasDeclaredTxt);
            }
            if (mTextId != null)
            {
                mTextId.text = "ID:"
                    + mUserId.ToString(CultureInfo.InvariantCulture);
            }
            // Activating a pane runs its OnEnable, which for the other-player pane sends the info
            // request for mUserId.
            mSelfInfo?.gameObject.SetActive(mIsSelf);
            mOtherInfo?.gameObject.SetActive(!mIsSelf);
            if (mRectTrRoot != null)
                mRectTrRoot.localScale = Vector3.one;
            // Applies the fixed declaration and icon-row layout after the panes are switched.
            SetDeclaration();
        }

        private void SetDeclaration()
        {
            if (mTranDeclaration != null)
            {
                Rect rect = mTranDeclaration.rect;
                // Keeps the current width and forces the height to DeclarationHeight.
                mTranDeclaration.sizeDelta = new Vector2(rect.width, DeclarationHeight);
                mTranDeclaration.localPosition = DeclarationPosition;
            }
            if (mRectIcon != null)
            {
                mRectIcon.localScale = Vector3.one;
                mRectIcon.localPosition = ScrollMyPosition;
            }
        }

        /// <summary>
        /// Paint the pane's basic info: level, avatar, icon row and, for
        /// other players, the partner's real name.
        /// </summary>
        public void InitBasicInfo(
            int level, string avatarUrl, int gender, int frameId,
            int partnerFlag, string partnerRealName, bool vipIcon)
        {
            if (mTxtLevel != null)
            {
                mTxtLevel.text = level.ToString(CultureInfo.InvariantCulture);
            }
            WindowArt.SetAvatar(mAvatar, avatarUrl, gender, frameId);
            mIconScroll?.SetInfo(vipIcon, partnerFlag, false);
            // The dealer name shows only for other players and only when the name is non-empty.
            bool showRealName = !string.IsNullOrEmpty(partnerRealName) && !mIsSelf;
            mObjDealer?.SetActive(showRealName);
            if (showRealName && mTxtDealerName != null)
            {
                mTxtDealerName.text = partnerRealName;
            }
            // A partnerFlag of 1 or more reapplies the declaration and icon layout; 0 leaves it as
            // it is.
            if (partnerFlag >= 1) SetDeclaration();
        }

        /// <summary>
        /// The self pane paints the background of the default prop.
        /// </summary>
        public void InitSelfBackground()
        {
            int propId = DefaultUserBgPropId;
            // With DefaultUserBgPropId at 4300 the comparison with int.MinValue is false, so the
            // self pane gets the normal background.
            SetBackground(propId == UserVipBgPropIdNil);
        }

        public void InitOtherBackground(int? personalHeadBg)
        {
            // A null value or any id other than int.MinValue gives the normal background.
            SetBackground(personalHeadBg.HasValue
                          && personalHeadBg.Value == UserVipBgPropIdNil);
        }

        private void SetBackground(bool vip)
        {
            mGoVipBg?.SetActive(vip);
            mGoNormalBg?.SetActive(!vip);
        }

        private void Reset()
        {
            // The declaration block stays hidden until OnShow turns it on when declarations are
            // open.
            mTranDeclaration?.gameObject.SetActive(false);
            mIconScroll?.Reset();
            // The level reads "1" until a pane calls InitBasicInfo.
            if (mTxtLevel != null) mTxtLevel.text = "1";

            SetNoneAvatar();
            mSelfInfo?.gameObject.SetActive(false);
            mOtherInfo?.gameObject.SetActive(false);
        }

        private void SetNoneAvatar()
        {
            // The image is found through the avatar's own LuaHost; if either it or the placeholder
            // texture is missing, the texture is left unchanged.
            RawImage rawImage = mAvatar?.GetComponent<LuaHost>()
                ?.Go("imgAvatar")?.GetComponent<RawImage>();
            Texture2D tex = WindowRegistry.FindUserIcon("img_wanjia_bg");
            if (rawImage != null && tex != null)
            {
                rawImage.texture = tex;
            }
        }

        public void ShowWait()
        {
            // Does nothing when there is no WindowHost or model; HideWait works the same way.
            GetComponent<WindowHost>()?.Model?.ShowWait();
        }

        public void HideWait()
        {
            GetComponent<WindowHost>()?.Model?.HideWait();
        }

        public void Hide()
        {
            // Closes through the WindowHost; the panes call this after ban, delete or a started
            // chat.
            GetComponent<WindowHost>()?.Hide();
        }

        public void BeforeHide() { }

        public void OnHide() { }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Only BtnCopy is handled; every other name shows a toast.
            if (clicked == "BtnCopy")
            {
                BtnCopy();
                return;
            }
            Toast.NotInCloneYet(clicked);
        }

        private void BtnCopy()
        {
            // Invariant culture keeps the copied id as plain digits, matching the "ID:" label.
            GUIUtility.systemCopyBuffer = mUserId.ToString(CultureInfo.InvariantCulture);
            WindowApi.ShowTips(Lang.Tr("复制成功"));
        }
    }
}
