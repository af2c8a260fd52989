using System;
using System.Collections.Generic;

namespace Clone.Runtime.Windows
{
    /// <summary>The text of the private customer-service QR code: the link that opens the service page for this player.</summary>
    public static class PrivateServiceQr
    {
        public const string OpenPath = "user/openPrivateCustomerService.do";

        /// <summary>
        /// The open link for <paramref name="sign"/> and the player's userId/userToken, in that order,
        /// built by <paramref name="urlOf"/> (the live backend's link builder).
        /// </summary>
        public static string QrText(Func<string, IList<KeyValuePair<string, string>>, string> urlOf, string sign)
        {
            var query = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("sign", sign ?? "") };
            query.AddRange(LiveAccount.AuthQuery());
            return urlOf(OpenPath, query);
        }
    }
}
