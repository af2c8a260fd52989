namespace Clone.Core.App.Account
{
    // One finished raw GET: the bytes it brought, or why it failed.
    public sealed class RawGetResult
    {
        // Null on failure.
        public byte[] Bytes { get; }
        public string Error { get; }

        private RawGetResult(byte[] bytes, string error)
        {
            Bytes = bytes;
            Error = error;
        }

        public static RawGetResult Ok(byte[] bytes)
        {
            return new RawGetResult(bytes ?? new byte[0], null);
        }

        public static RawGetResult Failure(string error)
        {
            return new RawGetResult(null, error);
        }
    }
}
