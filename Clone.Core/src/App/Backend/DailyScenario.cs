/*
 * Names five daily-state cases, numbered 0 to 4, with Fresh as the default value.
 */
namespace Clone.Core.App.Backend
{
    public enum DailyScenario
    {
        Fresh = 0,
        MidWeek = 1,
        ChestReady = 2,
        RecoveryOffered = 3,
        CapReached = 4,
    }
}
