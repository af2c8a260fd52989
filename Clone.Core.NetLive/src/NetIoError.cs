namespace Clone.Core.Net.Live
{
    /// <summary>How an exchange ended.</summary>
    public sealed class NetIoError
    {
        public NetIoErrorKind Kind { get; }
        /// <summary>OS error for the transport kinds; an internal code for the protocol kinds.</summary>
        public int Code { get; }
        public string Message { get; }
        /// <summary>Detail text, empty otherwise.</summary>
        public string ExtraMsg { get; }

        /// <summary>An error with its kind, code and message; the optional detail is empty when none was given.</summary>
        public NetIoError(NetIoErrorKind kind, int code, string message, string extraMsg = "")
        {
            Kind = kind;
            Code = code;
            // Null becomes empty, so Message and ExtraMsg are never null.
            Message = message ?? "";
            ExtraMsg = extraMsg ?? "";
        }

        public override string ToString()
        {
            // ExtraMsg is left out of the text and has to be read separately.
            return Kind + " (" + Code + ") " + Message;
        }
    }
}
