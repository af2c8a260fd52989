namespace Clone.Runtime
{
    /// <summary>
    /// The desktop player window's resize rule. While a game scene is loaded (or loading) a drag
    /// on the window edge keeps the game's aspect; the lobby and login may be resized freely.
    /// </summary>
    public static class WindowSizeController
    {
        /// <summary>True while window drags must keep the game's aspect; SceneFlow sets it on each scene change.</summary>
        public static bool ConstraintDrag { get; set; }
    }
}
