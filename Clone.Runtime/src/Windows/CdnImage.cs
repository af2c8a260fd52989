namespace Clone.Runtime.Windows
{
    using UnityEngine;

    /// <summary>Maps an image URL onto its Resources key under <see cref="ResourceDir"/>.
    /// Null for a URL that names no image path.</summary>
    public static class CdnImage
    {
        public const string ResourceDir = "CloneCdn";
        public static string Key(string url)
        {
            if (string.IsNullOrEmpty(url))
                return null;
            // The key is the part after the first "/images/", minus query, fragment and extension.
            int dir = url.IndexOf("/images/", System.StringComparison.Ordinal);
            if (dir < 0)
                return null;

            string p = url.Substring(dir + "/images/".Length);
            int cut = p.IndexOfAny(new[] { '?', '#' });
            if (cut >= 0) p = p.Substring(0, cut);

            int dot = p.LastIndexOf('.');
            // A leading dot (dot at 0) is kept, so a name like ".png" stays as is rather than
            // becoming empty.
            if (dot > 0) p = p.Substring(0, dot);

            return p.Length == 0 ? null : ResourceDir + "/" + p;
        }

        public static Texture2D Load(string url)
        {
            string key = Key(url);
            return key == null ? null : Resources.Load<Texture2D>(key);
        }
    }
}
