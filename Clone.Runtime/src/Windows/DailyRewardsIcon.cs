/*
 * Puts a daily-rewards gift icon on the lobby window and keeps it in step with DailyRewardsData.
 * Install starts the Attach coroutine at startup and again on every scene load. Attach polls for
 * the lobby and a session, then Create builds a top-left anchored canvas that sorts itself, and
 * BuildUi lays out the icon, progress bar, count, two buttons and red dot. BuildUi subscribes
 * Refresh to the model's Changed event and OnDestroy removes it. Refresh decides visibility, bar
 * width, count text and which button shows.
 */
using System.Collections;
using Clone.Core.App.Engagement;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;

namespace Clone.Runtime.Windows
{
    public sealed class DailyRewardsIcon : MonoBehaviour
    {
        public TMP_FontAsset font;

        private GameObject mDot;
        private GameObject mClaimBtn;
        private GameObject mGoBtn;
        private RectTransform mFill;
        private TMP_Text mCount;

        private const float FillW = 84f;
        private const float ButtonLabelDy = 3f;

        // ---- attach ---------------------------------------------------------

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Install()
        {
            // Runs again on every scene load, because a new lobby window needs its own icon; the
            // duplicate check in Attach stops a second icon on a lobby that already has one.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (_, __) => CloneRunner.Run(Attach());
            CloneRunner.Run(Attach());
        }

        private static IEnumerator Attach()
        {
            // Checks once per frame, yielding before each check, for up to 300 frames; if the
            // lobby or session never appears, it gives up without creating anything.
            for (int i = 0; i < 300; i++)
            {
                yield return null;
                var lobby = FindObjectOfType<Clone.Runtime.Lobby.LobbyWindow>();
                if (lobby == null || CloneApp.Session == null) continue;
                // Stops when the lobby already holds an icon, inactive ones included, since Attach
                // runs both at startup and after each scene load.
                if (lobby.GetComponentInChildren<DailyRewardsIcon>(true) != null) yield break;
                // No icon is made when the window it opens is not registered.
                if (!WindowRegistry.Has("DailyRewardsWindow")) yield break;
                Create(lobby.transform, new Vector2(520f, -8f), FindFont());
                yield break;
            }
        }

        public static DailyRewardsIcon Create(Transform parent, Vector2 anchoredPosition, TMP_FontAsset font)
        {
            var go = new GameObject("DailyRewardsIcon", typeof(RectTransform))
                     { layer = parent.gameObject.layer };
            var rt = (RectTransform)go.transform;
            // worldPositionStays false keeps the local layout values set below rather than
            // preserving a world position.
            rt.SetParent(parent, false);
            // Anchors and pivot sit at the top-left corner, so anchoredPosition is an offset from
            // the parent's top-left: Attach's (520, -8) puts the icon 520 to the right and 8 down.
            rt.pivot = rt.anchorMin = rt.anchorMax = new Vector2(0f, 1f);
            rt.sizeDelta = new Vector2(92f, 130f);
            rt.anchoredPosition = anchoredPosition;

            // An overriding nested canvas draws at order 40 whatever the sibling order is, and it
            // needs its own GraphicRaycaster for its buttons to receive clicks.
            var canvas = go.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 40;
            go.AddComponent<GraphicRaycaster>();

            var icon = go.AddComponent<DailyRewardsIcon>();
            icon.font = font;
            icon.BuildUi();
            return icon;
        }

        private static TMP_FontAsset FindFont()
        {
            // Prefers the font of a DailyRewardsWindow, even an inactive one, then the first TMP
            // text that has a font; null leaves labels on their default font, because Label only
            // assigns a non-null font.
            var open = FindObjectOfType<DailyRewardsWindow>(true);
            if (open != null && open.font != null) return open.font;
            foreach (var t in FindObjectsOfType<TMP_Text>(true))
                if (t.font != null) return t.font;
            return null;
        }

        // ---- UI -------------------------------------------------------------

