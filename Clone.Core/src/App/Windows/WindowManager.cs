using System;
using System.Collections.Generic;

namespace Clone.Core.App.Windows
{
	/// <summary>
	/// The engine-side window runtime: loads named windows through an
	/// <see cref="IWindowFactory"/>, tracks them by name, and runs the show/hide
	/// queues through <see cref="WindowSorter"/>.
	/// </summary>
	/// <remarks>
	/// Loading is synchronous: the factory returns a built instance, and the manager
	/// deduplicates by whether an instance is already registered.
	/// </remarks>
	public sealed class WindowManager
	{
		private readonly IWindowFactory _factory;
		private readonly IWindowHost _host;
		private WindowSorter _sorter;
		private int _blockWaitCount;
		private readonly Dictionary<string, BaseWindow> _loaded = new Dictionary<string, BaseWindow>();
		private readonly List<BaseWindow> _loadOrder = new List<BaseWindow>();
		private List<Action> _nextFrame = new List<Action>();

		/// <param name="factory">Per-name window instantiator; null when the host only registers ready-built windows.</param>
		/// <param name="host">How show/hide touches the tree (lobby grab, background reach, audio); null keeps logic-only.</param>
		public WindowManager(IWindowFactory factory, IWindowHost host = null)
		{
			this._factory = factory;
			this._host = host ?? new NullWindowHost();
			this._sorter = new WindowSorter(this._host);
		}

		/// <summary>Blur flag.</summary>
		public bool IsBlur
		{
			get;
			internal set;
		}

		/// <summary>The shared background window; null until one shows or is registered.</summary>
		public BaseWindow GlobalBackgroundWindow
		{
			get;
			internal set;
		}

		/// <summary>Whether the render pipeline is active.</summary>
		public bool RenderPipelineActive
		{
			get;
			set;
		}

		/// <summary>The block-window show refcount; >0 keeps the wait window up.</summary>
		public int BlockWaitCount
		{
			get
			{
				return this._blockWaitCount;
			}
		}

		/// <summary>The host the window would touch to show or hide; headless callers run under the default logic-only host.</summary>
		public IWindowHost Host
		{
			get
			{
				return this._host;
			}
		}

		/// <summary>The pop-up manager; null until one is assigned.</summary>
		public PopUpManager PopUps
		{
			get;
			set;
		}


		/// <summary>Fired when a window's shown state is reported.</summary>
		/// <remarks>
		/// Delegate (window name, shown); a report with no subscriber drops silently.
		/// </remarks>
		public event Action<string, bool> WindowStateReported;

		/// <summary>Internal: the window drivers forward their shown-state events here.</summary>
		internal void ReportWindowState(string name, bool shown)
		{
			Action<string, bool> handler = this.WindowStateReported;
			if (handler != null)
			{
				handler(name, shown);
			}
		}


		/// <summary>Returns a loaded window by name; null for an unknown name or one never loaded.</summary>
		public BaseWindow FindWindow(string windowName)
		{
			BaseWindow loaded;
			if (windowName == null || !this._loaded.TryGetValue(WindowConstants.GetRawWindowName(windowName), out loaded))
			{
				return null;
			}
			return loaded;
		}


		/// <summary>The loaded windows in registration order.</summary>
		public IReadOnlyList<BaseWindow> LoadedWindows
		{
			get
			{
				return this._loadOrder;
			}
		}


		/// <summary>
		/// Registers a loaded window: creates the BaseWindow, indexes it by name, and hands it
		/// to the sorter for its strata. A name already loaded destroys the new view and returns null.
		/// </summary>
		public BaseWindow RegisterLoaded(string windowName, WindowInstance instance)
		{
			// Names are normalised to the bare file name before lookup, so "UIWindow/A/A" and "A"
			// address the same entry.
			string name = WindowConstants.GetRawWindowName(windowName);
			if (this._loaded.ContainsKey(name))
			{
				// A duplicate registration destroys the newly built view so it is not left
				// orphaned; the existing window stays registered and the caller gets null.
				instance.View.Destroy();
				return null;
			}
			BaseWindow window = new BaseWindow(this, name, instance.Spec, instance.View, instance.Hooks, instance.InitiallyActive);
			this._loaded.Add(name, window);
			this._loadOrder.Add(window);
			this._sorter.SetWindowLayer(window);
			return window;
		}


