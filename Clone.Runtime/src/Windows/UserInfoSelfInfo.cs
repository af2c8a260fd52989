/*
 * Fills the profile pane for the signed-in player from UserProfileData: name, gold, diamond,
 * declaration and gender toggles, and passes level, avatar and background to the owning
 * UserInfoWindow. While enabled it listens to UserProfileData's change-sex, refresh-info and
 * refresh-declaration events; each is registered with this instance as the key and removed by that
 * key in OnDisable. A gender button updates the toggles and default avatar at once and sends the
 * profile update. mIsChangeGenderComplete then blocks further gender clicks until a change-sex
 * answer arrives or the pane is enabled again. The rename, avatar and declaration buttons open
 * their editing windows through WindowLaunchers.
 */
using Clone.Core;
using Clone.Runtime.Lobby;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of UserInfoSelfInfo.lua — the self-info pane: own name, gender,
    /// gold/diamond, plus the rename / gender / avatar / declaration action
    /// rows. The panel root doubles as this view.
    /// </summary>
    [PortOf("UserInfoSelfInfo.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UserInfoSelfInfo : MonoBehaviour, IClickHandler
    {
        /// <summary>
        /// Shown by SetDeclaration whenever the stored or refreshed declaration is null or empty.
        /// </summary>
        public const string DefaultDeclaration = "قم بكتابة جملة تصف بها نفسك،لا تتخطى ال 150 حرف!";

        private LuaHost mHost;
        private UserInfoWindow mWindow;
        private GameObject mImgWomanSelect;
        private GameObject mImgManSelect;
        private RTLTextMeshPro mTxtName;
        private GoldTextComponent mTxtGold;
        private DiamondTextComponent mTxtDiamond;
        private GameObject mTxtPhone;
        private DeclarationDisplayer mDeclaration;

        /// <summary>
        /// True when no gender request is pending; starts true and is set true again in Awake,
        /// OnEnable and OnChangeGender.
        /// </summary>
        private bool mIsChangeGenderComplete = true;
        private bool mInit;

        /// <summary>
        /// Called from both Awake and OnEnable; the flag makes the LuaHost lookups run only once.
        /// </summary>
        private void Init()
        {
            if (mInit) return;
            mInit = true;
            mHost = LuaHost.Of(this);
            mWindow = mHost.Port<UserInfoWindow>("window");
            mImgWomanSelect = mHost.Go("imgWomanSelect");
            mImgManSelect = mHost.Go("imgManSelect");
            mTxtName = mHost.Obj<RTLTextMeshPro>("txtName");
            mTxtGold = mHost.Port<GoldTextComponent>("txtGold");
            mTxtDiamond = mHost.Port<DiamondTextComponent>("txtDiamond");
            mTxtPhone = mHost.Go("txtPhone");
            mDeclaration = mHost.Port<DeclarationDisplayer>("declaration");
        }

        private void Awake()
        {
            Init();
            mIsChangeGenderComplete = true;
        }

        private void OnEnable()
        {
            Init();
            // Subscribes on every enable; OnDisable removes all three handlers using this instance
            // as the key.
            InitEvent();
            // An answer missed while disabled must not keep the lock closed.
            mIsChangeGenderComplete = true;
            // Toggles are repainted from the stored sex type, which also drops any earlier
            // unconfirmed choice.
            ResetGender(UserProfileData.SexType);
            mWindow?.InitBasicInfo(
                UserProfileData.Level,
                UserProfileData.AvatarUrl,
                UserProfileData.SexType,
                UserProfileData.HeadFrameId,
                UserProfileData.PartnerFlag,
                null,
                PlayVipData.PlayVipLevelOfAccount > 0);
            // The self pane always takes the window's self background.
            mWindow?.InitSelfBackground();
            SetInfo();
            SetDeclaration(UserProfileData.Declaration, UserProfileData.DeclarationRich);
            // Hides the parent of the phone text, so the whole row goes; nothing in this pane
            // turns it back on.
            if (!UserProfileData.IsShowPhoneRedeem && mTxtPhone != null)
                mTxtPhone.transform.parent.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            // Removal is keyed by this instance, matching the registrations in InitEvent.
            UserProfileData.RemoveRefreshInfo(this);
            UserProfileData.RemoveChangeSex(this);
            UserProfileData.RemoveRefreshDeclaration(this);
        }

        private void InitEvent()
        {
            UserProfileData.AddChangeSex(this, OnChangeGender);
            UserProfileData.AddRefreshInfo(this, UpdateInfo);
            UserProfileData.AddRefreshDeclaration(this, SetDeclaration);
        }

        private void SetInfo()
        {
            if (mTxtName != null) mTxtName.text = UserProfileData.NickName;
            mTxtGold?.SetNum(UserProfileData.JQ, false, false, true);
            mTxtDiamond?.SetNum(UserProfileData.Diamond, false);
        }

        /// <summary>
        /// Runs on the refresh-info event: repaints the texts and redraws the avatar with the
        /// current sex and frame.
        /// </summary>
        private void UpdateInfo()
        {
            SetInfo();
            if (mWindow != null)
            {
                WindowArt.SetAvatar(mWindow.AvatarNode, UserProfileData.AvatarUrl,
                    UserProfileData.SexType, UserProfileData.HeadFrameId);
            }
        }

        /// <summary>
        /// Routes by button name; BtnWoman requests gender 2, BtnMan gender 1, and unknown names
        /// show a toast.
        /// </summary>
        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnChangeImg":
                    BtnChangeImg();
                    break;
                case "BtnRename":
                    BtnRename();
                    break;
                case "BtnWoman":
                    ChangeGender(2);
                    break;
                case "BtnMan":
                    ChangeGender(1);
                    break;
                case "BtnChangeDeclaration":
                    BtnChangeDeclaration();
                    break;
                default:
                    Toast.NotInCloneYet(clicked);
                    break;
            }
        }

        private void BtnChangeImg()
        {
            // Show reports false when the window could not be launched, and a toast is shown
            // instead; the two handlers below work the same way.
            if (!WindowLaunchers.Show("ChangeUserIconWindow"))
            {
                Toast.NotInCloneYet("015 ChangeUserIconWindow");
            }
        }

        private void BtnRename()
        {
            if (!WindowLaunchers.Show("EditUserNameWindow"))
            {
                Toast.NotInCloneYet("023 EditUserNameWindow");
            }
        }

        private void BtnChangeDeclaration()
        {
            if (!WindowLaunchers.Show("EditDeclarationWindow"))
            {
                Toast.NotInCloneYet("022 EditDeclarationWindow");
            }
        }

        private void ResetGender(int type)
        {
            // Type 1 selects the man toggle; any other value, such as 2 or 0, selects the woman
            // toggle.
            mImgWomanSelect?.SetActive(type != 1);
            mImgManSelect?.SetActive(type == 1);
        }

        private void ChangeGender(int type)
        {
            // Ignored when the choice equals the stored gender or while an earlier request is
            // still pending.
            if (UserProfileData.SexType == type || !mIsChangeGenderComplete) return;
            mIsChangeGenderComplete = false;
            // The toggles and default avatar show the new choice before the server answers.
            ResetGender(type);
            ChangeDefAvatar(type);
            UserProfileData.SendUpdateUserProfile(type);
        }

        private void ChangeDefAvatar(int type)
        {
            // Only a player with no avatar URL, i.e. AvatarUrl equal to "", gets the default
            // avatar redrawn for the new gender; a set avatar URL is left alone.
            if (UserProfileData.AvatarUrl != "") return;
            if (mWindow != null)
            {
                WindowArt.SetAvatar(mWindow.AvatarNode, null, type, UserProfileData.HeadFrameId);
            }
        }

        private void OnChangeGender(int type)
        {
            // Guards an event that arrives after the Unity object was destroyed.
            if (this == null) return;
            // Every answer re-arms the lock; type 0 restores the current gender.
            mIsChangeGenderComplete = true;
            if (type == 0) ResetGender(UserProfileData.SexType);
        }

        private void SetDeclaration(string declaration, string declarationRich)
        {
            // Same destroyed-object guard for the refresh-declaration event.
            if (this == null || mDeclaration == null) return;
            if (string.IsNullOrEmpty(declaration)) declaration = DefaultDeclaration;
            mDeclaration.SetTxt(declaration, declarationRich);
        }

        /// <summary>
        /// True while a gender-change request is awaiting its response; the
        /// lock clears in OnChangeGender or when the pane is enabled again.
        /// </summary>
        public bool ChangeGenderPending => !mIsChangeGenderComplete;
    }
}
