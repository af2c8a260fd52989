using System;

namespace Clone.Core.App.Windows
{
	/// <summary>
	/// A window the factory built but the manager has not registered yet: its rules,
	/// its view, and its optional behaviour. Produced by an <see cref="IWindowFactory"/>.
	/// </summary>
	public sealed class WindowInstance
	{
		/// <summary>The window's rules, normally the prefab's own rule component.</summary>
		public WindowSpec Spec { get; }

		/// <summary>The visual shell the window drives.</summary>
		public IWindowView View { get; }

		/// <summary>Optional behaviour (a WindowController); null for none.</summary>
		public IWindowHooks Hooks { get; }

		/// <summary>True when the window belongs to a scene the host loaded itself and already shows.</summary>
		public bool InitiallyActive { get; }

		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="spec">The window's rules (normally the prefab's rule component).</param>
		/// <param name="view">The built visual shell.</param>
		/// <param name="hooks">Optional behaviour (a WindowController); null for none.</param>
		/// <param name="initiallyActive">True when the window belongs to a scene the host loaded itself and already shows.</param>
		public WindowInstance(WindowSpec spec, IWindowView view, IWindowHooks hooks, bool initiallyActive = false)
		{
			// Spec and view are required because the manager dereferences both at registration;
			// hooks alone may be null.
			if (spec == null)
			{
				throw new ArgumentNullException("spec");
			}
			if (view == null)
			{
				throw new ArgumentNullException("view");
			}
			this.Spec = spec;
			this.View = view;
			this.Hooks = hooks;
			this.InitiallyActive = initiallyActive;
		}
	}
}
