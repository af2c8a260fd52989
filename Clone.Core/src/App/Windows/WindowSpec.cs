namespace Clone.Core.App.Windows
{
	/// <summary>
	/// An opened view and its rules: a centre/background window, or a modal pop-up pushed
	/// above windows for its lifetime.
	/// </summary>
	/// <remarks>
	/// Every authored field is an independent rule. The constructor defaults are
	/// <see cref="WindowType"/> = Normal, <see cref="NeedBG"/> = true and
	/// <see cref="NeedEnterAnim"/> = true.
	/// </remarks>
	public sealed class WindowSpec
	{
		/// <summary>Window name (path prefix stripped, e.g. "Xx/photoframe" → "photoframe").</summary>
		public string Name { get; set; }

		/// <summary>
		/// The window-controller component type name, which the host's window factory
		/// resolves into the window's behaviour when the view is built.
		/// </summary>
		public string ComponentClass { get; set; }

		/// <summary>Window stratum (window kind).</summary>
		public EWindowType WindowType { get; set; } = EWindowType.Normal;

		/// <summary>Blocks pointer input beneath this window.</summary>
		public bool BlockBehind { get; set; }

		/// <summary>Lowers the window background luminosity while open.</summary>
		public bool TransparentBG { get; set; }

		/// <summary>True (default) shows the shared background. The background's lifecycle is owned by the window manager.</summary>
		public bool NeedBG { get; set; } = true;

		/// <summary>The per-window pressed-outside-hides switch.</summary>
		public bool ClickHide { get; set; }

		/// <summary>Hides the lobby while the window shows.</summary>
		public bool HideLobby { get; set; }

		/// <summary>Shows the shared wait window for this window.</summary>
		public bool NeedWait { get; set; }

		/// <summary>The wait window keeps the background for its own lifetime.</summary>
		public bool WaitNeedBg { get; set; }

		/// <summary>Whether opening plays the enter animation (default true).</summary>
		public bool NeedEnterAnim { get; set; } = true;

		/// <summary>The enter timeline played on open.</summary>
		public string EnterAnimClip { get; set; }

		/// <summary>Whether hiding plays a timeline before the instance is disabled.</summary>
		public bool NeedHideAnim { get; set; }

		/// <summary>The exit timeline played when <see cref="NeedHideAnim"/> is true.</summary>
		public string HideAnimClip { get; set; }

		/// <summary>Binding marker: use the window's own show tween instead of the shared entry effect.</summary>
		public bool UseDGEnterTween { get; set; }

		/// <summary>Binding marker: use the window's own hide tween instead of the shared exit effect.</summary>
		public bool UseDGHideTween { get; set; }

		/// <summary>Play an open sound when the window shows.</summary>
		public bool UseShowAudio { get; set; }

		/// <summary>True uses <see cref="OtherShowAudio"/> for the open sound.</summary>
		public bool UseOtherShowAudio { get; set; }

		/// <summary>The open-sound key when <see cref="UseOtherShowAudio"/> is true.</summary>
		public string OtherShowAudio { get; set; }

		/// <summary>Play a close sound when the window hides.</summary>
		public bool UseHideAudio { get; set; }

		/// <summary>True uses <see cref="OtherHideAudio"/> for the close sound.</summary>
		public bool UseOtherHideAudio { get; set; }

		/// <summary>The close-sound key when <see cref="UseOtherHideAudio"/> is true.</summary>
		public string OtherHideAudio { get; set; }

		/// <summary>Copies the whole spec for one loaded window.</summary>
		public WindowSpec Clone()
		{
			// MemberwiseClone is shallow, but every field here is a value type or an immutable
			// string, so the copy shares nothing mutable.
			return (WindowSpec)this.MemberwiseClone();
		}
	}
}
