namespace Clone.Core.Net.Messages
{
    public static partial class WireCatalog
    {
        /// <summary>
        /// Const values compile into callers, so rebuild dependent assemblies after changing either
        /// count.
        /// </summary>
        public const int MessageCount = 403;
        public const int ClassCount = 452;
    }
}
