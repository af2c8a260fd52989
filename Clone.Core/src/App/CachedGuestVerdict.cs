/*
 * Three outcomes for a cached guest login: accept it, keep it, or drop it and register again.
 */
namespace Clone.Core.App
{
  public enum CachedGuestVerdict
  {
    Accepted,
    Keep,
    DropAndRegister,
  }
}
