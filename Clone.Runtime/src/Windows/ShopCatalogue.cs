namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The two shop price lists the CS <c>ShopWindow.lua</c> hard-codes
    /// (gold id 1001..1008, diamond id 2001..2004). The Buy button stays
    /// inert in play-money mode.
    /// </summary>
    public static class ShopCatalogue
    {
        /// <summary>
        /// Each num is a raw gold amount; ShopWindowItem scales it by the session's GoldScale
        /// before display.
        /// </summary>
        public static readonly ShopItem[] Gold = new[]
        {
            new ShopItem { id = 1001, num = 150_000L, price = 7.99 },
            new ShopItem { id = 1002, num = 500_000L, price = 19.99 },
            new ShopItem { id = 1003, num = 2_000_000L, price = 69.99 },
            new ShopItem { id = 1004, num = 6_000_000L, price = 209.99 },
            new ShopItem { id = 1005, num = 16_000_000L, price = 499.99 },
            new ShopItem { id = 1006, num = 40_000_000L, price = 999.99 },
            new ShopItem { id = 1007, num = 100_000_000L, price = 1999.99 },
            new ShopItem { id = 1008, num = 300_000_000L, price = 4999.99 },
        };

        /// <summary>
        /// Diamond amounts are displayed as they are, with no gold scale applied.
        /// </summary>
        public static readonly ShopItem[] Diamond = new[]
        {
            new ShopItem { id = 2001, num = 60L, price = 7.99 },
            new ShopItem { id = 2002, num = 200L, price = 19.99 },
            new ShopItem { id = 2003, num = 700L, price = 69.99 },
            new ShopItem { id = 2004, num = 2200L, price = 209.99 },
        };

        /// <summary>The CS constant <c>ShopWindow.JQType</c>.</summary>
        public const string JQType = "EGP";
    }
}
