using System;
using System.Collections.Generic;
using System.Globalization;

namespace Clone.Core.App.GoldGive
{
    /// <summary>
    ///     How a recharge reply says its alert carries no key (nil and false both mean no alert).
    /// </summary>
    public static class GoldGiveReply
    {
        public static string NoticeKey(IDictionary<string, object> data)
        {
            if (data == null)
                return null;

            object value;
            if (!data.TryGetValue("noticeKey", out value) || value == null)
                return null;

            // A boolean false counts as no key, just as a missing or null value does; any other
            // value is turned into text.
            if (value is bool && !(bool)value)
                return null;

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
