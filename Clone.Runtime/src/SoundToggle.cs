/*
 * A Toggle subclass that lets the base class handle the click first, then plays soundName at full
 * volume when isPlaySound is on and the name is not empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Clone.Runtime
{
    [AddComponentMenu("UI/SoundToggle")]
    public class SoundToggle : Toggle
    {
        public string soundName = "Default_Button_M";
        public bool isPlaySound = true;

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            if (isPlaySound && !string.IsNullOrEmpty(soundName))
                Sound.Play(soundName, 1f, 0f, 0f);
        }
    }
}
