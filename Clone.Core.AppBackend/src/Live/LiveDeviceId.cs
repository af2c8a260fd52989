using System;

namespace Clone.Core.App.Backend.Live
{
    /// <summary>
    /// The device id sent on every request.
    /// <para>
    /// Its format is <c>clone-</c> followed by 32 lowercase hex characters,
    /// generated from a guid.
    /// </para>
    /// <para>
    /// It lives on the host, not on the session, so it stays the same for a
    /// running client. Keep the id where the client keeps its settings.
    /// </para>
    /// </summary>
    public static class LiveDeviceId
    {
        public const string Prefix = "clone-";

        /// <summary>
        /// Return the stored id, or store and return a new one.
        /// <para>
        /// <paramref name="read"/> returns null or empty when nothing is
        /// stored. A storage fault is swallowed: a client that cannot keep a
        /// device id must still be able to log in.
        /// </para>
        /// </summary>
        public static string GetOrCreate(Func<string> read, Action<string> write,
            Func<Guid> newGuid = null)
        {
            string existing = null;
            try
            {
                // A null reader counts as nothing stored, and a throwing reader is handled the
                // same way.
                existing = read == null ? null : read();
            }
            catch (Exception)
            {
                existing = null;
            }
            // A stored value that is not in the expected format is replaced rather than sent as
            // is.
            if (IsValid(existing))
            {
                return existing;
            }

            // Format "N" writes 32 lowercase hex digits with no dashes, which is what IsValid
            // accepts.
            string fresh = Prefix + (newGuid == null ? Guid.NewGuid() : newGuid())
                .ToString("N");
            try
            {
                // A null writer is allowed; the new id is then kept only for this call.
                if (write != null) write(fresh);
            }
            catch (Exception)
            {
                // Keep the id for this run even if it could not be saved.
            }
            return fresh;
        }

        /// <summary>
        /// True for the prefix followed by exactly 32 lowercase hex characters.
        /// </summary>
        public static bool IsValid(string id)
        {
            // The length check makes the loop below cover exactly the 32 characters after the
            // prefix.
            if (string.IsNullOrEmpty(id) || !id.StartsWith(Prefix,
                StringComparison.Ordinal) || id.Length != Prefix.Length + 32)
            {
                return false;
            }
            for (int i = Prefix.Length; i < id.Length; i++)
            {
                char c = id[i];
                // Uppercase hex is refused, so a stored id in uppercase gets replaced.
                bool hex = (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f');
                if (!hex) return false;
            }
            return true;
        }
    }
}
