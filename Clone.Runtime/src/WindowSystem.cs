/*
 * Builds and runs the window layer on a world-space canvas. Create adds this component and copies
 * the parts, indexes window prefabs by name and builds ten full-stretch layer objects. It then
 * builds the window and UI managers, which get this object as both factory and host, sets Current,
 * and registers windows. The factory Create instantiates a prefab into its layer and wraps it with
 * WindowHooks. BeginLobbyGrab arms a grab that the next LateUpdate runs: it renders the scene
 * behind the windows, halves it, blurs it and keeps it in GrabTexture. EndLobbyGrab runs a grab
 * that is still pending at once.
 */
using System;
using System.Collections.Generic;
using Clone.Core.App.Windows;
using Clone.Runtime.Windows;
using UnityEngine;
using UnityEngine.Rendering;

namespace Clone.Runtime
{
    /// <summary>
    /// One per world-space canvas the app owns.  Implements the two ports itself:
    /// <see cref="IWindowFactory"/> and <see cref="IWindowHost"/>.
    /// Persists as the app subsystem (<see cref="Current"/>).
    /// </summary>
    public class WindowSystem : MonoBehaviour, IWindowFactory, IWindowHost
    {
        /// <summary>
        /// Global shader property set before each blur pass to choose its direction and step.
        /// </summary>
        static readonly int OffsetsID = Shader.PropertyToID("offsets");
        /// <summary>
        /// Indexed by EWindowType. CreateLayerParent needs LayerManager.LayerNames to have at least
        /// ten entries.
        /// </summary>
        readonly RectTransform[] mLayers = new RectTransform[10];
        /// <summary>
        /// Keyed by the host's windowName, or by the prefab name when that is empty. A duplicate
        /// name keeps the last prefab.
        /// </summary>
        readonly Dictionary<string, GameObject> mPrefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// When true, GrabNow samples pixels and logs grab details.
        /// </summary>
        static readonly bool sLogGrab = false;

        public Canvas windowCanvas;
        public Camera windowCamera;
        public GameObject windowBGPrefab, lobbyBGPrefab;
        public Material blurMaterial, copyMaterial;
        public AnimationClip defaultEnterClip;

        public static WindowSystem Current { get; private set; }
        public WindowManager Windows { get; private set; }
        public UIMgr UI { get; private set; }
        /// <summary>
        /// Half the camera resolution. This object owns it and releases it on resize or destroy.
        /// </summary>
        public RenderTexture GrabTexture { get; private set; }

        /// <summary>One per world-space canvas the app owns.</summary>
        public static WindowSystem Create(Canvas canvas, WindowParts parts, IEnumerable<GameObject> windowPrefabs)
        {
            var system = canvas.gameObject.AddComponent<WindowSystem>();
            system.windowCanvas = canvas;
            system.windowCamera = canvas.worldCamera;
            if (parts != null)
            {
                system.windowBGPrefab = parts.windowBG;
                system.lobbyBGPrefab = parts.lobbyBG;
                // A missing shader leaves the material null. GrabNow then skips the blur, or
                // copies with a plain blit.
                system.blurMaterial = parts.blurShader != null ? new Material(parts.blurShader) : null;
                system.copyMaterial = parts.copyShader != null ? new Material(parts.copyShader) : null;
                system.defaultEnterClip = parts.defaultEnterClip;
            }
            foreach (var prefab in windowPrefabs)
            {
                if (prefab == null) continue;
                var host = prefab.GetComponent<WindowHost>();
                system.mPrefabs[host != null && !string.IsNullOrEmpty(host.windowName) ? host.windowName : prefab.name] = prefab;
            }
            // Layers exist before any window can be created. Current is set before RegisterAll and
            // Boot, so anything they run that reads Current sees this system.
            system.CreateLayerParent();
            system.Windows = new WindowManager(system, system);
            system.UI = new UIMgr(system.Windows);
            Current = system;
            WindowRegistry.RegisterAll(system);
            UITouchFeedbackWindow.Boot(system);
            return system;
        }

        /// <summary>Test seam: register a prefab built from script.</summary>
        public void Register(GameObject windowPrefab)
        {
            var host = windowPrefab.GetComponent<WindowHost>();
            mPrefabs[host != null && !string.IsNullOrEmpty(host.windowName) ? host.windowName : windowPrefab.name] = windowPrefab;
        }

        /// <summary>
        /// UI is null until Create has built it.
        /// </summary>
        void Update() { UI?.Tick(Time.deltaTime); }

        void OnDestroy()
        {
            // Clears Current only when it is this system, so destroying an older system leaves a
            // newer one in place.
            if (Current == this) Current = null;
            if (GrabTexture != null)
            {
                GrabTexture.Release();
                Destroy(GrabTexture);
            }
        }

