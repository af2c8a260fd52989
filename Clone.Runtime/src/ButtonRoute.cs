using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime
{
    /// <summary>
    /// Routes a Button's click by method name: "SetActive" sets the target
    /// object active or inactive, "Hide" hides the window, and anything else
    /// goes to the nearest IClickHandler found from the target (or this
    /// button) upward, with this button's name.
    /// </summary>
    [RequireComponent(typeof(Selectable))]
    public class ButtonRoute : MonoBehaviour
    {
        /// <summary>The host the click is routed to; empty falls back to this button's own parents.</summary>
        public LuaHost target;
        /// <summary>The object a SetActive route flips; empty falls back to the target host's object.</summary>
        public GameObject targetObject;
        /// <summary>Target view method name.</summary>
        public string method = "OnButtonClick";
        /// <summary>
        /// This plays no part in routing in the code here.
        /// </summary>
        public string soundName = "Default_Button_M";
        public bool isPlaySound = true;

        void Awake() {
            Button b = GetComponent<Button>();
            if (b != null) {
                b.onClick.AddListener(Fire);
            }
        }

        public void Fire() {
            // Method names are compared exactly, so case matters.
            if (method == "SetActive") {
                GameObject go = targetObject != null ? targetObject
                    : target != null ? target.gameObject : null;
                if (go != null) {
                    go.SetActive(boolArgument);
                }
                return;
            }
            if (method == "Hide") {
                WindowHost win = target != null ? target.GetComponent<WindowHost>()
                                                : GetComponentInParent<WindowHost>();
                if (win != null) {
                    win.Hide();
                }
                return;
            }
            // A button named "Hide" that has a target closes the target's window even when the
            // method is the default; without such a window it falls through to the handler search.
            if (gameObject.name == "Hide" && target != null) {
                WindowHost win = target.GetComponent<WindowHost>();
                if (win != null) { win.Hide(); return; }
            }
            // The search walks from the target, or from this button, up to the root, and the first
            // IClickHandler on the nearest transform wins.
            for (Transform t = target != null ? target.transform : transform; t != null; t = t.parent) {
                foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour>()) {
                    if (mb is IClickHandler h) {
                        h.OnButtonClick(gameObject.name, target);
                        return;
                    }
                }
            }
            // Reaching this line means no IClickHandler exists anywhere up the chain.
            Debug.LogWarning(
                $"[Clone] no controller handles '{gameObject.name}' (route target {(target ? target.luaCode : "none")})");
        }

        /// <summary>The active state a SetActive route sets.</summary>
        public bool boolArgument;
    }
}