        private void BuildUi()
        {
            var T = transform;

            // The gift icon itself, 74px, opens the window when tapped.
            var icon = DailyRewardsUi.Pic(T, "Icon", "icon_mrrw", 9f, 0f, 74f, 74f,
                                          Color.white, raycast: true);
            var btn = icon.gameObject.AddComponent<Button>();
            btn.targetGraphic = icon;
            // When Open returns false, a toast is shown instead of nothing happening.
            btn.onClick.AddListener(() =>
            {
                if (!DailyRewardsWindow.Open()) Toast.NotInCloneYet("daily rewards window");
            });

            // Progress bar完成/总数 + two buttons. The count lives ON the bar,
            // so there is no separate "x/9" label to overlap with the tick.
            DailyRewardsUi.Pic(T, "BarBg", "yxn_img_jdtbg", 1f, 70f, 90f, 28f);
            var fill = DailyRewardsUi.Pic(T, "BarFill", "xyn_img_jdt", 4f, 73.5f,
                                          FillW, 21f);
            // Kept so Refresh can resize the fill width against FillW.
            mFill = fill.rectTransform;

            mCount = DailyRewardsUi.Label(T, "Count", "0/0", 1f, 70f, 90f, 28f, 16f,
                                          Color.white,
                                          TMPro.TextAlignmentOptions.Center, font, false);

            // The claim and go buttons share the same rect; Refresh shows exactly one of them, so
            // they never overlap.
            mClaimBtn = DailyRewardsUi.Btn(T, "GoAward", "ty_btn_lq", "استلام",
                                           2f, 99f, 88f, 31f, 15f, font, () =>
            {
                DailyRewardsWindow.Open();
            }, labelDy: ButtonLabelDy).gameObject;

            mGoBtn = DailyRewardsUi.Btn(T, "GoChallenge", "ty_btn_qw", "المهام",
                                        2f, 99f, 88f, 31f, 15f, font, () =>
            {
                DailyRewardsWindow.Open();
            }, labelDy: ButtonLabelDy).gameObject;

            // Pic gets no sprite name here, so the generated circle is assigned afterwards and
            // tinted red.
            var dot = DailyRewardsUi.Pic(T, "RedDot", null, 66f, -4f, 24f, 24f,
                                         new Color(0.93f, 0.15f, 0.12f, 1f));
            dot.sprite = DailyRewardsUi.Circle(32);
            mDot = dot.gameObject;

            DailyRewardsData.Ensure();

            // Refresh runs at once so visibility and counts match the current state before any
            // Changed event arrives.
            DailyRewardsData.Model.Changed += Refresh;
            Refresh();
            if (Application.isPlaying) CloneRunner.Run(FirstRead());
        }

        private IEnumerator FirstRead()
        {
            yield return null;                 // let Attach finish registering
            // this != null uses Unity's destroyed-object check, so an icon destroyed in the
            // meantime is skipped; Refresh runs only when Pull returns true.
            if (this != null && DailyRewardsData.Pull()) Refresh();
        }

        private void OnDestroy()
        {
            // Removes the handler added in BuildUi so that Changed no longer calls into a
            // destroyed icon.
            DailyRewardsData.Model.Changed -= Refresh;
        }

        private void Refresh()
        {
            // Guards against a call that arrives after Unity has destroyed this component.
            if (this == null) return;
            var state = DailyRewardsData.Model.State;
            // No state yet (still reading, or the read came back empty) means
            // SHOW with the known layout — never hide on missing data.
            bool show = state == null || state.Enabled;
            gameObject.SetActive(show);
            if (!show) return;

            int done  = state != null ? state.TasksDone  : 0;
            int total = state != null ? state.TasksTotal : 0;
            if (mCount != null) mCount.text = done + "/" + total;
            // The fill width is FillW times done/total, clamped to 0..1: 3/9 gives 28, 12/9 is
            // capped at 84, and a total of 0 gives 0 without dividing.
            if (mFill != null)
                mFill.sizeDelta = new Vector2(total > 0 ? FillW * Mathf.Clamp01(done / (float)total)
                                                        : 0f, mFill.sizeDelta.y);

            bool claimable = DailyRewardsData.RedDot;   // not done==total
            // The dot and the two buttons follow DailyRewardsData.RedDot rather than the counts
            // shown on the bar.
            if (mDot     != null) mDot.SetActive(claimable);
            if (mClaimBtn != null) mClaimBtn.SetActive(claimable);
            if (mGoBtn    != null) mGoBtn.SetActive(!claimable);
        }
    }
}
