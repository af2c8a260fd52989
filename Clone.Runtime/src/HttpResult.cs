/*
 * Checks a backend JSON answer and shows an alert for most failures. A null answer shows a fixed
 * alert through Lang.Tr. A ret of 0 passes. The three listed codes fail silently. Any other code
 * alerts with the answer's string msg, or "ret N" when msg is missing or not a string; ret -5
 * without msg gives "ret -5".
 */
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime
{
    internal static class HttpResult
    {
        const int AutoLoginTokenInvalid = -1049;

        const int UserIsBan = -1044;

        const int WeekExchangeUserLimit = -2022;

        public static bool Ok(JObject ans)
        {
            if (ans == null)
            {
                Windows.WindowApi.ShowAlert(Windows.Lang.Tr("网络连接失败，请检查网络后重试"));
                return false;
            }

            var ret = CloneApp.Ret(ans);
            if (ret == 0) return true;

            if (ret != AutoLoginTokenInvalid && ret != UserIsBan && ret != WeekExchangeUserLimit)
            {
                var msgToken = ans["msg"];
                var text = msgToken != null && msgToken.Type == JTokenType.String
                    ? (string)ans["msg"]
                    : "ret " + ret.ToString(CultureInfo.InvariantCulture);
                Windows.WindowApi.ShowAlert(text);
            }
            return false;
        }
    }
}
