using RTLTMPro;
using TMPro;
using UnityEngine;
using Clone.Runtime.Lobby;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>EditUserNameWindow.lua</c>: the nickname editor. <c>BtnConfirm</c> may cost
    /// diamonds and the server keeps the name.
    /// </summary>
    [PortOf("EditUserNameWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class EditUserNameWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        /// <summary>The <c>WindowMgr.ShowWindow</c> key, which doubles as the prefab's name.</summary>
        public const string WindowName = "EditUserNameWindow";

        // Lua: self.mInputContent, self.mDiamondComp, self.mPriceObj, self.mVipFreeObj,
        //      self.mVipFreeText, self.mBtnText and self.mPrice.
        private TMP_InputField mInputContent;
        private DiamondTextComponent mDiamondComp;
        private GameObject mPriceObj;
        private GameObject mVipFreeObj;
        private GameObject mBtnText;
        private RTLTextMeshPro mVipFreeText;
        private long mPrice;

        private bool mInit;

        /// <summary>Lua <c>Window:onInitAsync</c>: the widgets.</summary>
        private void Init()
        {
            if (mInit) return;
            mInit = true;

            var host = LuaHost.Of(this);
            mInputContent = host.Obj<TMP_InputField>("inputContent");
            mDiamondComp = host.Port<DiamondTextComponent>("diamondComp");
            mPriceObj = host.Go("priceObj");
            mVipFreeObj = host.Go("vipFreeObj");
            mVipFreeText = host.Obj<RTLTextMeshPro>("vipFreeText");
            mBtnText = host.Go("btnText");
        }

        public void BeforeShow()
        {
        }

        /// <summary>Lua <c>onShow</c>: the current nickname into the field, then the price/freeCount row.</summary>
        public void OnShow()
        {
            Init();
            if (mInputContent != null)
                mInputContent.text = UserProfileData.NickName;

            InitInfo();
        }

        public void BeforeHide()
        {
        }

        public void OnHide()
        {
        }

        // ---------------- buttons ----------------

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == nameof(BtnConfirm))
            {
                BtnConfirm();
                return;
            }

            // Lua <c>WindowMgr.SetOnBtnClick</c>.
            Toast.NotInCloneYet(clicked);
        }

        /// <summary>Closes the window (Lua <c>WindowMgr.HideWindow(EditUserNameWindow.SELF_NAME)</c>).</summary>
        private void Hide()
        {
            GetComponent<WindowHost>()?.Hide();
        }

        /// <summary>Lua <c>BtnConfirm</c>: nothing-changed / empty guards, the VIP-free path, then the paid path.</summary>
        private void BtnConfirm()
        {
            Init();

            string newName = mInputContent != null ? mInputContent.text : "";

            // This check comes before the empty check, so an empty field with an empty stored name
            // just closes.
            if (newName == UserProfileData.NickName)
            {
                Hide();
                return;
            }

            if (string.IsNullOrEmpty(newName))
            {
                WindowApi.ShowTips(Lang.Tr("昵称不能为空"), 2f, false);
                return;
            }

            // The VIP-free path skips both the price and the diamond check.
            if (UserProfileData.CheckNameIsVipFree())
            {
                ChangeName();
                return;
            }

            // The server's updateNameState: 0 = free, otherwise the rename may cost diamonds.
            if (UserProfileData.UpdateNameState == 0)
            {
                ChangeName();
                return;
            }

            // CheckDiamond closes the window itself when diamonds are short, so the only thing
            // left here is to return.
            if (!CheckDiamond())
                return;

            // The alert's confirm runs ChangeName, and cancel does nothing, leaving the window
            // open.
            WindowApi.ShowAlert(Lang.Tr("是否要花费{1}钻石更换？", mPrice), null, ChangeName, () => { });
        }

        /// <summary>Lua <c>ChangeName</c>: send the new name, then close.</summary>
        private void ChangeName()
        {
            string nameText = mInputContent != null ? mInputContent.text : "";

            UserProfileData.SendUpdateUserProfile(null, nameText, null);

            Hide();
        }

        // ---------------- the price/freeCount row ----------------

        private static readonly Vector3 BtnTextBesidePrice = new Vector3(45, 2.6f, 0);
        private static readonly Vector3 BtnTextCentred = new Vector3(0, 2.6f, 0);

        /// <summary>
        /// Lua <c>InitInfo</c>: the price row when a charge is due, the free-times row when the
        /// VIP count allows it, and the confirm label placed to match.
        /// </summary>
        private void InitInfo()
        {
            // Every row is reset first so no state from an earlier show leaks into this one.
            mPriceObj?.SetActive(false);
            mVipFreeObj?.SetActive(false);
            mBtnText?.SetActive(true);

            var price = UserProfileData.NameSelfPrice;
            if (price == null)
            {
                // A missing rename price is logged as an error.
                Debug.LogError("[Clone windows] EditUserNameWindow: no rename diamond price"
                    + " (backControlParams.name_self_price)");
                // With no price, mPrice keeps its last value, or 0 on the first show, and only the
                // bare button label shows.
                return;
            }
            mPrice = price.Value;
            int vipFreeUse = UserProfileData.VipNameFreeUseNum;

            // Lua compared `if 0 > vipFreeUse then`.
            if (0 > vipFreeUse)
            {
                if (mVipFreeText != null)
                    mVipFreeText.text = Lang.Tr("免费：{1}次", 0 - vipFreeUse);
                mVipFreeObj?.SetActive(true);
                mBtnText?.SetActive(false);
                return;
            }

            if (UserProfileData.UpdateNameState == 1)
            {
                mPriceObj?.SetActive(true);
                mDiamondComp?.SetText("<sprite name=\"diamond\">" + mPrice);
                if (mBtnText != null)
                    mBtnText.transform.localPosition = BtnTextBesidePrice;
                return;
            }

            if (mBtnText != null)
                mBtnText.transform.localPosition = BtnTextCentred;
        }

        /// <summary>Lua <c>CheckDiamond</c>: false after closing and sending to the shop.</summary>
        private bool CheckDiamond()
        {
            // Only state 1 is charged, so any other nonzero state passes even when diamonds fall
            // short.
            if (UserProfileData.Diamond < mPrice && UserProfileData.UpdateNameState == 1)
            {
                UnEnoughDiamond();
                Hide();
                return false;
            }
            return true;
        }

        /// <summary>Lua <c>UnEnoughDiamond</c>: the not-enough alert, with OK going to the shop window.</summary>
        private void UnEnoughDiamond()
        {
            WindowApi.ShowAlert(Lang.Tr("您的钻石不足"), null, WindowLaunchers.Shop, null);
        }

        /// <summary>The nickname field — port accessor.</summary>
        public TMP_InputField Input
        {
            get { Init(); return mInputContent; }
        }

    }
}
