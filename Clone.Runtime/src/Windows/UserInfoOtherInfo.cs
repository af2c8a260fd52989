/*
 * Fills the profile pane for a player other than the viewer. On each enable it asks the server for
 * that player's total info, using the id held by the owning UserInfoWindow. It then paints the
 * name, gender icon, gold (masked when the privacy bit is set), declaration and dealer link
 * buttons, and passes level, avatar and background to the window. The answer is applied one yield
 * later and only if its request token still matches, so a disable or a newer request drops it.
 * Friend and ban state come from UserInfoChatBridge, whose friend-changed event swaps the friend
 * and non-friend button groups. Clicks are routed by button name to ban, add, delete, chat and
 * give-gold actions, several of which close the window when they succeed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core;
using Clone.Core.App.Numbers;
using Clone.Runtime.Lobby;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of UserInfoOtherInfo.lua — the other-player detail pane: name,
    /// gender, gold display, chat/ban/report/delete action rows and the
    /// partner-channel links. The panel root doubles as this view.
    /// </summary>
    [PortOf("UserInfoOtherInfo.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UserInfoOtherInfo : MonoBehaviour, IClickHandler
    {
        /// <summary>
        /// Shown by SetDeclaration whenever the answer's declaration is null or empty.
        /// </summary>
        public const string DefaultDeclaration = "هذا اللاعب غير مجتهد ، لم يبقي اى شئ!";
        /// <summary>
        /// Sprite names resolved through WindowRegistry.FindSprite; the female name is also
        /// compared with the prefab's current sprite in Init.
        /// </summary>
        public const string MaleIcon = "icon_ty_Gender_01";
        public const string FemaleIcon = "icon_ty_Gender_02";

        // Request tokens are shared by all instances and never reused, so a
        // late answer can never match a newer request.
        private static int sRequestSeq;

        /// <summary>
        /// All references below are filled once by Init from named entries of the LuaHost on this
        /// object; any of them may be null and each use checks for that.
        /// </summary>
        private LuaHost mHost;
        private UserInfoWindow mWindow;
        private TMPro.TMP_Text mTxtNickName;
        private Image mImgGender;
        private GoldTextComponent mTxtGold;
        private List<GameObject> mBtnBans;
        private List<GameObject> mFriendGpBtn;
        private List<GameObject> mNoFriendGpBtn;
        private List<GameObject> mDealerBtns;
        private DeclarationDisplayer mDeclaration;
        private GameObject mGiveGoldGp;
        private GameObject mTranGold;

        private Sprite mMaleSprite;
        private Sprite mFemaleSprite;

        /// <summary>
        /// Token of the request this instance still waits for; 0 means none, set by OnDisable and
        /// again once an answer has been taken.
        /// </summary>
        private int mRequest;
        /// <summary>
        /// Init is called from both Awake and OnEnable, so this flag makes the lookups happen only
        /// once.
        /// </summary>
        private bool mInit;

        /// <summary>Base info of the last getUserTotalInfo answer.</summary>
        public JObject LastCard { get; private set; }

        /// <summary>
        /// Resolves the window and child views through LuaHost by name, and keeps the prefab's
        /// female sprite when it is the one shown.
        /// </summary>
        private void Init()
        {
            if (mInit) return;
            mInit = true;
            mHost = LuaHost.Of(this);
            mWindow = mHost.Port<UserInfoWindow>("window");
            mTxtNickName = mHost.Obj<TMPro.TMP_Text>("txtNickName");
            mImgGender = mHost.Obj<Image>("imgGender");
            mTxtGold = mHost.Port<GoldTextComponent>("txtGold");
            mBtnBans = mHost.GoArray("btnBans");
            mFriendGpBtn = mHost.GoArray("friendGpBtn");
            mNoFriendGpBtn = mHost.GoArray("noFriendGpBtn");
            mDealerBtns = mHost.GoArray("dealerBtns");
            mDeclaration = mHost.Port<DeclarationDisplayer>("declaration");
            mGiveGoldGp = mHost.Go("giveGoldGp");
            mTranGold = mHost.Go("tranGold");

            // Keep the prefab's female sprite when it is the one shown;
            // otherwise icon_ty_Gender_02 is looked up as the fallback.
            if (mImgGender != null && mImgGender.sprite != null
                && mImgGender.sprite.name == FemaleIcon)
            {
                mFemaleSprite = mImgGender.sprite;
            }
        }

        private long GetUserId()
        {
            // Without a window the id is 0, which BtnChat and BtnGiveGold treat as no player to
            // act on.
            return mWindow != null ? mWindow.GetUserId() : 0;
        }

        private void Awake()
        {
            Init();
        }

        /// <summary>
        /// Order on enable: the wait indicator goes up, the friend listener is attached, the
        /// request is sent, then friend and ban buttons are painted from local bridge data without
        /// waiting for the answer.
        /// </summary>
        private void OnEnable()
        {
            Init();
            mWindow?.ShowWait();
            AddEvent();
            ReqInfo();
            BanBtnState();
            mTranGold?.SetActive(UserProfileData.OpenPartnerSeeGold
                                 && UserProfileData.IsPartner);
        }

        private void OnDisable()
        {
            // Zeroing the token makes any pending Deliver drop its answer, because a live token
            // always starts at 1 or more.
            mRequest = 0;
            UserInfoChatBridge.RemoveFriendChanged(OnFriendChanged);
        }

        private void AddEvent()
        {
            // Removing before adding keeps at most one subscription for this instance however
            // often OnEnable runs.
            UserInfoChatBridge.RemoveFriendChanged(OnFriendChanged);
            UserInfoChatBridge.AddFriendChanged(OnFriendChanged);
        }

        private void BanBtnState()
        {
            long userId = GetUserId();
            // A friend sees the friend group and the non-friend group hidden, and the reverse for
            // anyone else.
            SetIsFriendView(UserInfoChatBridge.IsFriend(userId));
            bool banned = UserInfoChatBridge.IsBanPlayer(userId);
            foreach (GameObject go in mBtnBans)
            {
                Selectable selectable = go != null ? go.GetComponent<Selectable>() : null;
                // While the player is banned the ban buttons are made non-interactable; null
                // entries and objects without a Selectable are skipped.
                if (selectable != null) selectable.interactable = !banned;
            }
        }

        private void ReqInfo()
        {
            long userId = GetUserId();
            // Prefix increment hands out 1, 2, 3 and so on. Example: two enables in a row take
            // tokens 5 and 6; the Deliver carrying 5 then sees mRequest 6 and drops its answer.
            int req = ++sRequestSeq;
            mRequest = req;
            JObject ans = CloneApp.Send(
                "friend/getUserTotalInfo.do",
                new Dictionary<string, string>
                {
                    ["friendUserId"] = userId.ToString(CultureInfo.InvariantCulture),
                },
                true);
            // The answer is not applied here but handed to Deliver through CloneRunner.
            CloneRunner.Run(Deliver(req, ans));
        }

        private IEnumerator Deliver(int req, JObject ans)
        {
            // Applies the answer one frame later, not at once.
            yield return null;
            // this == null is Unity's destroyed-object check; a token mismatch means the pane was
            // disabled or a newer request replaced this one.
            if (this == null || mRequest != req) yield break;
            // Clearing the token before OnGetInfo stops the same answer from being applied twice.
            mRequest = 0;
            OnGetInfo(ans);
        }

        private void SetIsFriendView(bool isFriend)
        {
            SetBtnsState(mFriendGpBtn, isFriend);
            SetBtnsState(mNoFriendGpBtn, !isFriend);
        }

        private static void SetBtnsState(List<GameObject> btns, bool state)
        {
            foreach (GameObject go in btns)
            {
                go?.SetActive(state);
            }
        }

        private void OnGetInfo(JObject info)
        {
            // Returns without painting anything on a null answer or a non-zero result code from
            // CloneApp.Ret.
            if (info == null || CloneApp.Ret(info) != 0) return;
            JObject userInfo = info["data"]?["baseInfo"] as JObject;
            if (userInfo == null) return;

            // A missing userId reads as 0, which then fails the match with the window's id below.
            long mUserID = (long?)userInfo["userId"] ?? 0;
            // The card is passed on to the chat bridge before the userId check.
            UserInfoChatBridge.FeedCard(userInfo);
            bool isSelf = UserProfileData.IsSelf(mUserID);
            // An answer for a player other than the one the window now shows is dropped at this
            // point; only a matching answer hides the wait indicator and becomes LastCard.
            if (mUserID != GetUserId()) return;
            mWindow?.HideWait();
            LastCard = userInfo;

            // When the answered id is the viewer's own, gender, name, avatar, frame, gold and
            // partner flag come from UserProfileData instead of the card. A missing sexType falls
            // back to 1, which SetImgGender draws as male.
            int gender = !isSelf
                ? (int?)userInfo["sexType"] ?? 1
                : UserProfileData.SexType;
            string nickName = isSelf
                ? UserProfileData.NickName
                : (string)userInfo["userName"];
            string avatarUrl = isSelf
                ? UserProfileData.AvatarUrl
                : userInfo["iconUrl"]?.ToString();
            int frameId = !isSelf ? (int?)userInfo["headFrameId"] ?? 0 : UserProfileData.HeadFrameId;
            long jq = !isSelf ? (long?)userInfo["JQ"] ?? 0 : UserProfileData.JQ;
            int partnerFlag = !isSelf ? (int?)userInfo["partnerFlag"] ?? 0 : UserProfileData.PartnerFlag;
            // exp sets the level only for other players; the viewer's own level comes from
            // UserProfileData.Level.
            long exp = (long?)userInfo["exp"] ?? 0;
            // A missing playVipExp counts as 0; any resulting level above 0 turns the vip icon on.
            int playVipLevel =
                PlayVipData.CalLevel((long?)userInfo["playVipExp"] ?? 0);

            if (mWindow != null)
            {
                mWindow.InitBasicInfo(
                    isSelf ? UserProfileData.Level : LevelOfExp(exp),
                    avatarUrl, gender, frameId, partnerFlag,
                    (string)userInfo["realName"], playVipLevel > 0);
                // A null personalHeadBg gives the normal background.
                mWindow.InitOtherBackground((int?)userInfo["personalHeadBg"]);
            }

            if (mTxtNickName != null) mTxtNickName.text = nickName;
            // GoldScale comes from the session, or 1 when there is none, and goes into
            // NumberUtil.GetDisplayJQ.
            long scale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
            mTxtGold?.SetText(GetDisplayJQ(jq,
                !isSelf ? (int?)userInfo["privacySwitch"] ?? 0 : 0, scale));

            string declaration = (string)userInfo["declaration"];
            // declarationRich is taken only when it is a JSON string; any other token type, or a
            // missing key, becomes null.
            string declarationRich = userInfo["declarationRich"]?.Type == JTokenType.String
                ? (string)userInfo["declarationRich"] : null;
            SetDeclaration(declaration, declarationRich);
            SetImgGender(gender);
            SetDealerInfo(userInfo);
        }

        /// <summary>
        /// Asterisks when bit 0 of privacySwitch is set, otherwise the
        /// amount in display units.
        /// </summary>
        public static string GetDisplayJQ(long jq, int privacyCode, long scale)
        {
            // Only bit 0 counts: privacyCode 3 masks, while privacyCode 2 shows the amount
            // formatted with two decimals.
            if ((privacyCode & 1) != 0) return "\u002a\u002a\u002a\u002a\u002a\u002a";
            return NumberUtil.Number2stringWithDecimal(
                NumberUtil.GetDisplayJQ(jq, scale), 2);
        }

        private static int LevelOfExp(long exp)
        {
            // Level derived from experience by ExpConfig; used only for other players.
            return ExpConfig.Level(exp);
        }

        private void SetImgGender(int gender)
        {
            if (mImgGender == null) return;
            // The male sprite is looked up once and cached. The female sprite is cached only when
            // Init took it from the prefab; otherwise it is looked up on every call.
            if (mMaleSprite == null) mMaleSprite = WindowRegistry.FindSprite(MaleIcon);
            // Gender 1 is male; 0, 2 or any other value shows the female icon.
            Sprite sprite = gender == 1
                ? mMaleSprite
                : mFemaleSprite ?? WindowRegistry.FindSprite(FemaleIcon);
            // When the lookup fails the image keeps its previous sprite, and only a missing male
            // sprite is logged.
            if (sprite != null)
            {
                mImgGender.sprite = sprite;
            }
            else if (gender == 1)
            {
                Debug.LogWarning("[Clone windows] UserInfoOtherInfo: sprite icon_ty_Gender_01 is not in the window registry");
            }
        }

        private void OnFriendChanged(long userId, bool beFriend)
        {
            // Guards an event that arrives after the Unity object was destroyed but before
            // OnDisable removed the handler.
            if (this == null) return;
            SetIsFriendView(beFriend);
        }

        private void SetDeclaration(string declaration, string declarationRich)
        {
            if (mDeclaration == null) return;
            if (string.IsNullOrEmpty(declaration)) declaration = DefaultDeclaration;
            mDeclaration.SetTxt(declaration, declarationRich);
        }

        private void SetDealerInfo(JObject data)
        {
            // Dealer buttons and the give-gold group are hidden first so a previous player's links
            // do not linger; without CommonPrivilege they stay hidden.
            SetBtnsState(mDealerBtns, false);
            mGiveGoldGp?.SetActive(false);
            if (!UserProfileData.CommonPrivilege) return;
            if (UserProfileData.IsGoldGiveOpen) mGiveGoldGp?.SetActive(true);

            string personalHomePage = (string)data["personalHomePage"];
            if (string.IsNullOrEmpty(personalHomePage)) return;
            // Each link substring lights its own slot: 0, 1 or 2. A home page containing several
            // substrings shows several buttons, and the Count checks cover lists shorter than
            // three.
            if (personalHomePage.Contains("facebook") && mDealerBtns.Count > 0)
                mDealerBtns[0]?.SetActive(true);
            if (personalHomePage.Contains("t.me") && mDealerBtns.Count > 1)
                mDealerBtns[1]?.SetActive(true);
            if (personalHomePage.Contains("wa.me") && mDealerBtns.Count > 2)
                mDealerBtns[2]?.SetActive(true);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Routes by the clicked button's name; any name not listed shows a toast.
            switch (clicked)
            {
                case "BtnBan":
                // Both ban buttons share one action.
                case "BtnBan2":
                    Ban();
                    break;
                case "BtnAdd":
                    BtnAdd();
                    break;
                case "BtnDelete":
                    BtnDelete();
                    break;
                case "BtnChat":
                    BtnChat();
                    break;
                case "BtnDealerUrl":
                    BtnDealerUrl();
                    break;
                case "BtnGiveGold":
                    BtnGiveGold();
                    break;
                case "BtnReport":
                    Toast.NotInCloneYet("ReportWindow");
                    break;
                case "BtnDealerFb":
                case "BtnDealerTelegram":
                    // These two names are consumed with no action and no toast.
                    break;
                default:
                    Toast.NotInCloneYet(clicked);
                    break;
            }
        }

        private void Ban()
        {
            // The id is read at click time and captured, so the confirm callback bans that player.
            long userId = GetUserId();
            // Nothing happens until the alert's confirm callback runs; only then is the player
            // banned and the window closed.
            WindowApi.ShowAlert(Lang.Tr("是否屏蔽该玩家的所有消息"), null, () =>
            {
                UserInfoChatBridge.AddBan(userId);
                mWindow?.Hide();
            });
        }

        private void BtnAdd()
        {
            // ShowFor reports false when the add-friend window could not be opened, and a toast is
            // shown instead.
            if (!AddFriendWindow.ShowFor(GetUserId()))
            {
                Toast.NotInCloneYet("011 AddFriendWindow");
            }
        }

        private void BtnDelete()
        {
            long userId = GetUserId();
            WindowApi.ShowAlert(Lang.Tr("是否确认删除好友？"), null, () =>
            {
                UserInfoChatBridge.DeleteFriend(userId);
                mWindow?.Hide();
            });
        }

        private void BtnChat()
        {
            long userId = GetUserId();
            // An id of 0 or below does nothing.
            if (userId <= 0) return;
            // Inside a game scene a tip is shown instead of starting a chat.
            if (IsInGame())
            {
                WindowApi.ShowTips(Lang.Tr("当前无法进行此操作，请退出游戏后再试"));
                return;
            }
            // The window stays open when the chat could not be started.
            if (!UserInfoChatBridge.StartPrivateChat(userId)) return;
            mWindow?.Hide();
        }

        private void BtnDealerUrl()
        {
            // Needs a LastCard with a non-empty home page; LastCard stays null until the first
            // matching answer.
            if (string.IsNullOrEmpty((string)LastCard?["personalHomePage"])) return;
            Toast.NotInCloneYet("open link (LuaSendJavaMgr.OpenWeb)");
        }

        private void BtnGiveGold()
        {
            // The game-scene check comes before the id check, so the tip shows even when there is
            // no player id.
            if (IsInGame())
            {
                WindowApi.ShowTips(Lang.Tr("当前无法进行此操作，请退出游戏后再试"));
                return;
            }
            if (GetUserId() == 0) return;
            UIGoldGiveWindow.Show(GetUserId());
        }

        private static bool IsInGame()
        {
            // Decides by the active scene's name through SceneFlow.
            return SceneFlow.IsGameScene(SceneManager.GetActiveScene().name);
        }
    }
}
