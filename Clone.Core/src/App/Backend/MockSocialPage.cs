/*
 * Fixed image and link addresses for the mock social page.
 */
namespace Clone.Core.App.Backend
{
    public static class MockSocialPage
    {
        public const string TempImgUrl = "https://update.gamecdn.example/images/game/yj_shequn_fbzy.png";
        public const string TempLinkUrl = "https://facebook.mock.invalid/";
    }
}
