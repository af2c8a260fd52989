using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>EditDeclarationWindow.lua</c>: the personal-signature editor. <c>BtnConfirm</c>
    /// pushes the declaration through <see cref="UserProfileData.SendUpdateDeclaration"/> and
    /// closes. Keeping back out looks like nothing happened because nothing did.
    /// </summary>
    [PortOf("EditDeclarationWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class EditDeclarationWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        /// <summary>The <c>WindowMgr.ShowWindow</c> key, which doubles as the prefab's name.</summary>
        public const string WindowName = "EditDeclarationWindow";

        // Lua: self.mInputContent and self.mDefaultDeclaration.
        private TMP_InputField mInputContent;
        private string mDefaultDeclaration;

        private bool mInit;

        private void Awake()
        {
            Init();
        }

        /// <summary>Lua <c>Window:onInitAsync</c>: the input field and its default text.</summary>
        private void Init()
        {
            if (mInit) return;
            mInit = true;

            mInputContent = LuaHost.Of(this).Obj<TMP_InputField>("inputContent");
            // The field's text at init becomes the fallback, so it has to be read before OnShow
            // overwrites it.
            mDefaultDeclaration = mInputContent != null ? mInputContent.text : "";
        }

        public void BeforeShow()
        {
        }

        /// <summary>Lua <c>onShow</c>: the saved declaration into the field, or the default when it's empty.</summary>
        public void OnShow()
        {
            Init();
            if (mInputContent == null) return;

            // Empty/nil means "use the native default text".
            string stored = UserProfileData.Declaration;
            mInputContent.text = string.IsNullOrEmpty(stored) ? mDefaultDeclaration : stored;
        }

        public void BeforeHide()
        {
        }

        public void OnHide()
        {
        }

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


        /// <summary>Lua <c>BtnConfirm</c>: save the declaration only if it changed, then close.</summary>
        private void BtnConfirm()
        {
            Init();
            string content = mInputContent != null ? mInputContent.text : "";
            // An unchanged text sends no request. A null Declaration differs even from an empty
            // field, so clearing a null declaration still sends.
            if (content != UserProfileData.Declaration)
                UserProfileData.SendUpdateDeclaration(content);

            // The window closes whether or not anything was sent.
            GetComponent<WindowHost>()?.Hide();
        }

        /// <summary>The declaration field — port accessor.</summary>
        public TMP_InputField Input
        {
            get { Init(); return mInputContent; }
        }

    }
}
