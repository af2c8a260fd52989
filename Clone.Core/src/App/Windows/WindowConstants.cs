using System;

namespace Clone.Core.App.Windows
{
	/// <summary>
	/// The fixed literals the window runtime reads off the game's window prefabs and
	/// scenes, gathered in one place.
	/// </summary>
	public static class WindowConstants
	{
		/// <summary>
		/// Audio key a window an author has not configured falls back to when shown.
		/// </summary>
		public const string DefaultShowAudio = "Default_Slide_M";

		/// <summary>
		/// Audio key a window an author has not configured falls back to when hidden.
		/// </summary>
		public const string DefaultHideAudio = "Default_Window_Hide";

		/// <summary>
		/// The default enter timeline.
		/// </summary>
		public const string DefaultEnterAnimClip = "AnimationClip/eff_UI_cx";

		/// <summary>Path of the foreground window's dim background prefab.</summary>
		public const string WindowBgPrefab = "UIWindow/UIWindowBG/WindowBG";

		/// <summary>Edge length of the window background plane, in local units.</summary>
		public const float WindowBgSize = 4000.0f;

		/// <summary>Alpha of the window background plane.</summary>
		public const float WindowBgAlpha = 0.9f;

		/// <summary>Path of the lobby's backside dim prefab.</summary>
		public const string LobbyBgPrefab = "UIWindow/UIWindowBG/LobbyBG";

		/// <summary>The lobby dim's color channel (r=g=b).</summary>
		public const float LobbyBgValue = 0.66f;

		/// <summary>Window name of the shared block-wait window.</summary>
		public const string BlockWindowName = "UIWaitWindow";

		/// <summary>
		/// The strata's depth base: the first stratum lands at the base itself.
		/// </summary>
		public const int DepthBase = 20000;

		/// <summary>Gap between consecutive strata (see <see cref="DepthBase"/>).</summary>
		public const int DepthStep = 200;

		/// <summary>
		/// Per-axis local scale of the background so its size stays fixed in world units:
		/// each axis is 1/parentValue. Any zero divisor returns all zeros.
		/// </summary>
		public static float[] LobbyBgScale(float parentX, float parentY, float parentZ)
		{
			// Any zero parent axis yields all-zero scale instead of dividing by zero; e.g. (2, 0,
			// 4) gives (0, 0, 0), not (0.5, ∞, 0.25).
			if (parentX == 0.0f || parentY == 0.0f || parentZ == 0.0f)
			{
				return new float[] { 0.0f, 0.0f, 0.0f };
			}
			return new float[] { 1.0f / parentX, 1.0f / parentY, 1.0f / parentZ };
		}

		/// <summary>
		/// Strips a path to its file name without extension: the substring after the last
		/// '/' or '\' (either separator), then everything before the last '.' of that file.
		/// </summary>
		public static string GetRawWindowName(string path)
		{
			if (path == null)
			{
				return null;
			}
			// Taking the later of both separators handles mixed paths: "a\\b/c.prefab" gives "c".
			int separator = Math.Max(path.LastIndexOf('/'), path.LastIndexOf('\\'));
			string fileName = separator >= 0 ? path.Substring(separator + 1) : path;
			// Only the last dot is stripped: "win.v2.prefab" gives "win.v2"; a name with no dot is
			// returned whole.
			int dot = fileName.LastIndexOf('.');
			if (dot < 0)
			{
				return fileName;
			}
			return fileName.Substring(0, dot);
		}

		/// <summary>The window-path convention: UIWindow/Name/Name.</summary>
		public static string GetWindowPath(string name)
		{
			// For example "Shop" gives "UIWindow/Shop/Shop", which GetRawWindowName maps back to
			// "Shop".
			return "UIWindow/" + name + "/" + name;
		}
	}
}
