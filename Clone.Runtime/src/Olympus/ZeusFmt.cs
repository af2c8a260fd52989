using Clone.Core.App.Numbers;

namespace Clone.Runtime.Olympus
{
    /// <summary>Money display formatting shared by the panels and windows.</summary>
    public static class ZeusFmt
    {
        public static string Display(ZeusGame g, long raw)
        {
            // With no game, raw is formatted as it is, without the DisplayJQ conversion.
            return ZeusTools.GetMonyString(g != null ? g.DisplayJQ(raw) : raw, 1, false);
        }
    }
}
