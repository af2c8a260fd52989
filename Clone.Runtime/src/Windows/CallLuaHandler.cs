/*
 * Forwards events from a TMP input field to a named method on another GameObject through
 * SendMessage. Hook stores the field and sets a flag for one event name. Awake reads those flags
 * once, so they must be set (serialized or through Hook) before Awake runs.
 */
namespace Clone.Runtime.Windows
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.Events;

    public class CallLuaHandler : MonoBehaviour
    {
        public GameObject actor;
        public string luaCallbackName;

        [SerializeField]
        private TMP_InputField mHooked;
        [SerializeField]
        private bool mEndEdit;
        [SerializeField]
        private bool mSelect;
        [SerializeField]
        private bool mValueChanged;
        [SerializeField]
        private bool mDeselect;

        public void Hook(TMP_InputField input, string eventName)
        {
            mHooked = input;
            // An unrecognised event name sets no flag, so no listener is added for it.
            switch (eventName)
            {
                case "onEndEdit": mEndEdit = true; break;
                case "onSelect": mSelect = true; break;
                case "onValueChanged": mValueChanged = true; break;
                case "onDeselect": mDeselect = true; break;
            }
        }

        private void Awake()
        {
            if (mHooked == null)
                return;

            if (mEndEdit)
                mHooked.onEndEdit.AddListener(CallParamString);
            if (mSelect)
                mHooked.onSelect.AddListener(CallParamString);
            if (mValueChanged)
                mHooked.onValueChanged.AddListener(CallParamString);
            if (mDeselect)
                mHooked.onDeselect.AddListener(CallParamString);
        }

        public void CallParamString(string v) => Call(v);

        public void Call(object o)
        {
            // Without a callback name or a target object the call does nothing.
            if (string.IsNullOrEmpty(luaCallbackName) || actor == null)
                return;

            // DontRequireReceiver means a target with no matching method is silently ignored.
            actor.SendMessage(luaCallbackName, o, SendMessageOptions.DontRequireReceiver);
        }
    }
}
