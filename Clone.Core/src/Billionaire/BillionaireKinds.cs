/*
 * Enumerates forced outcomes, main-spin kinds and round kinds for the Billionaire game.
 * BillionaireForceKind starts at 1, so its default value 0 has no name, while the other two
 * default to Plain and Main.
 */
namespace Clone.Core.Billionaire
{
    public enum BillionaireForceKind
    {
        FreeTrigger = 1,
        FreeRetrigger = 2,
        RespinChain = 3,
        CollectorGrowth = 4,
        CashBox = 5,
        BigWin = 6,
        Script = 7,
    }

    public enum BillionaireMainKind
    {
        Plain = 0,
        FreeTrigger = 1,
        RespinTrigger = 2,
    }

    public enum BillionaireRoundKind
    {
        Main = 0,
        FreeTrigger = 1,
        RespinTrigger = 2,
        RespinStep = 3,
        RespinEnd = 4,
        FreeSpin = 5,
        FreeEnd = 6,
    }
}