        void CreateLayerParent()
        {
            for (int i = 0; i < mLayers.Length; i++)
            {
                var obj = new GameObject(LayerManager.LayerNames[i], typeof(RectTransform));
                obj.layer = windowCanvas.gameObject.layer;
                var rect = (RectTransform)obj.transform;
                // With false, local values are kept. Zero-to-one anchors with zero offsets stretch
                // each layer over the whole canvas.
                rect.SetParent(windowCanvas.transform, false);
                rect.anchorMin = Vector2.zero;
                rect.anchorMax = Vector2.one;
                rect.offsetMin = Vector2.zero;
                rect.offsetMax = Vector2.zero;
                rect.localRotation = Quaternion.identity;
                rect.localScale = Vector3.one;
                mLayers[i] = rect;
            }
        }

        /// <summary>
        /// Enum values outside 0 to 9 throw.
        /// </summary>
        public RectTransform Layer(EWindowType t) { return mLayers[(int)t]; }

        public WindowHost Show(string windowName)
        {
            return ViewOf(UI.ShowWindow(windowName));
        }

        public void Hide(string windowName) { UI.HideWindow(windowName); }

        public WindowHost Find(string windowName)
        {
            var w = UI.FindWindow(windowName);
            return ViewOf(w);
        }

        static WindowHost ViewOf(BaseWindow w)
        {
            // Null both for a missing window and for a view that is not a WindowHost.
            return w == null ? null : w.View as WindowHost;
        }

        /// <summary><see cref="IWindowFactory.Create"/> — the content prefab carries <see cref="WindowHost"/>.</summary>
        public WindowInstance Create(string windowName)
        {
            // An unknown name logs a warning and returns null instead of throwing.
            if (!mPrefabs.TryGetValue(windowName, out var prefab))
            {
                Debug.LogWarning("[Clone] window '" + windowName + "' is not imported yet");
                return null;
            }
            WindowHost prefabHost = prefab.GetComponent<WindowHost>();
            // A prefab without a host goes into layer 3.
            RectTransform layer = mLayers[prefabHost != null ? (int)prefabHost.windowType : 3];
            GameObject go = UnityEngine.Object.Instantiate(prefab, layer, false);
            go.name = windowName;
            PhoneInputFields.Apply(go);
            WindowHost host = go.GetComponent<WindowHost>();
            // A prefab without a host still gets one, so BuildSpec always has a component to run
            // on.
            if (host == null) host = go.AddComponent<WindowHost>();
            host.windowName = windowName;
            WindowSpec spec = host.BuildSpec();
            var hooks = new WindowHooks(go);
            // The instance's active state comes from the prefab's own activeSelf.
            return new WindowInstance(spec, host, hooks, go.activeSelf);
        }

        /// <summary>Arm a one-shot grab of the scene behind the windows; it runs on the next LateUpdate.</summary>
        public void BeginLobbyGrab()
        {
            if (windowCamera == null) { LogError("lobby grab: no window camera"); return; }
            // Only sets a flag; nothing renders until LateUpdate or EndLobbyGrab.
            mGrabPending = true;
        }

        bool mGrabPending;
        void LateUpdate()
        {
            if (!mGrabPending) return;
            mGrabPending = false;
            GrabNow();
        }

