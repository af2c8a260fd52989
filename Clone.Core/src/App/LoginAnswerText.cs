/*
 * Builds the text shown for a login answer from the server's reply.
 */
using System.Globalization;

namespace Clone.Core.App
{
    public static class LoginAnswerText
    {
        public const string NetworkFailedKey = "网络连接失败，请检查网络后重试";

        /// <summary>
        /// Returns null when the server never answered; otherwise returns the server's message, or
        /// "ret " plus the code formatted in invariant culture (e.g. "ret -1101") when the message
        /// is null.
        /// </summary>
        public static string For(bool serverAnswered, string serverMsg, int ret)
        {
            if (!serverAnswered)
            {
                return null;
            }
            return serverMsg ?? ("ret " + ret.ToString(CultureInfo.InvariantCulture));
        }
    }
}
