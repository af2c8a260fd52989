using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Clone.Host;
using Clone.Runtime;
using Clone.Runtime.Live;
using Clone.Stubs.GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Clone.Tests
{
    /// <summary>Starts the client the way host/ does, with the given command line, and runs its frames.</summary>
    public static class Client
    {
        /// <summary>The live client for this command line, through LiveClientHook, and a fresh CloneApp, on a new device (empty PlayerPrefs).</summary>
        public static void Start(params string[] args)
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "clone-tests", Guid.NewGuid().ToString("N"));
            StartAgain(args);
        }

        /// <summary>As <see cref="Start"/>, on the same device: what the client saved is still there.</summary>
        public static void StartAgain(params string[] args)
        {
            LiveClientHook.Factory = null;
            LiveClientHook.Production = null;
            LiveClient.Register();
            var production = LiveClientHook.Production;
            LiveClientHook.Production = _ => production(args);
            CloneApp.Reset();
        }

        /// <summary>The client started and booted as host/ boots it: the scenes, the hooks, the Boot scene.</summary>
        public static void Boot(params string[] args)
        {
            Start(args);
            PlayerHost.Prepare(ResourcesFolder());
            PlayerHost.Boot();
        }

        /// <summary>As <see cref="Boot"/>, on the same device.</summary>
        public static void BootAgain(params string[] args)
        {
            StartAgain(args);
            PlayerHost.Prepare(ResourcesFolder());
            PlayerHost.Boot();
        }

        /// <summary>
        /// Boots against the stand-in and logs in as a new guest through the client's own guest flow,
        /// up to the lobby scene. False when the lobby was not reached.
        /// </summary>
        public static bool EnterLobbyAsGuest(StandIn standIn)
        {
            Boot(standIn.ClientArgs);
            Clone.Runtime.Login.LoginFlow.GuestLogin();
            return RunUntil(() => SceneManager.GetActiveScene().name == SceneFlow.Lobby && CloneApp.Session != null, 20);
        }

        /// <summary>
        /// Runs frames until the condition holds, or gives up once this many seconds have passed both in
        /// real time (the network answers on other threads) and in the game's time (a slow machine runs fewer frames).
        /// </summary>
        public static bool RunUntil(Func<bool> done, float seconds)
        {
            var clock = Stopwatch.StartNew();
            for (float game = 0; clock.Elapsed.TotalSeconds < seconds || game < seconds; game += PlayerHost.FrameSeconds)
            {
                if (done()) return true;
                PlayerHost.Frame();
                Thread.Sleep(2);
            }
            return done();
        }

        static string ResourcesFolder()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "Clone.Runtime", "Resources");
                if (Directory.Exists(candidate)) return candidate;
            }
            throw new DirectoryNotFoundException("Clone.Runtime/Resources");
        }
    }
}
