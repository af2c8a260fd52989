namespace Clone.Runtime.Windows;

using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Clone.Core.App.Account;
using UnityEngine;

/// <summary>
/// Uploading a new lobby icon — the system file chooser, a JPEG re-encode of the picked
/// picture, and the multipart post.
/// </summary>
public static class ChangeUserIconUpload
{
    // ---- PICK --------------------------------------------------------------------------------

    /// <summary>The chooser is the Windows one (Comdlg32); a player on another system has none.</summary>
    public static bool CanPick => OperatingSystem.IsWindows();

    /// <summary>Shows the system open-file dialog over the active window and returns the
    /// chosen path, or <c>""</c> when the picker is cancelled.</summary>
    public static string PickFile()
    {
        // The file and title buffers are passed pre-filled with NULs; their lengths must match
        // maxFile and maxFileTitle.
        var ofn = new OpenFileName
        {
            structSize = Marshal.SizeOf(typeof(OpenFileName)),
            dlgOwner   = GetActiveWindow(),
            filter     = "Images (*.png;*.jpg;*.jpeg)\0*.png;*.jpg;*.jpeg\0\0",
            file       = new string('\0', 512),
            maxFile    = 512,
            fileTitle  = new string('\0', 128),
            maxFileTitle = 128,
            initialDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
            title      = "Open File",
            flags      = Flags,
        };

        // False on cancel or error; both give "".
        if (!GetOpenFileName(ofn))
            return "";

        // The chosen path ends at the first NUL in the buffer.
        int z = ofn.file.IndexOf('\0');
        return z < 0 ? ofn.file : ofn.file.Substring(0, z);
    }

    // EXPLORER | FILEMUSTEXIST | PATHMUSTEXIST | NOCHANGEDIR.
    private const int Flags = 0x0008_0000 | 0x0000_1000 | 0x0000_0800 | 0x0000_0008;

    // ---- PACK --------------------------------------------------------------------------------

    /// <summary>
    /// Reads the picked file, checks it, and returns the JPEG bytes to send — or null where
    /// the source or the encode is refused.
    /// </summary>
    public static byte[] EncodeJpeg(string path)
    {
        byte[] raw;
        try
        {
            // Size is checked from file metadata before the whole file is read into memory.
            var gate = AvatarSource.CheckBytes(new FileInfo(path).Length);
            if (gate != SourceVerdict.Ok)
            {
                Debug.LogWarning($"[Clone avatar] {path} refused: {gate}");
                return null;
            }
            raw = File.ReadAllBytes(path);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or ArgumentException or NotSupportedException)
        {
            Debug.LogWarning($"[Clone avatar] cannot read {path}: {e.Message}");
            return null;
        }

        // The size check again on the bytes read, then the pixel check.
        var verdict = AvatarSource.CheckBytes(raw.Length);
        // Pixel check only runs when the size already passed.
        if (verdict == SourceVerdict.Ok) verdict = AvatarSource.CheckPixels(raw);
        if (verdict != SourceVerdict.Ok)
        {
            Debug.LogWarning($"[Clone avatar] {path} refused: {verdict}");
            return null;
        }

        // The EXIF orientation is read from the raw bytes.
        int orientation = AvatarSource.ExifOrientation(raw);

        // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded image.
        var tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        try
        {
            // Undecodable bytes give null, and the finally still destroys the texture.
            if (!ImageConversion.LoadImage(tex, raw)) return null;

            int w = tex.width, h = tex.height;
            // Rows are flipped before orienting and again after resampling, so orientation works
            // on top-down rows while Unity textures hold bottom-up rows.
            var upright = AvatarSource.Orient(AvatarSource.FlipRows(tex.GetPixels32(), w, h),
                                              w, h, orientation, out int ow, out int oh);

            // The callback may run several times with smaller sizes or quality; each attempt makes
            // and destroys its own texture.
            return AvatarUpload.EncodeUnderLimit(ow, oh, (tw, th, quality) =>
            {
                var tgt = new Texture2D(tw, th, TextureFormat.RGB24, false);
                try
                {
                    tgt.SetPixels32(AvatarSource.FlipRows(Resample(upright, ow, oh, tw, th), tw, th));
                    tgt.Apply(false);
                    return ImageConversion.EncodeToJPG(tgt, quality);
                }
                finally { UnityEngine.Object.Destroy(tgt); }
            });
        }
        finally
        {
            UnityEngine.Object.Destroy(tex);
        }
    }

