/*
 * Encodes cell ids in numeric blocks. Plain symbols sit below WildBase, followed by 10000-wide
 * wild and coin blocks and an open diamond block. BillionaireRespin reads the offset inside a coin
 * or diamond block as its value.
 */
namespace Clone.Core.Billionaire
{
    public static class BillionaireIds
    {
        public const int Scatter = 0;
        public const int M1 = 2;
        public const int Box = 13;
        public const int FirstLineSymbol = 2;
        public const int LastLineSymbol = 10;
        public const int WildBase = 10000;
        public const int CoinBase = 20000;
        public const int DiamondBase = 30000;
        public const int TempCellIdLimit = 40000;

        public static bool IsWild(int id)
        {
            return id >= WildBase && id < CoinBase;
        }

        public static bool IsCoin(int id)
        {
            return id >= CoinBase && id < DiamondBase;
        }

        public static bool IsDiamond(int id)
        {
            // This has no upper bound; BillionaireRespin rejects ids from TempCellIdLimit up
            // before calling it.
            return id >= DiamondBase;
        }
    }
}