        void GrabNow()
        {
            int w = windowCamera.pixelWidth, h = windowCamera.pixelHeight;
            // Recreated only when the half size changes. A 1920x1080 camera gives 960x540, and an
            // odd height such as 1081 truncates to 540.
            if (GrabTexture == null || GrabTexture.width != w / 2 || GrabTexture.height != h / 2)
            {
                if (GrabTexture != null)
                {
                    GrabTexture.Release();
                    Destroy(GrabTexture);
                }
                GrabTexture = new RenderTexture(w / 2, h / 2, 0, RenderTextureFormat.ARGB32)
                {
                    name = "WindowManager.texture (lobby grab)"
                };
                GrabTexture.Create();
            }

            // Full-size temporary with a 24-bit depth buffer, cleared to black so areas no camera
            // covers stay black.
            var full = RenderTexture.GetTemporary(w, h, 24, RenderTextureFormat.ARGB32);
            var previous = RenderTexture.active;
            RenderTexture.active = full;
            GL.Clear(true, true, Color.black);
            RenderTexture.active = previous;
            // Brings canvas layouts up to date before the cameras render.
            Canvas.ForceUpdateCanvases();
            var cameras = WindowGrab.Render(windowCamera, full);
            Color before = sLogGrab ? Sample(full) : default;

            var half = RenderTexture.GetTemporary(w / 2, h / 2, 0, RenderTextureFormat.ARGB32);
            var tmp = RenderTexture.GetTemporary(w / 2, h / 2, 0, RenderTextureFormat.ARGB32);
            full.filterMode = half.filterMode = tmp.filterMode = FilterMode.Bilinear;
            // A bilinear blit halves the image before blurring, which makes the blur passes
            // cheaper.
            Graphics.Blit(full, half);
            RenderTexture.ReleaseTemporary(full);

            if (blurMaterial != null)
            {
                // Blur x, blur y, then both again at twice the offset.
                Shader.SetGlobalVector(OffsetsID, new Vector4(1f / w, 0, 0, 0));
                Graphics.Blit(half, tmp, blurMaterial);
                Shader.SetGlobalVector(OffsetsID, new Vector4(0, 1f / h, 0, 0));
                Graphics.Blit(tmp, half, blurMaterial);
                // Steps come from the full-size width and height: at w 1920 the first step is
                // 1/1920 in UV, half a texel of the 960-wide texture. The second pair uses twice
                // that.
                Shader.SetGlobalVector(OffsetsID, new Vector4(2f / w, 0, 0, 0));
                Graphics.Blit(half, tmp, blurMaterial);
                Shader.SetGlobalVector(OffsetsID, new Vector4(0, 2f / h, 0, 0));
                Graphics.Blit(tmp, half, blurMaterial);
            }
            else LogError("lobby grab: no blur material (Hidden/Clone/SeparableGlassBlur)");

            if (copyMaterial != null) Graphics.Blit(half, GrabTexture, copyMaterial);
            else Graphics.Blit(half, GrabTexture);
            RenderTexture.ReleaseTemporary(half);
            RenderTexture.ReleaseTemporary(tmp);
            // Restores the render target that was active before the grab.
            RenderTexture.active = previous;

            if (sLogGrab)
            {
                Debug.Log($"[Clone windows] lobby grab {w}x{h} -> {GrabTexture.width}x{GrabTexture.height}, centre {Sample(GrabTexture)} (frame {before}), "
                          + $"camera hdr {windowCamera.allowHDR} msaa {windowCamera.allowMSAA} mask {windowCamera.cullingMask}, cameras [{cameras}]");
            }
        }

        static Color Sample(RenderTexture rt)
        {
            var previous = RenderTexture.active;
            RenderTexture.active = rt;
            var tex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            // Reads one pixel at the horizontal centre and a quarter of the height.
            tex.ReadPixels(new Rect(rt.width / 2, rt.height / 4, 1, 1), 0, 0);
            RenderTexture.active = previous;
            var c = tex.GetPixel(0, 0);
            Destroy(tex);
            return c;
        }

        public void EndLobbyGrab()
        {
            // A grab still pending here has not run yet: run it now.
            if (!mGrabPending) return;
            Debug.LogWarning("[Clone windows] lobby grab ran late (window shown after LateUpdate)");
            mGrabPending = false;
            // Runs synchronously, so GrabTexture is up to date when this returns.
            GrabNow();
        }

        public void LogError(string message) { Debug.LogError("[Clone windows] " + message); }
    }

    /// <summary>
    /// Serializable so Create's parts can be set in the inspector; Create turns the shaders into
    /// materials.
    /// </summary>
    [Serializable]
    public class WindowParts
    {
        public GameObject windowBG, lobbyBG;
        public Shader blurShader, copyShader;
        public AnimationClip defaultEnterClip;
    }

    /// <summary>Per-window <see cref="WindowController"/> that forwards show/hide events to optional <see cref="IWindowEvents"/> components.</summary>
    public sealed class WindowHooks : WindowController
    {
        readonly GameObject mGo;
        public WindowHooks(GameObject go)
        {
            mGo = go;
            // The lambda reads CloneApp.Clock each time it is called, not once at construction.
            ServerTimestamp = () => Clone.Core.App.Clock.ServerTime.FloorSeconds(CloneApp.Clock);
        }
        /// <summary>
        /// Fetched on every call, so port components added later are included; a destroyed object
        /// gives none.
        /// </summary>
        IWindowEvents[] Ports => mGo != null ? mGo.GetComponents<IWindowEvents>() : new IWindowEvents[0];

        void BindView()
        {
            var host = mGo != null ? mGo.GetComponent<WindowHost>() : null;
            // Binding happens only once Window is set.
            if (host != null && Window != null) host.Bind(Window);
        }

        public override void BeforeShow()
        {
            // Bind the view before the port scripts run their own BeforeShow.
            BindView();
            base.BeforeShow();
            foreach (var port in Ports) port.BeforeShow();
        }
        /// <summary>
        /// Show and BeforeHide run the base first and then the ports; OnHide runs the ports first
        /// and the base last.
        /// </summary>
        public override void OnShow() { base.OnShow(); foreach (var port in Ports) port.OnShow(); }
        public override void BeforeHide() { base.BeforeHide(); foreach (var port in Ports) port.BeforeHide(); }
        public override void OnHide() { foreach (var port in Ports) port.OnHide(); base.OnHide(); }
    }

}
