/*
 * Shared account types: outcome enums for checking an uploaded picture, the safe-center button and
 * delete-account page states, raw POST and GET transport seams that callers implement, and the
 * negative profile return codes.
 */
namespace Clone.Core.App.Account
{
  public enum SourceVerdict
  {
    Ok,
    TooLarge,
    TooManyPixels,
    NotAPicture,
  }

  /// <summary>
  /// Holds the same four outcomes as SourceVerdict but in a different order, so the numeric values
  /// differ and casting one enum to the other mislabels every result except Ok.
  /// </summary>
  public enum AvatarPictureVerdict
  {
    Ok,
    NotAPicture,
    TooLarge,
    TooManyPixels,
  }

  public enum SafeCenterButton
  {
    Bind,
    Change,
    Done,
  }

  public enum DelAccountPage
  {
    None,
    Phone,
    Pwd,
    PhonePwd,
  }

  public interface IRawPostTransport
  {
    RawPostResult Post(string url, byte[] body, string contentType);
  }

  public interface IRawGetTransport
  {
    /// <summary>
    /// maxBytes is handed to the implementation so it can bound how much it downloads.
    /// </summary>
    System.Threading.Tasks.Task<RawGetResult> GetBytesAsync(string url, long maxBytes);
  }

  public static class ProfileRet
  {
    public const int RateLimited        = -1202;
    public const int Unavailable        = -1206;
    public const int BadRequest         = -1208;
    public const int IdentityBadRequest = -1107;
    public const int NotLive            = -1109;
  }
}
