using System.Globalization;
using Clone.Core.App.Redeem;

namespace Clone.Core.App.Account
{
    /// <summary>How the account windows show and send a phone number.</summary>
    public static class AccountWindowRules
    {
        /// <summary>
        /// The bound number as the change-password window shows it: the first three and last four
        /// digits with "****" between; a number of seven digits or fewer is shown whole.
        /// </summary>
        public static string MaskPhone(string phone)
        {
            if (string.IsNullOrEmpty(phone) || phone.Length <= 7)
            {
                return phone;
            }
            return phone.Substring(0, 3) + "****" + phone.Substring(phone.Length - 4);
        }

        /// <summary>
        /// The typed number as the request parameter: read as a number the way the phone fields
        /// are (<see cref="RedeemRules.ParsePhone"/>, so leading zeros drop) and written back
        /// plainly; null when the text is not a number.
        /// </summary>
        public static string PhoneParam(string text)
        {
            double? number = RedeemRules.ParsePhone(text);
            return number == null ? null : number.Value.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
