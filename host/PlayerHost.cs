using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Clone.Core.App.Windows;
using Clone.Runtime;
using Clone.Runtime.Lobby;
using Clone.Runtime.Olympus;
using Clone.Runtime.Windows;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Clone.Host
{
    /// <summary>
    /// The engine player's part, headless: points the stand-in's Resources at the client's assets,
    /// registers the scenes as builders of their root objects (their inspector fields filled from
    /// the assets), runs the start-up hooks around the first scene and runs frames. It also delivers
    /// the player's input: a click on a button, text typed into an input field, the device's GPS fix;
    /// and shows the front window's texts (the stand-in draws nothing).
    /// </summary>
    public static class PlayerHost
    {
        /// <summary>The scenes <see cref="SceneFlow"/> names, and the root script each one holds.</summary>
        static readonly (string scene, Type root)[] Scenes =
        {
            ("Boot", typeof(CloneBoot)),
            ("LobbyScene", typeof(LobbyBoot)),
            ("ZeusSlotScene", typeof(ZeusSlotBattleMgr)),
        };

        /// <summary>The device's GPS, installed by <see cref="Prepare"/>.</summary>
        public static DeviceGps Gps { get; private set; }

        /// <summary>Registers the scenes and installs the GPS; the assets are read from <paramref name="resources"/>.</summary>
        public static void Prepare(string resources = null)
        {
            Resources.Root = resources ?? Path.Combine(AppContext.BaseDirectory, "Resources");
            Gps = new DeviceGps();
            UIUploadInternetCafeGPSWindow.LocationProvider = Gps.Report;
            foreach (var (scene, root) in Scenes)
            {
                string name = scene;
                Type type = root;
                SceneManager.Register(name, () => Build(name, type));
            }
        }

        /// <summary>
        /// The scene's one root object: its script, with every prefab field filled from the asset
        /// "<scene>/<field>" where there is one, and every prefab list or array field from the
        /// assets in the folder "<scene>/<field>/", in name order.
        /// </summary>
        static void Build(string scene, Type root)
        {
            var go = new GameObject(root.Name);
            Component script = go.AddComponent(root);
            foreach (FieldInfo f in root.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.FieldType == typeof(GameObject[]) || f.FieldType == typeof(List<GameObject>))
                {
                    string folder = Path.Combine(Resources.Root, scene, f.Name);
                    if (!Directory.Exists(folder)) continue;
                    var list = new List<GameObject>();
                    foreach (string file in Directory.GetFiles(folder, "*.json").OrderBy(x => x, StringComparer.Ordinal))
                    {
                        var item = Resources.Load<GameObject>(scene + "/" + f.Name + "/" + Path.GetFileNameWithoutExtension(file));
                        if (item != null) list.Add(item);
                    }
                    f.SetValue(script, f.FieldType.IsArray ? list.ToArray() : (object)list);
                    continue;
                }
                if (f.FieldType != typeof(GameObject)) continue;
                var asset = Resources.Load<GameObject>(scene + "/" + f.Name);
                if (asset != null) f.SetValue(script, asset);
            }
        }

        /// <summary>The start-up hooks in load-type order around the Boot scene.</summary>
        public static void Boot()
        {
            EngineHost.Boot("Boot", typeof(CloneApp).Assembly);
        }

        /// <summary>One frame at the rate the client asked for (FramePacing sets it).</summary>
        public static float FrameSeconds
        {
            get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); }
        }

        public static void Frame()
        {
            EngineHost.Tick(FrameSeconds);
        }

        /// <summary>Frames for at least this many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += FrameSeconds) Frame();
        }

        /// <summary>The showing windows, back to front, but the click ring that lies over every screen.</summary>
        public static List<BaseWindow> WindowStack()
        {
            var stack = new List<BaseWindow>();
            WindowManager wm = WindowSystem.Current != null ? WindowSystem.Current.Windows : null;
            if (wm == null) return stack;
            foreach (EWindowType layer in Enum.GetValues(typeof(EWindowType)))
            {
                if (layer < 0 || layer == EWindowType.End) continue;
                foreach (BaseWindow w in wm.GetStack(layer))
                {
                    if (wm.IsActiveWindow(w.WindowName) && w.WindowName != UITouchFeedbackWindow.WindowName) stack.Add(w);
                }
            }
            return stack;
        }

        public static string FrontWindow
        {
            get
            {
                var stack = WindowStack();
                return stack.Count > 0 ? stack[stack.Count - 1].WindowName : null;
            }
        }

        /// <summary>
        /// Clicks the <paramref name="n"/>-th button named so, searched from the front window back: a
        /// press, a release and the click on it, as the engine's event system delivers them (its
        /// onClick and any pointer handlers on it); with no such button, clicks the toggle named so.
        /// </summary>
        public static bool Click(string name, int n = 1)
        {
            Button b = FindInFront<Button>(name, n);
            if (b != null)
            {
                PointerEvents.Click(b.gameObject);
                return true;
            }
            Toggle t = FindInFront<Toggle>(name, n);
            if (t == null) return false;
            t.OnPointerClick(null);
            return true;
        }

        /// <summary>Holds the pointer down on the <paramref name="n"/>-th button named so for this many seconds of frames, then releases it.</summary>
        public static bool Press(string name, float seconds, int n = 1)
        {
            Button b = FindInFront<Button>(name, n);
            if (b == null) return false;
            PointerEvents.Send(b.gameObject, EventTriggerType.PointerDown);
            Run(seconds);
            PointerEvents.Send(b.gameObject, EventTriggerType.PointerUp);
            return true;
        }

        /// <summary>Types into the <paramref name="n"/>-th input field named so: its text is set with its events, then edit ends.</summary>
        public static bool Type(string name, string text, int n = 1)
        {
            TMP_InputField field = FindInFront<TMP_InputField>(name, n);
            if (field == null) return false;
            field.text = text;
            field.onEndEdit.Invoke(text);
            return true;
        }

        /// <summary>
        /// The n-th active component of that object name (in the order the window holds them) in the
        /// front-most window that holds that name, else anywhere.
        /// </summary>
        static T FindInFront<T>(string name, int n) where T : Component
        {
            var stack = WindowStack();
            for (int i = stack.Count - 1; i >= 0; i--)
            {
                WindowHost host = WindowSystem.Current.Find(stack[i].WindowName);
                List<T> found = host != null ? Named<T>(host.gameObject, name) : null;
                if (found != null && found.Count > 0) return found.Count >= n ? found[n - 1] : null;
            }
            foreach (GameObject root in EngineHost.Roots())
            {
                List<T> found = Named<T>(root, name);
                if (found.Count > 0) return found.Count >= n ? found[n - 1] : null;
            }
            return null;
        }

        static List<T> Named<T>(GameObject root, string name) where T : Component
        {
            var named = new List<T>();
            if (!root.activeInHierarchy) return named;
            foreach (T c in root.GetComponentsInChildren<T>(false))
            {
                if (c.gameObject.name == name) named.Add(c);
            }
            return named;
        }

        /// <summary>The front window's visible texts and input fields, one line each: "object name: text".</summary>
        public static List<string> Texts()
        {
            var lines = new List<string>();
            WindowHost host = FrontWindow != null ? WindowSystem.Current.Find(FrontWindow) : null;
            if (host == null || !host.gameObject.activeInHierarchy) return lines;
            foreach (Behaviour c in host.GetComponentsInChildren<Behaviour>(false))
            {
                string text = c is TMP_Text t ? t.text : c is Text u ? u.text : c is TMP_InputField f ? f.text : null;
                if (text != null && c.enabled) lines.Add(c.gameObject.name + ": " + text.Replace("\n", "\\n"));
            }
            return lines;
        }

        /// <summary>An optional N after the name (the N-th object of that name, 1 by default) when more words follow it; the rest.</summary>
        static string Nth(string rest, out int n)
        {
            string[] words = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            n = 1;
            if (words.Length == 2 && int.TryParse(words[0], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out int k) && k > 0)
            {
                n = k;
                return words[1];
            }
            return rest;
        }

        /// <summary>
        /// One line of player input: "click NAME [N]", "press NAME [N] SECONDS", "type NAME [N] TEXT",
        /// "show" (prints <see cref="Texts"/>) or "location LAT LON ALT"; null when done, else what went wrong.
        /// </summary>
        public static string Command(string line)
        {
            string[] parts = (line ?? "").Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            int n = 1;
            string rest = parts.Length > 2 ? parts[2] : "";
            switch (parts[0])
            {
                case "click":
                    if (rest.Length > 0 && !(int.TryParse(rest, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out n) && n > 0)) break;
                    return parts.Length > 1 && Click(parts[1], n) ? null : "no button '" + (parts.Length > 1 ? parts[1] : "") + "' is showing";
                case "press":
                    string[] held = Nth(rest, out n).Split(' ');
                    float hold = held.Length > 0 && float.TryParse(held[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float h) ? h : 1f;
                    return parts.Length > 1 && Press(parts[1], hold, n) ? null : "no button '" + (parts.Length > 1 ? parts[1] : "") + "' is showing";
                case "type":
                    string text = Nth(rest, out n);
                    return parts.Length > 1 && Type(parts[1], text, n) ? null : "no input field '" + (parts.Length > 1 ? parts[1] : "") + "' is showing";
                case "show":
                    foreach (string shown in Texts()) Console.WriteLine(shown);
                    return null;
                case "location":
                    string[] fix = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var at = new double[3];
                    bool read = fix.Length == 4;
                    for (int i = 0; read && i < 3; i++)
                        read = double.TryParse(fix[i + 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out at[i]);
                    if (!read) break;
                    Gps.Set(at[0], at[1], at[2]);
                    return null;
            }
            return "commands: click NAME [N] | press NAME [N] SECONDS | type NAME [N] TEXT | show | location LAT LON ALT | wait SECONDS";
        }
    }
}
