namespace Clone.Core.App.Backend
{
    // The activity rows the main screen lists: one per icon, valid from a day ago until a year ahead.
    public static class MockActivities
    {
        // One icon per activity row.
        public static readonly string[] TempIconUrls =
        {
            "https://assets.example/images/hd_brdz.png",
            "https://assets.example/images/hd_dzhfs_time.png",
            "https://assets.example/images/hd_gg_tj_0407.png",
        };

        // An empty list when the activities are off.
        public static JsonArray Build(bool on, long nowSeconds)
        {
            // Every call builds fresh rows from nowSeconds, so the window always starts a day back
            // and ends 365 days ahead.
            var list = new JsonArray();
            if (!on) return list;
            for (int i = 0; i < TempIconUrls.Length; i++)
            {
                list.Add(new JsonObject()
                    .Add("activityType", 1)
                    .Add("baseConfig", new JsonObject()
                        .Add("activityId", 27 + i)
                        .Add("iconUrl", TempIconUrls[i])
                        .Add("linkRoomType", 0)
                        .Add("orderValue", 3 - i)
                        .Add("activityNameAr", "حدث " + (i + 1)))
                    .Add("continuousData", new JsonObject()
                        .Add("beginTimestamp", nowSeconds - 86400)
                        .Add("endTimestamp", nowSeconds + 365L * 24 * 3600)));
            }
            return list;
        }
    }
}
