/*
 * Hides parts of the voice-record button's view: the cancel-record object every time the object is
 * enabled, and the upload-audio image with its background once at Start. Each object is looked up
 * by name and skipped when missing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Chat
{
    /// <summary>Port of ChatRecordBtn.lua (the voice-record button).</summary>
    [PortOf("ChatRecordBtn.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatRecordBtn : MonoBehaviour
    {
        private void OnEnable()
        {
            GameObject go = LuaHost.Of(this).Go("btnCancelRecord");
            if (go != null)
            {
                go.SetActive(false);
            }
        }

        private void Start()
        {
            var host = LuaHost.Of(this);
            Image imgUploadAudio = host.Obj<Image>("imgUploadAudio");
            Image imgUploadAudioBg = host.Obj<Image>("imgUploadAudioBg");
            if (imgUploadAudio != null)
            {
                imgUploadAudio.gameObject.SetActive(false);
            }
            if (imgUploadAudioBg != null)
            {
                imgUploadAudioBg.gameObject.SetActive(false);
            }
        }
    }
}
