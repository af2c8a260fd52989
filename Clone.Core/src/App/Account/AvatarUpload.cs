using System;
using System.Globalization;
using System.Collections.Generic;
using Clone.Core.App.Backend;

namespace Clone.Core.App.Account
{
    // Putting a picture on the account's avatar, and the answers the server gives for it. The
    // picture goes as raw bytes in the body of a POST.

    // One finished raw POST: its body, or the transport failure.
    public sealed class RawPostResult
    {
        public bool TransportFailed { get; }
        public string Body { get; }
        public string Error { get; }

        private RawPostResult(bool failed, string body, string error)
        {
            TransportFailed = failed;
            Body = body;
            Error = error;
        }

        public static RawPostResult Ok(string body)
        {
            return new RawPostResult(false, body, null);
        }

        public static RawPostResult Failure(string error)
        {
            return new RawPostResult(true, null, error);
        }
    }

    // The outcome of an avatar upload.
    public sealed class AvatarUploadResult
    {
        public ProfileChangeOutcome Outcome { get; }

        // The address the server keeps the picture under.
        public string FileUrl { get; }

        // The transport never reached the server.
        public bool TransportFailed { get; }

        public AvatarUploadResult(ProfileChangeOutcome outcome, string fileUrl, bool transportFailed)
        {
            Outcome = outcome;
            FileUrl = fileUrl;
            TransportFailed = transportFailed;
        }

        /// <summary>
        /// A success reply without a link still counts as not Ok.
        /// </summary>
        public bool Ok => Outcome.Ok && !string.IsNullOrEmpty(FileUrl);
    }

    // Encoding the picture under the upload limits, posting it, and setting the uploaded link on
    // the profile.
    public static class AvatarUpload
    {
        public const string UploadPath = "user/uploadAvatar.do";

        public const string JpegContentType = "image/jpeg";

        // The longest side an upload starts from.
        public const int MaxSide = 512;

        // An encode passes at up to exactly a megabyte.
        public const int MaxBytes = 1 << 20;

        // Tried in order at each size.
        public static readonly int[] Qualities = { 90, 80, 70, 55, 40 };

        // Scales the longer side down to MaxSide, rounding to the nearest and keeping at least one
        // pixel a side; a picture that already fits keeps its size.
        public static void FitSize(int width, int height, out int outWidth, out int outHeight)
        {
            if (width < 1 || height < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(width), "a picture has at least one pixel on each side");
            }

            var d = Math.Max(width, height);

            if (d <= MaxSide)
            {
                outWidth = width;
                outHeight = height;
                return;
            }

            // For example, 1024 x 600 scales by 0.5 to 512 x 300. A 2000 x 1 picture keeps a
            // height of 1 through Math.Max.
            outWidth = Math.Max(1, (int)Math.Round(width * (512.0 / d)));
            outHeight = Math.Max(1, (int)Math.Round(height * (512.0 / d)));
        }

        // Sizes halve per pass while both sides are at least 16, and at each size every quality
        // is tried in order; the first non-empty encode within MaxBytes is returned.
        public static byte[] EncodeUnderLimit(int width, int height, Func<int, int, int, byte[]> encode)
        {
            if (encode == null)
            {
                throw new ArgumentNullException(nameof(encode));
            }

            FitSize(width, height, out var w, out var h);

            // Both sides halve together, so the proportions hold roughly. From 512 x 300 the
            // passes are 512, 256, 128, 64 and 32 wide, and the loop stops at 16 x 9.
            for (; w >= 16 && h >= 16; w /= 2, h /= 2)
            {
                foreach (var quality in Qualities)
                {
                    // A null or empty encode counts as a miss, and the next quality is tried.
                    var jpeg = encode(w, h, quality);

                    if (jpeg != null && jpeg.Length > 0 && jpeg.Length <= MaxBytes)
                    {
                        return jpeg;
                    }
                }
            }

            // No encode fit.
            return null;
        }

        public static string Url(Func<string, string> buildAuthedUrl)
        {
            if (buildAuthedUrl == null)
            {
                throw new ArgumentNullException(nameof(buildAuthedUrl));
            }

            return buildAuthedUrl.Invoke(UploadPath);
        }

        public static AvatarUploadResult Upload(
            Func<string, string> buildAuthedUrl,
            IRawPostTransport transport,
            byte[] jpeg)
        {
            if (transport == null)
            {
                throw new ArgumentNullException(nameof(transport));
            }

            // Nothing is posted for an empty picture, and that case is not reported as a transport
            // failure.
            if (jpeg == null || jpeg.Length == 0)
            {
                return new AvatarUploadResult(
                    new ProfileChangeOutcome(false, "", false, false),
                    null,
                    transportFailed: false);
            }

            var result = transport.Post(Url(buildAuthedUrl), jpeg, JpegContentType);
            // The body is dropped on transport failure, so ReadReply never parses a partial
            // answer.
            var body = result.TransportFailed ? null : result.Body;

            return ReadReply(body, result.TransportFailed);
        }

        // The server's answer for the picture; on success it carries the picture's link.
        public static AvatarUploadResult ReadReply(string body, bool transportFailed)
        {
            if (transportFailed)
            {
                return new AvatarUploadResult(
                    new ProfileChangeOutcome(false, "", false, false),
                    null,
                    transportFailed: true);
            }

            var reply = ServerReply.Parse(body);

            var outcome = ProfileChangeRules.ClassifyUpload(reply);
            var fileUrl = outcome.Ok ? reply.Text("fileUrl") : null;

            // A reply whose ret is int.MinValue is also reported as a transport failure, like a
            // failed post.
            return new AvatarUploadResult(outcome, fileUrl, transportFailed: reply.Ret == int.MinValue);
        }

        // The link with a time stamp, so a replaced picture is fetched again.
        public static string IconUrl(string fileUrl, long serverTimeSeconds)
        {
            if (string.IsNullOrEmpty(fileUrl))
            {
                throw new ArgumentException("an uploaded picture has a link", nameof(fileUrl));
            }

            // The stamp uses the invariant culture, so the query is the same under every locale;
            // for example, 1700 gives "?t=1700".
            return fileUrl + "?t=" + serverTimeSeconds.ToString(CultureInfo.InvariantCulture);
        }

        public static string IconUrl(string fileUrl, double serverTime)
        {
            if (string.IsNullOrEmpty(fileUrl))
            {
                throw new ArgumentException("an uploaded picture has a link", nameof(fileUrl));
            }

            return fileUrl + "?t=" + Clone.Core.App.Numbers.LuaNumber.FloatToString(serverTime);
        }

        // Sets the profile's avatar to the uploaded link.
        public static HttpRequest SetIconRequest(string iconUrl)
        {
            return new HttpRequest(
                "user/updateUserProfile.do",
                new Dictionary<string, string>
                {
                    { "iconUrl", iconUrl }
                });
        }
    }
}
