using Clone.Runtime.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of Avatar.lua: the head portrait - the RawImage beside the frame. Callers that
    /// cannot rely on Awake having run go through the bind-once Awake call in each setter.</summary>
    [PortOf("Avatar.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class Avatar : MonoBehaviour
    {
        /// <summary>The default frame id, used when none (or one of 0 or less) is given.</summary>
        public const int DefaultFrameId = 4000;

        /// <summary>
        /// Holds the requested id before Start runs, and the applied one after.
        /// </summary>
        private int mFrameId = DefaultFrameId;
        private LuaHost mHost;
        private RawImage mImg;
        private Image mFrame;

        private bool mStarted;
        private void Awake()
        {
            // A non-null host means binding already ran.
            if (mHost != null) return;   // idempotent - setters and Unity lifecycle alike
            mHost = GetComponent<LuaHost>();
            var go = mHost.Go("imgAvatar");
            mImg = go != null ? go.GetComponent<RawImage>() : null;
            mFrame = mHost.Obj<Image>("imgFrame");
        }
        private void Start()
        {
            mStarted = true;
            // A frame set before Start is only remembered; it is applied here.
            SetFrame(mFrameId);
        }

        /// <summary>SetAvatar + SetFrame.</summary>
        public void Set(string avatarUrl, int gender, int frameId)
        {
            SetAvatar(avatarUrl, gender);
            SetFrame(frameId);
        }

        /// <summary>Frame id 0 or less falls back to the default. Returns the frame id applied.</summary>
        public int SetFrame(int frameId)
        {
            Awake();
            mFrameId = frameId;
            // Before Start the raw id is stored and returned as given, even 0 or less.
            if (!mStarted) return frameId;   // Start applies it
            if (frameId <= 0) frameId = DefaultFrameId;
            mFrameId = frameId;
            // A missing frame sprite falls back to the default frame's.
            var userArt = LobbyBoot.Current != null ? LobbyBoot.Current.art : null;
            // When the art is missing both lookups give null, and the frame keeps its old sprite.
            var frame = userArt?.Sprite("props_" + frameId) ?? userArt?.Sprite("props_" + DefaultFrameId);
            if (mFrame != null)
            {
                mFrame.gameObject.SetActive(true);
                if (frame != null) mFrame.sprite = frame;
            }
            return frameId;
        }

        /// <summary>A numeric avatarUrl is a bundled head icon id (img_icon_N); otherwise the
        /// gender's default head is shown first. The loader then applies the url.</summary>
        public void SetAvatar(string avatarUrl, int gender)
        {
            Awake();
            var userArt = LobbyBoot.Current != null ? LobbyBoot.Current.art : null;
            if (mImg == null) return;
            if (userArt != null)
            {
                Texture2D tex = null;
                if (int.TryParse(avatarUrl, out int iconIdx))
                {
                    // Bundled head id: the art's own icons first, then the registry's.
                    tex = userArt.UserIcon("img_icon_" + iconIdx)
                        ?? WindowRegistry.FindUserIcon("img_icon_" + iconIdx);
                }
                // Gender 2 gets the second default head; any other value gets the first.
                if (tex == null) tex = userArt.UserIcon(gender == 2 ? "img_touxiang2" : "img_touxiang1");
                if (tex != null) mImg.texture = tex;
            }
            // The one loader every Avatar instance shares.
            AvatarImageLoader.Apply(mImg, avatarUrl);
        }
    }
}
