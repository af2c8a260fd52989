/*
 * Adds a click sound to a UI Button on the same GameObject. Awake hooks OnClick into the button's
 * onClick and OnDestroy unhooks it. Each click plays soundName at full volume unless isPlaySound
 * is off or the name is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime
{
    public class ButtonSound : MonoBehaviour
    {
        public string soundName = "Default_Button_M";
        public bool isPlaySound = true;
        private Button mBtn;

        private void Awake()
        {
            mBtn = GetComponent<Button>();
            if (mBtn != null)
                mBtn.onClick.AddListener(OnClick);
        }

        private void OnDestroy()
        {
            if (mBtn != null)
                mBtn.onClick.RemoveListener(OnClick);
        }

        private void OnClick()
        {
            if (isPlaySound && !string.IsNullOrEmpty(soundName))
                Sound.Play(soundName, 1f, 0f, 0f);
        }
    }
}
