/*
 * Negative return codes from -1311 to -1317 that a prop or shop request can come back with, one
 * for each refusal reason.
 */
namespace Clone.Core.App.Shop
{
  public static class PropRet
  {
    public const int UnknownProp     = -1311;
    public const int NotOwned        = -1312;
    public const int NotEquipable    = -1313;
    public const int NotForSale      = -1314;
    public const int AlreadyOwned    = -1315;
    public const int NotEnoughDiamonds = -1316;
    public const int Refused         = -1317;
  }
}