		/// <summary>
		/// Returns the named window, building it with one factory Create on first use.
		/// </summary>
		public BaseWindow LoadWindowSync(string windowName)
		{
			BaseWindow loaded = this.FindWindow(windowName);
			if (loaded != null)
			{
				return loaded;
			}
			// Without a factory, only windows handed to RegisterLoaded can ever be found; any
			// other name returns null.
			WindowInstance instance = this._factory != null ? this._factory.Create(WindowConstants.GetRawWindowName(windowName)) : null;
			if (instance == null)
			{
				return null;
			}
			return this.RegisterLoaded(windowName, instance);
		}

		/// <summary>Loads the named window without showing it; a window that is not showing gets SetActive(false).</summary>
		public BaseWindow GetWindowSync(string windowName)
		{
			BaseWindow window = this.LoadWindowSync(windowName);
			// Only a freshly loaded, not-showing window is deactivated; one already showing keeps
			// its state.
			if (window != null && !window.IsShowing())
			{
				window.SetActive(false);
			}
			return window;
		}


		/// <summary>Loads the named window and shows it; null when unknown.</summary>
		public BaseWindow ShowWindowSync(string windowName)
		{
			BaseWindow window = this.LoadWindowSync(windowName);
			if (window != null)
			{
				window.Show();
			}
			return window;
		}


		/// <summary>
		/// Loads the named window, applies the caller's pre-show configuration, and shows it.
		/// </summary>
		/// <param name="windowName">Window name or path (path prefixes are stripped).</param>
		/// <param name="beforeShow">
		/// Invoked once with the loaded window, after it is loaded but before Show.
		/// </param>
		/// <returns>The loaded window; null when unknown (<paramref name="beforeShow"/> is not invoked).</returns>
		public BaseWindow ShowWindow(string windowName, Action<BaseWindow> beforeShow = null)
		{
			BaseWindow window = this.LoadWindowSync(windowName);
			if (window != null)
			{
				// The callback runs after load and before Show so configuration is in place when
				// the show hooks fire.
				if (beforeShow != null)
				{
					beforeShow(window);
				}
				window.Show();
			}
			return window;
		}

		/// <summary>Hides the named window; unknown or already hidden names are ignored.</summary>
		public void HideWindow(string windowName)
		{
			BaseWindow window = this.FindWindow(windowName);
			if (window != null && window.IsActive())
			{
				window.Hide();
			}
		}

		/// <summary>True when the named window is loaded and shown; unknown/hidden names are false.</summary>
		public bool IsActiveWindow(string windowName)
		{
			BaseWindow window = this.FindWindow(windowName);
			return window != null && window.IsActive();
		}


		/// <summary>Queues a show into its centre stratum.</summary>
		public void PushWindow(BaseWindow win)
		{
			this._sorter.PushWindow(win);
		}

		/// <summary>Marks a shown window as hidden in its stratum.</summary>
		public void PopWindow(BaseWindow win)
		{
			this._sorter.PopWindow(win);
		}

		/// <summary>The shown windows as the sorter reports them.</summary>
		public List<BaseWindow> GetActiveWindows()
		{
			return this._sorter.GetActiveWindows();
		}

		/// <summary>The push stack of one stratum, as the sorter reports it.</summary>
		public IReadOnlyList<BaseWindow> GetStack(EWindowType type)
		{
			return this._sorter.GetStack(type);
		}


