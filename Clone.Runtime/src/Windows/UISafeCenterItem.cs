/*
 * Security-center row for a single bind type. SetInfo stores the type, and ResetState must follow
 * it. ResetState reads the bind state from AccountBind, using HasBankPassword for the
 * bank-password type and Info.IsBind for the others. It then applies that state to the button
 * objects, the reward list, and the icon and description, in that order. Clicks arrive as strings
 * through OnButtonClick and are routed by bind type to bind or change flows, which open other
 * windows through AccountBind or show toasts. The phone-change flow chains a verify-code window,
 * two HTTP requests and the change-bind-phone window.
 */
using Clone.Core;
using Clone.Core.App.Account;
using Clone.Runtime;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// One binding row of the security center page: shows the bind state, the bind rewards and the bind / change button, and dispatches the button actions.
    [PortOf("UISafeCenterItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISafeCenterItem : MonoBehaviour, IClickHandler
    {
        public const string AtlasName = "SafeCenterAtlas";
        /// Country code sent with the change-bind captcha request.
        public const string CountryCode = "0020";

        /// <summary>
        /// These are the bind types this row handles specially; other values are only passed on to
        /// AccountBind and SafeCenterRules.
        /// </summary>
        private const int BindTypePhone = 3;
        private const int BindTypeAccount = 4;
        private const int BindTypeBankPwd = 200;

        private LuaHost mHost;

        private Image mImgIcon;
        private TMP_Text mTxtDes;
        private Transform mTfAwardLayout;
        private UISafeCenterAwardItem mAwardItem;
        private GameObject mGoClickBind;
        private GameObject mGoClickChange;
        private GameObject mGoBindDone;

        /// <summary>
        /// Stays 0 until SetInfo is called.
        /// </summary>
        private int mBindType;
        /// <summary>
        /// Set once the reward items have been built so later ResetState calls do not duplicate
        /// them.
        /// </summary>
        private bool mAwardsCreated;

        public int BindType => mBindType;

        /// The action button state of the last ResetState.
        public SafeCenterButton Button { get; private set; }

        /// Plain text of the description label; for RTL text the original, unshaped string.
        public string DesText => mTxtDes != null ? (mTxtDes as RTLTextMeshPro)?.OriginalText ?? mTxtDes.text : null;

        /// The number of award items instantiated so far.
        public int AwardItemCount { get; private set; }

        /// The sprite name last applied to the icon.
        public string IconName { get; private set; }

        /// <summary>
        /// References are resolved once; Awake calls this, and the public entry points call it
        /// again in case they run before Awake.
        /// </summary>
        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mImgIcon = mHost.Obj<Image>("imgIcon");
            mTxtDes = mHost.Obj<TMP_Text>("txtDes");
            mTfAwardLayout = mHost.Go("tfAwardLayout")?.transform;
            mAwardItem = mHost.Port<UISafeCenterAwardItem>("awardItem");
            mGoClickBind = mHost.Go("goClickBind");
            mGoClickChange = mHost.Go("goClickChange");
            mGoBindDone = mHost.Go("goBindDone");
        }

        private void Awake()
        {
            EnsureInit();
        }

        // ----- public API -----

        /// SetInfo(type) -- record the binding type.
        public void SetInfo(int type)
        {
            EnsureInit();
            mBindType = type;
        }

        public void ResetState()
        {
            EnsureInit();
            // The bank-password row counts as bound when a bank password exists; other types ask
            // the bind info.
            bool isBind = mBindType == BindTypeBankPwd
                ? AccountBind.HasBankPassword
                : AccountBind.Info.IsBind(mBindType);
            SetBtnState(isBind);
            SetAwardInfo(isBind);
            SetDesIcon(isBind);
        }

        /// Applies the icon and the description for the current bind state.
        private void SetDesIcon(bool isBind)
        {
            var des = SafeCenterRules.Des(mBindType, isBind, AccountBind.HasBankPassword);
            // IconName is recorded even when the sprite cannot be found, so it holds the requested
            // name rather than what is displayed.
            IconName = des.Sprite;
            if (!string.IsNullOrEmpty(des.Sprite) && mImgIcon != null)
            {
                var spr = WindowRegistry.FindSprite(des.Sprite);
                if (spr != null)
                {
                    mImgIcon.sprite = spr;
                }
                else
                {
                    // On a missing sprite the icon keeps its previous sprite.
                    Debug.LogWarning("[Clone] SafeCenterAtlas sprite not in the registry: " + des.Sprite);
                }
            }

            if (mTxtDes != null)
            {
                // An empty description key clears the label instead of being translated.
                mTxtDes.text = !string.IsNullOrEmpty(des.Des) ? Lang.Tr(des.Des) : "";
            }
        }

        private void SetBtnState(bool isBind)
        {
            // The stored Button is what each of the three objects is compared against, so each
            // object is active only for its own value.
            Button = SafeCenterRules.ButtonState(mBindType, isBind);
            if (mGoClickBind != null) mGoClickBind.SetActive(Button == SafeCenterButton.Bind);
            if (mGoClickChange != null) mGoClickChange.SetActive(Button == SafeCenterButton.Change);
            if (mGoBindDone != null) mGoBindDone.SetActive(Button == SafeCenterButton.Done);
        }

        /// Shows the bind rewards while unbound and hides them once bound; the reward items are created only once.
        private void SetAwardInfo(bool isBind)
        {
            // Without a layout there is nowhere to put rewards, so neither visibility nor creation
            // is handled.
            if (mTfAwardLayout == null) return;
            if (!isBind)
            {
                mTfAwardLayout.gameObject.SetActive(true);
                // Items persist across ResetState calls; hiding the layout while bound keeps them
                // for a later unbind.
                if (!mAwardsCreated)
                {
                    CreateItem();
                }
            }
            else
            {
                mTfAwardLayout.gameObject.SetActive(false);
            }
        }

        private void CreateItem()
        {
            // The flag is set before the template check, so a row without a template does not
            // retry on every ResetState and AwardItemCount stays 0.
            mAwardsCreated = true;
            AwardItemCount = 0;
            if (mAwardItem == null) return;
            foreach (var kv in AccountBind.Info.GetBindAwardMap(mBindType))
            {
                // Only rewards whose prop has a registered icon and a positive amount are shown;
                // for example, a map {7: 100, 8: 0} with "props_7" registered creates one item and
                // AwardItemCount becomes 1.
                if (PropExists(kv.Key) && kv.Value > 0)
                {
                    // The template is cloned under the layout with worldPositionStays false so it
                    // takes the layout's local placement, and the clone is activated explicitly
                    // whatever the template's own active state.
                    var item = Object.Instantiate(mAwardItem.gameObject, mTfAwardLayout, false);
                    item.SetActive(true);
                    item.GetComponent<UISafeCenterAwardItem>().SetInfo(kv.Key, kv.Value);
                    AwardItemCount++;
                }
            }
        }

        /// A prop counts as existing when its icon sprite ("props_{id}") is registered.
        private static bool PropExists(int propId)
        {
            // Negative ids are rejected before the sprite lookup.
            return propId >= 0 && WindowRegistry.FindSprite("props_" + propId) != null;
        }

        // ----- button action dispatch -----

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnClickBind":
                    OnClickBind();
                    break;
                case "OnClickChange":
                    OnClickChange();
                    break;
                default:
                    // Any other click name shows a not-available toast carrying that name.
                    Toast.NotInCloneYet(clicked);
                    break;
            }
        }

        public void OnClickBind()
        {
            switch (mBindType)
            {
                // third-party platform accounts
                case 1:
                case 2:
                case 5:
                case 6:
                    // Types 1, 2, 5 and 6 all take the third-party path, which only shows a toast.
                    BindThird();
                    break;
                case BindTypePhone:
                    AccountBind.Show("UIBindPhoneWindow", "075 UIBindPhoneWindow");
                    break;
                case BindTypeAccount:
                    AccountBind.Show("UIBindAccountWindow", "073 UIBindAccountWindow");
                    break;
                case BindTypeBankPwd:
                    BindBankPassword();
                    break;
                // Unknown bind types do nothing on click.
                default:
                    break;
            }
        }

        public void OnClickChange()
        {
            switch (mBindType)
            {
                case BindTypePhone:
                    ChangePhone();
                    break;
                case BindTypeAccount:
                    // Changing the account password requires a bound phone; without one a toast is
                    // shown and the bind-phone window opens instead.
                    if (!AccountBind.Info.IsBind(BindTypePhone))
                    {
                        Toast.Show(Lang.Tr("您尚未绑定手机号码，请先绑定手机号码"));
                        AccountBind.Show("UIBindPhoneWindow", "075 UIBindPhoneWindow");
                    }
                    else
                    {
                        AccountBind.Show("UIChangeAccountPwdWindow", "080 UIChangeAccountPwdWindow");
                    }
                    break;
                // The bank-password row uses the same flow for bind and change.
                case BindTypeBankPwd:
                    BindBankPassword();
                    break;
                default:
                    break;
            }
        }

        // ----- per-case handlers -----

        /// Third-party account binding needs the platform's login SDK and is not available here.
        private static void BindThird()
        {
            Toast.NotInCloneYet("133 platform login bind (Facebook / Google / Apple / HUAWEI: needs the platform's login SDK)");
        }

        /// With a bound phone: change the bank password if one is set, otherwise open the captcha window to set it. Without a bound phone: ask to bind the phone first.
        private void BindBankPassword()
        {
            bool hasPwd = AccountBind.HasBankPassword;
            // Phone binding is checked first; the bank-password state only chooses between the
            // change window and the captcha window.
            if (AccountBind.Info.IsBind(BindTypePhone))
            {
                if (hasPwd)
                {
                    AccountBind.Show("UIBankChangePwdWindow", "068 UIBankChangePwdWindow");
                }
                else
                {
                    // ShowCall is given the method name SetUseType and the value "Set" for the
                    // captcha window.
                    AccountBind.ShowCall("UIBankPwdCaptchaWindow", "UIBankPwdCaptchaWindow",
                        "SetUseType", "070 UIBankPwdCaptchaWindow", "Set");
                }
            }
            else
            {
                Toast.Show(Lang.Tr("您尚未绑定手机号码，请先绑定手机号码"));
                AccountBind.Show("UIBindPhoneWindow", "075 UIBindPhoneWindow");
            }
        }

        /// Verifies the currently bound phone through the verify-code window, then opens the change-bind-phone window with the old phone, its captcha and the returned sign.
        private void ChangePhone()
        {
            // The verify-code window calls this to request a change-bind captcha for the entered
            // number; the HttpResult.Ok result is not used further.
            System.Action<string> sendFun = phoneNum =>
            {
                HttpResult.Ok(CloneApp.Send("captcha/sendChangeBindCaptcha.do",
                    new System.Collections.Generic.Dictionary<string, string> { ["phoneNum"] = phoneNum, ["countryCode"] = CountryCode },
                    true));
            };
            // Hides the verify-code window, then validates the old phone and captcha; if
            // validation fails, nothing more opens.
            System.Action<string, string> confirm = (phone, token) =>
            {
                WindowSystem ws = WindowSystem.Current;
                WindowHost hw = ws != null ? ws.Find("VerifyCodeWindow") : null;
                if (hw != null) hw.Hide();

                Newtonsoft.Json.Linq.JObject res = CloneApp.Send("account/validateMobile.do",
                    new System.Collections.Generic.Dictionary<string, string> { ["oldMobile"] = phone, ["oldCaptcha"] = token },
                    true);
                if (!HttpResult.Ok(res)) return;
                // The sign is taken only when data.sign is a JSON string; otherwise an empty sign
                // is passed on.
                string sign = res["data"] != null && res["data"]["sign"]?.Type == Newtonsoft.Json.Linq.JTokenType.String
                    ? (string)res["data"]["sign"]
                    : "";
                AccountBind.ShowCall("UIChangeBindPhoneWindow", "UIChangeBindPhoneWindow",
                    "SetOldPhoneInfo", "081 UIChangeBindPhoneWindow",
                    phone, token, sign);
            };
            // The verify-code window is configured in the async callback with the texts, the two
            // callbacks above and the bound phone number prefilled.
            AccountBind.ShowAsync<VerifyCodeWindow>("VerifyCodeWindow", window =>
            {
                string title = Lang.Tr("更换绑定的手机");
                string des = Lang.Tr("请输入当前绑定的手机");
                string nextTxt = Lang.Tr("下一步");
                string bindMobile = AccountBind.Info.BindMobile;
                window.SetInfo(title, des, nextTxt, sendFun, confirm);
                window.SetPhoneNum(bindMobile);
            }, "156 VerifyCodeWindow");
        }
    }
}
