/*
 * Collects switch values for optional server features, all of them off (false) or zero here.
 * Because they are const, any branch that tests them is decided at compile time, and changing one
 * means recompiling the code that reads it.
 */
namespace Clone.Core.App.Backend
{
    public static class MockActivityFlags
    {
        public const bool LiveOpenSupremeGift = false;
        public const bool LiveOpenUploadPartnerLocation = false;
    }

    public static class MockGuidePopFlags
    {
        public const bool LiveShowOfficialLoginAward = false;
        /// <summary>
        /// Zero here, the same as every long switch in this file.
        /// </summary>
        public const long LiveVipRecoverJQ = 0L;
        public const bool LiveOpenWhatsAppGroup = false;
    }

    public static class MockServerFlags
    {
        public const bool LiveOpenLiveSubmit = false;
        public const bool LiveOpenLowBattery = false;
        public const bool LiveOpenExchangePhone = false;
        public const bool LiveInviteCanBind = false;
        public const bool LiveOpenContactsAward = false;
        public const bool LiveOpenNewGameJQRank = false;
        public const bool LiveShowLive = false;
        public const bool LiveOpenGoldGiveLevel = false;
        public const bool LiveCanDeleteJQGiveRecord = false;
        public const bool LiveGiveToPartnerRows = false;
        public const long LivePhoneCards = 0L;
    }
}