    /// <summary>
    /// Box-filter downscale: every source pixel lands in exactly one target pixel, each
    /// composited over white before averaging.
    /// </summary>
    private static Color32[] Resample(Color32[] s, int sw, int sh, int w, int h)
    {
        var d = new Color32[w * h];
        for (int y = 0; y < h; y++)
        {
            // Source band is [y0, y1), at least one row wide; e.g. sh 100, h 30 gives y 0 rows
            // 0..2 and y 1 rows 3..5.
            int y0 = (int)((long)y * sh / h);
            // Math.Max keeps a band non-empty when upscaling, so n is never zero.
            int y1 = Math.Max(y0 + 1, (int)((long)(y + 1) * sh / h));
            for (int x = 0; x < w; x++)
            {
                int x0 = (int)((long)x * sw / w);
                int x1 = Math.Max(x0 + 1, (int)((long)(x + 1) * sw / w));
                long r = 0, g = 0, b = 0, n = 0;
                for (int sy = y0; sy < y1; sy++)
                    for (int sx = x0; sx < x1; sx++)
                    {
                        var p = s[sy * sw + sx];
                        int a = p.a;
                        // Premultiplies over white: a fully transparent pixel counts as 255, e.g.
                        // r 0 at a 0 gives 255.
                        r += (p.r * a + 255 * (255 - a)) / 255;
                        g += (p.g * a + 255 * (255 - a)) / 255;
                        b += (p.b * a + 255 * (255 - a)) / 255;
                        n++;
                    }
                // Output is always opaque, matching the RGB24 target.
                d[y * w + x] = new Color32((byte)(r / n), (byte)(g / n), (byte)(b / n), 255);
            }
        }
        return d;
    }

    // ---- POST --------------------------------------------------------------------------------

    /// <summary>
    /// Posts the bytes on a worker thread, never on a game frame. A missing url or transport
    /// answers through <paramref name="done"/> as a transport failure, so a caller has one
    /// completion path.
    /// </summary>
    public static IEnumerator Post(byte[] jpeg, Action<AvatarUploadResult> done)
    {
        string url = LiveAccount.AuthedUrl("user/uploadAvatar.do");
        var transport = CloneApp.Live != null ? CloneApp.Live.Backend as IRawPostTransport : null;

        // A missing url or transport answers as a transport failure without starting a task.
        if (url == null || transport == null)
        {
            done(AvatarUpload.ReadReply(null, true));
            yield break;
        }

        // The upload runs on a worker thread; the coroutine polls once per frame until it ends.
        var task = Task.Run(() => AvatarUpload.Upload(_ => url, transport, jpeg));
        while (!task.IsCompleted) yield return null;

        // A faulted or cancelled task is reported as a transport failure too.
        done(task.Status == TaskStatus.RanToCompletion ? task.Result : AvatarUpload.ReadReply(null, true));
    }

    /// <summary>
    /// Field order and types mirror the native open-file structure; reordering breaks the call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    private sealed class OpenFileName
    {
        public int structSize;
        public IntPtr dlgOwner;
        public IntPtr instance;
        public string filter;
        public string customFilter;
        public int maxCustFilter;
        public int filterIndex;
        public string file;
        public int maxFile;
        public string fileTitle;
        public int maxFileTitle;
        public string initialDir;
        public string title;
        public int flags;
        public short fileOffset;
        public short fileExtension;
        public string defExt;
        public IntPtr custData;
        public IntPtr hook;
        public string templateName;
        public IntPtr reservedPtr;
        public int reservedInt;
        public int flagsEx;
    }

    [DllImport("Comdlg32.dll", CharSet = CharSet.Auto)]
    private static extern bool GetOpenFileName([In, Out] OpenFileName ofn);

    /// <summary>
    /// The current window, used as the picker's owner.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow();
}
