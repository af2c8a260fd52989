/*
 * Event codes numbered 0 to 28. They cover spin, auto spin and stop, bet changes, the all-stopped
 * notice and coin collection, and the rule panel. They also cover effect cues and the ends of
 * those cues, requests for the next round, round win checks, scatter win additions, and refreshes
 * of the free times count.
 */
namespace Clone.Runtime.Olympus
{
    public enum ZeusEvt
    {
        SPIN = 0,
        AUTOSPIN = 1,
        STOPSPIN = 2,
        CHANGEBET = 3,
        ALLROLLSTOP = 4,
        COLLECTCOIN = 5,
        SHOWRULEPANEL = 6,
        PlayThunderEarly = 7,
        PlayThunder = 8,
        PlayShock = 9,
        PlayScatterAppear = 10,
        PlayBonusAppear = 11,
        AllFallDownStop = 12,
        ReqNextRound = 13,
        FillOffsetStart = 14,
        MainGameOneMultipleFlyEnd = 15,
        FreeGameOneMultipleFlyEnd = 16,
        MainGameSpinWin = 17,
        PlayEffTotalMultipleFly = 18,
        PlayEffTotalMultipleFlyEnd = 19,
        PlayEagleLookDown = 20,
        LoadingCGEnd = 21,
        CheckRoundWin = 22,
        PlayChangeGameTypeUI = 23,
        PlayEagleEnter = 24,
        PlayAnimFreeGameBgLighting = 25,
        AddScatterWin = 26,
        PlayEagleBigShock = 27,
        RefrashFreeTimes = 28,
    }
}
