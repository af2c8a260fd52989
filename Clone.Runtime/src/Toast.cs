/*
 * Shows short text notices, preferring the window system's tips and otherwise drawing its own
 * overlay. Show records the text and tries WindowApi.ShowTips first. If that declines, one overlay
 * object is built lazily on the Top window layer and reused for later calls. Each Show restarts
 * the timer, and Update fades the overlay and then hides it. OnDestroy drops the static reference,
 * so the next Show builds a new overlay.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Clone.Runtime.Windows;

namespace Clone.Runtime
{
    public class Toast : MonoBehaviour
    {
        public const float ShowSeconds = 1.6f;
        public const float FadeSeconds = 0.4f;

        const int SortOrder = 32000;

        static Toast sCurrent;

        TMP_Text mText;
        CanvasGroup mGroup;
        float mT;

        public static string LastText { get; private set; }

        public static void Show(string text)
        {
            // Recorded before any display attempt, so LastText holds the text even when nothing is
            // shown.
            LastText = text;
            CloneApp.Note("toast: " + text);
            if (WindowApi.ShowTips(text, 2f, false)) return;
            var system = WindowSystem.Current;
            // With no window system there is nowhere to attach the overlay, and the toast is
            // dropped.
            if (system == null) return;
            if (sCurrent == null) sCurrent = Build(system.Layer(Clone.Core.App.Windows.EWindowType.Top));
            sCurrent.mText.text = text;
            // Resetting the timer and alpha restarts the full show and fade cycle, even in the
            // middle of a fade.
            sCurrent.mT = 0f;
            sCurrent.mGroup.alpha = 1f;
            sCurrent.gameObject.SetActive(true);
        }

        public static void NotInCloneYet(string what)
            => Show(what + ": not in the clone yet");

        static Toast Build(RectTransform parent)
        {
            var go = new GameObject("CloneToast", typeof(RectTransform));
            go.layer = parent.gameObject.layer;
            var rt = (RectTransform)go.transform;
            rt.SetParent(parent, false);
            rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0.5f);
            rt.anchoredPosition = new Vector2(0f, -160f);
            rt.sizeDelta = new Vector2(820f, 60f);

            var canvas = go.AddComponent<Canvas>();
            // Overriding the sort order lets the overlay draw above sibling canvases on the same
            // layer.
            canvas.overrideSorting = true;
            canvas.sortingOrder = SortOrder;
            var toast = go.AddComponent<Toast>();
            toast.mGroup = go.AddComponent<CanvasGroup>();
            // Together with raycastTarget false on the text, this lets clicks pass through the
            // background to the UI beneath.
            toast.mGroup.blocksRaycasts = false;

            var bg = go.AddComponent<Image>();
            bg.color = new Color(0f, 0f, 0f, 0.78f);

            var textGo = new GameObject("Text", typeof(RectTransform)) { layer = go.layer };
            var textRt = (RectTransform)textGo.transform;
            textRt.SetParent(rt, false);
            textRt.anchorMin = Vector2.zero;
            textRt.anchorMax = Vector2.one;
            textRt.offsetMin = new Vector2(12f, 4f);
            textRt.offsetMax = new Vector2(-12f, -4f);

            var text = textGo.AddComponent<TextMeshProUGUI>();
            if (TMP_Settings.defaultFontAsset != null) text.font = TMP_Settings.defaultFontAsset;
            text.fontSize = 22f;
            text.enableAutoSizing = true;
            text.fontSizeMin = 12f;
            text.fontSizeMax = 22f;
            text.alignment = TextAlignmentOptions.Center;
            text.color = new Color(1f, 0.93f, 0.75f);
            text.raycastTarget = false;
            toast.mText = text;
            return toast;
        }

        void Update()
        {
            // Unscaled time keeps the toast fading while SceneFlow has timeScale at 0.
            mT += Time.unscaledDeltaTime;
            // Alpha falls linearly after the show time. At 1.8 s, for example, it is 1 - 0.2 / 0.4
            // = 0.5, and after 2.0 s the object is deactivated.
            if (mT > ShowSeconds) mGroup.alpha = Mathf.Clamp01(1f - (mT - ShowSeconds) / FadeSeconds);
            if (mT > ShowSeconds + FadeSeconds) gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            if (sCurrent == this) sCurrent = null;
        }
    }
}
