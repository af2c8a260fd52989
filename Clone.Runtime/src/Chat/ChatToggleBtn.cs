/*
 * Two-state tab button: Select and Unselect show one of two child objects, fetched by name from
 * the LuaHost on first use, and IsSelect reads the "on" object's own active flag.
 */
using UnityEngine;

namespace Clone.Runtime.Chat
{
    /// <summary>Ports ChatToggleBtn.lua</summary>
    [PortOf("ChatToggleBtn.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatToggleBtn : MonoBehaviour
    {
        private GameObject mOn, mOff;
        private void EnsureInit()
        {
            // A set mOn marks the lookup as done.
            if (mOn != null) return;
            var host = LuaHost.Of(this);
            mOn = host.Go("goOn");
            mOff = host.Go("goOff");
        }

        public void Select()
        {
            EnsureInit();
            mOn.SetActive(true);
            mOff.SetActive(false);
        }

        public void Unselect()
        {
            EnsureInit();
            mOn.SetActive(false);
            mOff.SetActive(true);
        }

        public bool IsSelect()
        {
            // Before any Select or Unselect this reports the saved active state of goOn.
            EnsureInit(); return mOn.activeSelf;
        }
    }
}
