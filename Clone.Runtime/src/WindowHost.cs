using System.Collections;
using System.Collections.Generic;
using Clone.Core.App.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime
{
    /// <summary>
    /// The view half of a window: sits on the root of every window layout and is the
    /// <see cref="IWindowView"/> the <see cref="WindowManager"/> drives. It parents the window
    /// into its layer and keeps the layer's windows in stack order, builds the background, lobby
    /// background and wait area, plays the enter/exit animation and finishes the hide when it
    /// ends, binds the window model, and keeps the window's canvases at the depth the sorter
    /// gives the window.
    /// </summary>
    [DisallowMultipleComponent]
    public class WindowHost : MonoBehaviour, IWindowView
    {
        /// <summary>The window name the registry and the manager know the layout by.</summary>
        public string windowName;

        /// <summary>The layer the layout was made for; a window in the catalog takes the catalog's layer.</summary>
        public EWindowType windowType = EWindowType.Normal;

        /// <summary>Seconds an exit tween or animation runs when it has no length of its own.</summary>
        const float DefaultHideSeconds = 0.2f;

        BaseWindow mModel;
        WindowHost mOwner;
        GameObject mBG, mLobbyBG, mWaitArea;
        Coroutine mHideRoutine;
        readonly HashSet<CanvasSortOrigin> mCanvases = new HashSet<CanvasSortOrigin>();

        /// <summary>
        /// The window model bound to this view; null until the window is first shown. A host
        /// inside a subtree another window adopted answers with that window's model.
        /// </summary>
        public BaseWindow Model => mOwner != null ? mOwner.Model : mModel;

        /// <summary>True while the bound window is showing.</summary>
        public bool IsShowing => Model != null && Model.IsShowing();

        /// <summary>The window's rules: the catalog entry for <see cref="windowName"/>, else a default spec in <see cref="windowType"/>.</summary>
        public WindowSpec BuildSpec()
        {
            WindowSpec spec = WindowCatalog.Get(windowName);
            if (spec == null)
            {
                return new WindowSpec { Name = windowName, WindowType = windowType };
            }
            windowType = spec.WindowType;
            return spec;
        }

        /// <summary>
        /// Binds the window model (each show binds again). On the first bind the window joins its
        /// sorter: its place among the windows of its layer, and its canvases, follow its depth.
        /// </summary>
        public void Bind(BaseWindow window)
        {
            if (window != null && window != mModel)
            {
                window.RootSorter.AddSortingGroup(new LayerOrder(this));
            }
            mModel = window;
            if (window != null)
            {
                JoinSorter(gameObject);
            }
        }

        /// <summary>Hides the window through its model; a window never shown is only deactivated.</summary>
        public void Hide()
        {
            BaseWindow model = Model;
            if (model == null)
            {
                gameObject.SetActive(false);
                return;
            }
            // Like WindowManager.HideWindow: a window already hidden is left alone.
            if (model.IsActive())
            {
                model.Hide();
            }
        }

        /// <summary>
        /// Takes a node built at run time under this window into it: window hosts inside the node
        /// answer for this window, and its canvases follow this window's depth and cull.
        /// </summary>
        public void AdoptSubtree(GameObject root)
        {
            foreach (WindowHost inner in root.GetComponentsInChildren<WindowHost>(true))
            {
                if (inner != this)
                {
                    inner.mOwner = this;
                }
            }
            // Without a model the canvases join at the next Bind, which walks the whole window.
            if (mModel != null)
            {
                JoinSorter(root);
            }
        }

        void JoinSorter(GameObject root)
        {
            WindowChildSorter sorter = mModel.RootSorter;
            foreach (CanvasSortOrigin origin in root.GetComponentsInChildren<CanvasSortOrigin>(true))
            {
                if (!mCanvases.Add(origin))
                {
                    continue;
                }
                var port = new CanvasPort(origin);
                sorter.AddCanvas(port, port);
                // A newcomer takes the window's current depth and cull at once.
                port.SetSortingOrder(SortMath.ResolveOrder(sorter.CurRootDepth, port.OriginOrder));
                if (sorter.IsCulled)
                {
                    port.SetCullEnabled(false);
                }
            }
        }

        // ---- IWindowView ---------------------------------------------------------------

        /// <summary>Shows or hides the layout; a window that shows moves last in its layer until the sorter places it.</summary>
        public void SetActive(bool active)
        {
            if (active)
            {
                transform.SetAsLastSibling();
            }
            gameObject.SetActive(active);
        }

        /// <summary>Moves the layout under the layer object of <paramref name="layer"/>.</summary>
        public void SetParentLayer(EWindowType layer, string layerName)
        {
            windowType = layer;
            WindowSystem system = GetComponentInParent<WindowSystem>(true);
            if (system == null)
            {
                system = WindowSystem.Current;
            }
            RectTransform parent = system != null ? system.Layer(layer) : null;
            if (parent == null)
            {
                Debug.LogError("[Clone windows] no layer " + layerName + " for " + windowName);
                return;
            }
            if (transform.parent != parent)
            {
                transform.SetParent(parent, false);
            }
        }

        /// <summary>
        /// Builds the background behind the window's content (the system's background prefab, or
        /// a plain dimming image); it starts hidden. A transparent background only takes the
        /// clicks; with clickHide a click on it runs <paramref name="onClickHide"/>.
        /// </summary>
        public void CreateBackground(bool transparent, bool clickHide, System.Action onClickHide)
        {
            WindowSystem system = WindowSystem.Current;
            mBG = Spawn(system != null ? system.windowBGPrefab : null, "WindowBG", new Color(0f, 0f, 0f, 0.7f));
            if (transparent)
            {
                foreach (Graphic g in mBG.GetComponentsInChildren<Graphic>(true))
                {
                    Color c = g.color;
                    c.a = 0f;
                    g.color = c;
                }
            }
            if (clickHide && onClickHide != null)
            {
                Button button = mBG.GetComponent<Button>();
                if (button == null)
                {
                    button = mBG.AddComponent<Button>();
                }
                button.onClick.AddListener(() => onClickHide());
            }
            mBG.SetActive(false);
        }

        public void SetBackgroundActive(bool active)
        {
            if (mBG != null)
            {
                mBG.SetActive(active);
            }
        }

        /// <summary>Replays the background's own fade (its tweens or default animation), if it has one.</summary>
        public void PlayBackgroundAnimation()
        {
            if (mBG == null || !mBG.activeInHierarchy)
            {
                return;
            }
            foreach (CloneDOTweenAnimation tween in mBG.GetComponents<CloneDOTweenAnimation>())
            {
                tween.Restart();
            }
            Animation anim = mBG.GetComponent<Animation>();
            if (anim != null)
            {
                anim.Play();
            }
        }

        /// <summary>Builds the lobby background under the window background: the grabbed, blurred lobby picture.</summary>
        public void CreateLobbyBackground()
        {
            WindowSystem system = WindowSystem.Current;
            mLobbyBG = Spawn(system != null ? system.lobbyBGPrefab : null, "LobbyBG", Color.white);
            if (mBG != null)
            {
                // The lobby picture stays below the dimming background.
                mBG.transform.SetAsFirstSibling();
                mLobbyBG.transform.SetAsFirstSibling();
            }
            ShowGrab();
        }

        public void SetLobbyBackgroundActive(bool active)
        {
            if (mLobbyBG == null)
            {
                return;
            }
            mLobbyBG.SetActive(active);
            if (active)
            {
                ShowGrab();
            }
        }

        void ShowGrab()
        {
            WindowSystem system = WindowSystem.Current;
            RawImage image = mLobbyBG.GetComponentInChildren<RawImage>(true);
            if (image != null && system != null)
            {
                image.texture = system.GrabTexture;
            }
        }

        /// <summary>Builds the wait area over the window's content, hidden until <see cref="SetWaitActive"/>; it dims only with <paramref name="needBackground"/>.</summary>
        public void CreateWaitArea(bool needBackground)
        {
            mWaitArea = new GameObject("WaitArea", typeof(RectTransform));
            mWaitArea.layer = gameObject.layer;
            Stretch((RectTransform)mWaitArea.transform);
            Image image = mWaitArea.AddComponent<Image>();
            image.color = needBackground ? new Color(0f, 0f, 0f, 0.5f) : new Color(0f, 0f, 0f, 0f);
            mWaitArea.SetActive(false);
        }

        public void SetWaitActive(bool active)
        {
            if (mWaitArea == null)
            {
                return;
            }
            // The wait area covers everything else in the window.
            if (active)
            {
                mWaitArea.transform.SetAsLastSibling();
            }
            mWaitArea.SetActive(active);
        }

        /// <summary>
        /// Plays the named clip (null: the system's default enter clip) on the window's Animation.
        /// An exit that starts finishes the hide when the clip has run. False when there is no
        /// such clip, so the window shows or hides without one.
        /// </summary>
        public bool PlayAnimation(string clipName, bool isEnter)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }
            Animation anim = GetComponent<Animation>();
            if (string.IsNullOrEmpty(clipName))
            {
                WindowSystem system = WindowSystem.Current;
                AnimationClip fallback = system != null ? system.defaultEnterClip : null;
                if (!isEnter || fallback == null)
                {
                    return false;
                }
                if (anim == null)
                {
                    anim = gameObject.AddComponent<Animation>();
                }
                if (anim.GetClip(fallback.name) == null)
                {
                    anim.AddClip(fallback, fallback.name);
                }
                clipName = fallback.name;
            }
            if (anim == null)
            {
                return false;
            }
            AnimationClip clip = anim.GetClip(clipName);
            if (clip == null || !anim.Play(clipName))
            {
                return false;
            }
            if (!isEnter)
            {
                FinishHideAfter(clip.length);
            }
            return true;
        }

        /// <summary>
        /// Replays the window's own tweens (those on its root). An exit finishes the hide when the
        /// longest has run. False when the root has none.
        /// </summary>
        public bool PlayTween(bool isEnter)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }
            CloneDOTweenAnimation[] tweens = GetComponents<CloneDOTweenAnimation>();
            if (tweens.Length == 0)
            {
                return false;
            }
            float longest = 0f;
            foreach (CloneDOTweenAnimation tween in tweens)
            {
                tween.Restart();
                longest = Mathf.Max(longest, tween.delay + tween.duration * Mathf.Max(1, tween.loops));
            }
            if (!isEnter)
            {
                FinishHideAfter(longest > 0f ? longest : DefaultHideSeconds);
            }
            return true;
        }

        public void PlayAudio(string soundName)
        {
            Sound.Play(soundName);
        }

        /// <summary>Destroys the whole layout.</summary>
        void IWindowView.Destroy()
        {
            Destroy(gameObject);
        }

        // ---- helpers ---------------------------------------------------------------------

        void FinishHideAfter(float seconds)
        {
            if (mHideRoutine != null)
            {
                StopCoroutine(mHideRoutine);
            }
            mHideRoutine = StartCoroutine(FinishHideLater(seconds));
        }

        IEnumerator FinishHideLater(float seconds)
        {
            // Window animations run on unscaled time, so a paused game still closes its windows.
            yield return new WaitForSecondsRealtime(seconds);
            mHideRoutine = null;
            if (mModel != null)
            {
                mModel.FinishHide();
            }
        }

        /// <summary>An instance of <paramref name="prefab"/> as the window's first child, or a stretched image of <paramref name="color"/>.</summary>
        GameObject Spawn(GameObject prefab, string objName, Color color)
        {
            GameObject go;
            if (prefab != null)
            {
                go = Instantiate(prefab, transform, false);
                go.name = objName;
            }
            else
            {
                go = new GameObject(objName, typeof(RectTransform));
                go.layer = gameObject.layer;
                Stretch((RectTransform)go.transform);
                if (objName == "LobbyBG")
                {
                    go.AddComponent<RawImage>().color = color;
                }
                else
                {
                    go.AddComponent<Image>().color = color;
                }
            }
            go.transform.SetAsFirstSibling();
            return go;
        }

        void Stretch(RectTransform rect)
        {
            rect.SetParent(transform, false);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
        }

        /// <summary>
        /// The window among its layer's children as the sorter sees it. The sorter sets the depths
        /// from the top of the stack down, and each window moves to the front of its layer as it
        /// gets its depth, so the children end in stack order with the top window last.
        /// </summary>
        sealed class LayerOrder : IOrderTarget
        {
            readonly WindowHost mHost;

            public LayerOrder(WindowHost host) { mHost = host; }

            public int OriginOrder => 0;

            public void SetSortingOrder(int order)
            {
                if (mHost != null) mHost.transform.SetAsFirstSibling();
            }
        }

        /// <summary>A window canvas as the sorter sees it: its order is the window depth plus its own, culling disables it.</summary>
        sealed class CanvasPort : IOrderTarget, ICullTarget
        {
            readonly CanvasSortOrigin mOrigin;

            public CanvasPort(CanvasSortOrigin origin) { mOrigin = origin; }

            public int OriginOrder => mOrigin != null ? mOrigin.originOrder : 0;

            public void SetSortingOrder(int order)
            {
                if (mOrigin != null) mOrigin.Apply(order);
            }

            public void SetCullEnabled(bool enabled)
            {
                Canvas canvas = mOrigin != null ? mOrigin.GetComponent<Canvas>() : null;
                if (canvas != null) canvas.enabled = enabled;
            }
        }
    }
}
