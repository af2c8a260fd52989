using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Phone-only settings for TextMeshPro input fields.
    /// </summary>
    public static class PhoneInputFields
    {
        public static bool IsPhone
            => UnityEngine.Application.platform == RuntimePlatform.Android ||
               UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer;

        /// <summary>
        /// Applies the settings to every input field under the root.
        /// </summary>
        public static void Apply(GameObject root)
        {
            // Off phones the fields keep their authored settings.
            if (root == null || !IsPhone) return;
            foreach (var f in root.GetComponentsInChildren<TMP_InputField>(true))
                Apply(f);
        }

        /// <summary>Keeps the mobile input visible and the text on escape.</summary>
        public static void Apply(TMP_InputField f)
        {
            if (f == null || !IsPhone) return;
            // Keeps the field's text box visible over the on-screen keyboard, and escape keeps
            // typed text instead of reverting it.
            f.shouldHideMobileInput = false;
            f.restoreOriginalTextOnEscape = false;
        }
    }
}
