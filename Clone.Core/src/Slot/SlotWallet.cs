/*
 * The four outcomes of claiming relief: paid, refused by the server, failed sync, or failed
 * transport.
 */
namespace Clone.Core.Slot
{
  public enum ReliefClaimOutcome { Paid, Refused, SyncFailed, TransportFailed }
}
