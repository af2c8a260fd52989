/*
 * Holds the negative return codes that the mock endpoints put in their errors, grouped by feature
 * area. Numbers repeat across groups; -9130, for example, is used by the activity, bank password,
 * invite and profile groups. A code therefore only has meaning together with the group of the
 * endpoint that returned it. Because these are const fields, their values are copied into the
 * calling code when it is compiled.
 */
namespace Clone.Core.App.Backend
{
    public static class MockAccountCodes
    {
        public const int BadRequest = -9150;
        public const int OldPasswordWrong = -9151;
        public const int AccountNotFound = -9152;
        public const int CaptchaWrong = -9153;
        public const int TokenInvalid = -9154;
        public const int MobileMismatch = -9155;
    }

    public static class MockAccountDeleteCodes
    {
        public const int BadRequest = -9140;
        public const int AccountMismatch = -9141;
        public const int PhoneMismatch = -9142;
    }

    public static class MockActivityCodes
    {
        public const int NotPartner = -9130;
        public const int SupremeGiftNotAvailable = -9131;
    }

    public static class MockBankPasswordCodes
    {
        public const int WrongPassword = -9130;
        public const int PhoneInvalid = -9131;
        public const int CaptchaWrong = -9132;
        public const int TokenInvalid = -9133;
        public const int PasswordLength = -9134;
    }

    public static class MockBindCodes
    {
        public const int BadPhone = -9140;
        public const int BadCaptcha = -9141;
        public const int CannotBind = -9143;
        public const int BadRequest = -9144;
    }

    public static class MockGiveCodes
    {
        /// <summary>
        /// These four names share -1208, so a caller cannot tell them apart by code; only
        /// BelowMinimum has its own number.
        /// </summary>
        public const int BadRequest = -1208;
        public const int ReceiverInvalid = -1208;
        public const int NotEnough = -1208;
        public const int OverLimit = -1208;
        public const int BelowMinimum = -2029;
    }

    public static class MockGoldCodes
    {
        public const int BadRequest = -9100;
        public const int MailNotFound = -9101;
        public const int MailNotClaimable = -9102;
        /// <summary>
        /// Both bank codes reuse -1208, which is also the BadRequest value of the shop and rank
        /// endpoints.
        /// </summary>
        public const int BankInvalidAmount = -1208;
        public const int BankInsufficient = -1208;
        public const int DailyRewardUnavailable = -9105;
    }

    public static class MockGoldGiveCodes
    {
        public const int BadRequest = -9150;
        public const int RecordNotFound = -9151;
    }

    public static class MockGuidePopCodes
    {
        public const int OfficialAwardClosed = -9140;
    }

    public static class MockInviteCodes
    {
        public const int BindNotAllowed = -9130;
        public const int ContactsAwardClosed = -9131;
    }

    public static class MockProfileCodes
    {
        public const int BadRequest = -9130;
        public const int NotEnoughDiamond = -9131;
        public const int RenameNeedsDiamond = -9132;
        public const int ProfileUnknown = -9133;
        public const int TooLong = -9135;
    }

    public static class MockReplayCodes
    {
        public const int BadRequest = -9110;
        public const int RecordNotFound = -9111;
    }

    public static class MockSettingsCodes
    {
        public const int ExchangeCodeInvalid = -9120;
        public const int LiveUrlMissing = -9121;
    }
}
