/*
 * Keeps the page, on mark and off mark objects in step with a Unity Toggle, and raises
 * OnValueChange for each change the toggle reports. Node lookup happens once, on Awake or first
 * use. Start applies the initial state, because the toggle's listener only fires on later changes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// BtnGroup toggle, ported from Views/UI/UIToggle.lua. Wraps Toggle: the
    /// on / off gameObjects and the content page follow the toggle state;
    /// OnValueChange is raised on every change.
    /// </summary>
    [PortOf("UIToggle.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIToggle : MonoBehaviour
    {
        Toggle mToggle;
        GameObject mGoOn;
        GameObject mGoOff;
        GameObject mGoPage;

        bool mInit;

        public event Action<bool> OnValueChange;

        /// <summary>
        /// mInit is set before the lookups, so they run once even when some nodes are missing.
        /// </summary>
        void EnsureInit()
        {
            if (mInit)
            {
                return;
            }
            mInit = true;
            LuaHost lua = LuaHost.Of(this);
            mToggle = lua.Obj<Toggle>("toggle");
            mGoOn = lua.Go("goOn");
            mGoOff = lua.Go("goOff");
            mGoPage = lua.Go("goPage");

            if (mToggle != null)
            {
                mToggle.onValueChanged.AddListener(OnToggleValueChanged);
            }
        }

        void Awake()
        {
            EnsureInit();
        }

        void Start()
        {
            SetToggle(IsOn);
        }

        public bool IsOn
        {
            get
            {
                EnsureInit();
                return mToggle != null && mToggle.isOn;
            }
        }

        /// <summary>
        /// isOn is set only when it differs; the resulting change then reaches OnToggleValueChanged
        /// through the listener.
        /// </summary>
        public void Select()
        {
            EnsureInit();
            if (mToggle != null && !mToggle.isOn)
            {
                mToggle.isOn = true;
            }
        }

        public void Unselect()
        {
            EnsureInit();
            if (mToggle != null && mToggle.isOn)
            {
                mToggle.isOn = false;
            }
        }

        /// <summary>
        /// Hides the page and this object without touching isOn, so the on and off marks keep their
        /// state.
        /// </summary>
        public void Close()
        {
            if (mGoPage != null)
            {
                mGoPage.SetActive(false);
            }
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The visuals are updated before subscribers are notified.
        /// </summary>
        void OnToggleValueChanged(bool on)
        {
            SetToggle(on);
            if (OnValueChange != null)
            {
                OnValueChange(on);
            }
        }

        /// <summary>
        /// The page and on mark follow the state, and the off mark shows the opposite.
        /// </summary>
        protected virtual void SetToggle(bool on)
        {
            EnsureInit();
            if (mGoPage != null)
            {
                mGoPage.SetActive(on);
            }
            if (mGoOn != null)
            {
                mGoOn.SetActive(on);
            }
            if (mGoOff != null)
            {
                mGoOff.SetActive(!on);
            }
        }
    }
}
