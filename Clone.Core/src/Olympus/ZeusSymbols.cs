/*
 * Maps an orb multiplier to a colour tier and derives sprite names and colour suffixes from that
 * tier. The tiers are: 0 or less none, 1 to 8 green, 9 to 25 blue, 26 to 75 purple, and anything
 * above 75 red.
 */
using System.Globalization;

namespace Clone.Core.Olympus
{
    public static class ZeusSymbols
    {
        public const int GreenMax = 8;
        public const int BlueMax = 25;
        public const int PurpleMax = 75;

        public const int RedMax = PurpleMax + 425;

        public static ZeusOrbColor OrbColorOf(int multiplier)
        {
            if (multiplier <= 0) { return ZeusOrbColor.None; }
            if (multiplier <= GreenMax && multiplier > 0) { return ZeusOrbColor.Green; }
            if (multiplier <= BlueMax) { return ZeusOrbColor.Blue; }
            if (multiplier <= PurpleMax) { return ZeusOrbColor.Purple; }
            return ZeusOrbColor.Red;
        }

        /// <summary>
        /// Green, blue and purple append _3, _2 and _1, while red and no orb use the bare name.
        /// Example: symbol 7 with multiplier 10 gives zeus_icon_7_2.
        /// </summary>
        public static string IconSpriteName(int symbolId, int multiplier)
        {
            string baseName = "zeus_icon_" + symbolId.ToString(CultureInfo.InvariantCulture);
            switch (OrbColorOf(multiplier))
            {
                case ZeusOrbColor.Green:
                    return baseName + "_3";
                case ZeusOrbColor.Blue:
                    return baseName + "_2";
                case ZeusOrbColor.Purple:
                    return baseName + "_1";
                default:
                    return baseName;
            }
        }

        public static string SmallIconSpriteName(int symbolId)
        {
            return "zeus_icon_" + symbolId.ToString(CultureInfo.InvariantCulture) + "_xs";
        }

        /// <summary>
        /// No orb gives an empty suffix.
        /// </summary>
        public static string OrbSpineColorSuffix(int multiplier)
        {
            switch (OrbColorOf(multiplier))
            {
                case ZeusOrbColor.Green:
                    return "lv";
                case ZeusOrbColor.Blue:
                    return "lan";
                case ZeusOrbColor.Purple:
                    return "zi";
                case ZeusOrbColor.Red:
                    return "hong";
                default:
                    return "";
            }
        }

        /// <summary>
        /// A multiplier of zero or less is shown as 1.
        /// </summary>
        public static int ImgTextNum(int multiplier)
        {
            return multiplier <= 0 ? 1 : multiplier;
        }
    }
}