		/// <summary>
		/// Loads and shows the shared block-wait window on the first outstanding wait
		/// and counts one more outstanding wait.
		/// </summary>
		public void ShowBlockWindow()
		{
			// Only the first outstanding wait shows the window; later calls just add to the count,
			// so every show must be matched by one HideBlockWindow.
			if (this._blockWaitCount == 0)
			{
				BaseWindow window = this.FindWindow("UIWaitWindow");
				if (window == null)
				{
					window = this.LoadWindowSync("UIWaitWindow");
					if (window != null)
					{
						window.Show();
					}
				}
				else
				{
					window.Show();
				}
			}
			this._blockWaitCount++;
		}

		/// <summary>True while the shared wait window is active itself.</summary>
		public bool IsBlockWindowOpen()
		{
			BaseWindow window = this.FindWindow("UIWaitWindow");
			return window != null && window.ActiveSelf;
		}

		/// <summary>Releases one outstanding wait; at zero the shared wait window hides.</summary>
		public void HideBlockWindow()
		{
			// Extra hides clamp the count at 0 rather than going negative, so an unmatched hide
			// cannot leave later shows needing two hides.
			this._blockWaitCount--;
			if (this._blockWaitCount <= 0)
			{
				this._blockWaitCount = 0;
				BaseWindow window = this.FindWindow("UIWaitWindow");
				if (window != null)
				{
					window.Hide();
				}
			}
		}

		/// <summary>True when the shared wait window is loaded and shown.</summary>
		public bool GetBlockWindowActive()
		{
			return this.IsActiveWindow("UIWaitWindow");
		}


		/// <summary>Starts the host's grab of the lobby UI.</summary>
		internal void BeginLobbyGrab()
		{
			this._host.BeginLobbyGrab();
		}

		/// <summary>
		/// Schedules the lobby release and the callback dispatch for the next manager frame,
		/// with the background window's active flag as the result.
		/// </summary>
		internal void RemoveCommandBuffer(Action<bool> callback)
		{
			// The lobby release and the result read are deferred to the next Tick, so the
			// background flag is read after this frame's show/hide work has settled.
			this.ScheduleNextFrame(delegate()
			{
				this._host.EndLobbyGrab();
				bool result = this.GlobalBackgroundWindow != null && this.GlobalBackgroundWindow.BackgroundActive;
				if (callback != null)
				{
					callback(result);
				}
			});
		}

		/// <summary>Queues work for the next manager frame.</summary>
		internal void ScheduleNextFrame(Action action)
		{
			this._nextFrame.Add(action);
		}

		/// <summary>
		/// Runs the queued next-frame work: swaps the queue out
		/// first so work queued while it runs waits for the following frame.
		/// </summary>
		public void Tick()
		{
			if (this._nextFrame.Count == 0)
			{
				return;
			}
			// Swapping in a fresh list lets actions call ScheduleNextFrame safely during the loop;
			// their work runs on the following Tick.
			List<Action> pending = this._nextFrame;
			this._nextFrame = new List<Action>();
			foreach (Action action in pending)
			{
				action();
			}
		}

		/// <summary>True while next-frame work is queued.</summary>
		public bool HasPendingFrameWork
		{
			get
			{
				return this._nextFrame.Count > 0;
			}
		}

		/// <summary>
		/// Destroys every loaded window and clears all manager state, for embedders that
		/// tear a game down and build another.
		/// </summary>
		public void Shutdown()
		{
			// Shutdown does not clear PopUps, so a pop-up manager assigned earlier survives a
			// teardown.
			this.GlobalBackgroundWindow = null;
			this._nextFrame.Clear();
			foreach (BaseWindow window in this._loadOrder)
			{
				window.View.Destroy();
			}
			this._loaded.Clear();
			this._loadOrder.Clear();
			this._sorter = new WindowSorter(this._host);
			this.IsBlur = false;
			this._blockWaitCount = 0;
		}
	}
}
