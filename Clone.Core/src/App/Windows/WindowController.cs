namespace Clone.Core.App.Windows
{
	/// <summary>
	/// Optional engine-side base for a game window's behaviour. A game that wants
	/// the windows-and-pop-ups rules (dependency check, popping the next queued pop-up
	/// when it closes) can derive from this; one that hooks the manager directly does not have to.
	/// </summary>
	/// <remarks>
	/// The pop-up push is routed through the manager's PopUps property, which may be null.
	/// </remarks>
	public class WindowController : IWindowHooks
	{
		private BaseWindow _window;

		/// <summary>The runtime window this component is attached to (null until attached).</summary>
		public BaseWindow Window => _window;

		/// <summary>The window class name; the key handed to the pop-up manager.</summary>
		public virtual string ClassName => _window == null ? null : _window.WindowName;

		/// <summary>The int field of the highest-priority open reason for this window (0 = none).</summary>
		public int OpenReason { get; set; }

		/// <summary>
		/// The timestamp taken when the window was last shown (see <see cref="ServerTimestamp"/>).
		/// </summary>
		public long OpenTimestamp { get; protected set; }

		/// <summary>
		/// Server timestamp source for OpenTimestamp; null falls back to a literal 0.
		/// </summary>
		public System.Func<long> ServerTimestamp { get; set; }


		void IWindowHooks.Attach(BaseWindow window)
		{
			_window = window;
		}

		/// <summary>Decides whether the window can be shown now (the dependency gate). Default: no replay in progress.</summary>
		public virtual bool GetShowPrecondition()
		{
			return !this.ReplayActive;
		}

		/// <summary>Replay-in-progress probe for GetShowPrecondition.</summary>
		public bool ReplayActive { get; set; }

		/// <summary>Called before the window shows. Default: gate by GetShowPrecondition, else pop the next window.</summary>
		public virtual void BeforeShow()
		{
			// The gate result is written onto the window before any pop-up push, so the window's
			// own show path sees the refusal even when the queued pop-up opens next.
			bool flag = this.GetShowPrecondition();
			this._window.ShowPrecondition = flag;
			if (!flag)
			{
				// A refused show hands the turn to the next queued pop-up for this class name;
				// without this the pop-up queue stalls behind a window that will not appear.
				this.PushOn();
			}
		}

		/// <summary>Called after the window is enabled. Default: no-op.</summary>
		public virtual void OnEnable()
		{
		}

		/// <summary>Called immediately after the window is disabled. Default: no-op.</summary>
		public virtual void OnDisable()
		{
		}

		/// <summary>Called after the window has been registered on its stack. Default: no-op.</summary>
		public virtual void OnAfterPushWindow()
		{
		}

		/// <summary>
		/// Called when the window shows: records the open timestamp.
		/// </summary>
		public virtual void OnShow()
		{
			// With no timestamp source assigned the open time is 0, not the local clock, so
			// comparisons against server time treat the window as opened at the epoch.
			this.OpenTimestamp = this.ServerTimestamp != null ? this.ServerTimestamp() : 0L;
		}

		/// <summary>Called before the window hides. Default: no-op.</summary>
		public virtual void BeforeHide()
		{
		}

		/// <summary>After the hide: clear OpenReason and pop any queued windows.</summary>
		public virtual void OnHide()
		{
			// Clearing the reason before pushing means a pop-up that reopens this same window
			// starts from "no reason" rather than inheriting the old one.
			this.OpenReason = 0;
			this.PushOn();
		}

		/// <summary>
		/// Asks the manager's pop-up manager to open the next queued pop-up for this window's class name;
		/// does nothing when the window is not attached or no pop-up manager is assigned.
		/// </summary>
		protected void PushOn()
		{
			// PushOn reads Manager.PopUps through the attached window; with no window attached the
			// chain is skipped, so calling this before Attach does nothing.
			PopUpManager mgr = this._window != null ? this._window.Manager.PopUps : null;
			if (mgr != null)
			{
				mgr.PushOn(this.ClassName);
			}
		}
	}
}
