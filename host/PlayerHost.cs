using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Clone.Core.App.Windows;
using Clone.Runtime;
using Clone.Runtime.Lobby;
using Clone.Runtime.Olympus;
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
    /// the player's input: a click on a button, text typed into an input field.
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

        /// <summary>Registers the scenes; the assets are read from <paramref name="resources"/>.</summary>
        public static void Prepare(string resources = null)
        {
            Resources.Root = resources ?? Path.Combine(AppContext.BaseDirectory, "Resources");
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
                    if (wm.IsActiveWindow(w.WindowName) && w.WindowName != Clone.Runtime.Windows.UITouchFeedbackWindow.WindowName) stack.Add(w);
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
        /// Clicks the button named so, searched from the front window back: a press, a release and
        /// the click on it, as the engine's event system delivers them (its onClick and any pointer
        /// handlers on it); with no such button, clicks the toggle named so.
        /// </summary>
        public static bool Click(string name)
        {
            Button b = FindInFront<Button>(name);
            if (b != null)
            {
                PointerEvents.Click(b.gameObject);
                return true;
            }
            Toggle t = FindInFront<Toggle>(name);
            if (t == null) return false;
            t.OnPointerClick(null);
            return true;
        }

        /// <summary>Holds the pointer down on the button named so for this many seconds of frames, then releases it.</summary>
        public static bool Press(string name, float seconds)
        {
            Button b = FindInFront<Button>(name);
            if (b == null) return false;
            PointerEvents.Send(b.gameObject, EventTriggerType.PointerDown);
            Run(seconds);
            PointerEvents.Send(b.gameObject, EventTriggerType.PointerUp);
            return true;
        }

        /// <summary>Types into the input field named so: its text is set with its events, then edit ends.</summary>
        public static bool Type(string name, string text)
        {
            TMP_InputField field = FindInFront<TMP_InputField>(name);
            if (field == null) return false;
            field.text = text;
            field.onEndEdit.Invoke(text);
            return true;
        }

        /// <summary>The active component of that object name, in the front window first, then further back, then anywhere.</summary>
        static T FindInFront<T>(string name) where T : Component
        {
            var stack = WindowStack();
            for (int i = stack.Count - 1; i >= 0; i--)
            {
                WindowHost host = WindowSystem.Current.Find(stack[i].WindowName);
                T found = host != null ? Named<T>(host.gameObject, name) : null;
                if (found != null) return found;
            }
            foreach (GameObject root in EngineHost.Roots())
            {
                T found = Named<T>(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static T Named<T>(GameObject root, string name) where T : Component
        {
            if (!root.activeInHierarchy) return null;
            foreach (T c in root.GetComponentsInChildren<T>(false))
            {
                if (c.gameObject.name == name) return c;
            }
            return null;
        }

        /// <summary>One line of player input: "click NAME", "press NAME SECONDS" or "type NAME TEXT"; null when done, else what went wrong.</summary>
        public static string Command(string line)
        {
            string[] parts = (line ?? "").Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            switch (parts[0])
            {
                case "click":
                    return parts.Length > 1 && Click(parts[1]) ? null : "no button '" + (parts.Length > 1 ? parts[1] : "") + "' is showing";
                case "press":
                    string[] held = parts.Length > 2 ? parts[2].Split(' ') : new string[0];
                    float hold = held.Length > 0 && float.TryParse(held[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float h) ? h : 1f;
                    return parts.Length > 1 && Press(parts[1], hold) ? null : "no button '" + (parts.Length > 1 ? parts[1] : "") + "' is showing";
                case "type":
                    return parts.Length > 1 && Type(parts[1], parts.Length > 2 ? parts[2] : "") ? null : "no input field '" + (parts.Length > 1 ? parts[1] : "") + "' is showing";
                default:
                    return "commands: click NAME | press NAME SECONDS | type NAME TEXT | wait SECONDS";
            }
        }
    }
}
